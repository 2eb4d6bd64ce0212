/*
 * Carries the ball through the air along a path model, using a "Trigger" child as the carrier; the
 * carrier's position and two child collider positions are saved as JSON. The first entry sends
 * StartTransfer with the model and m_speed, shows the model and carrier, plays hang, clears isFly
 * and points the ball at the carrier. The second entry plays run, sets isFly and calls
 * ResetWorldInfo, which turns the runner along the model's last child, or along the current tile
 * group's forward when there is one.
 */
using UnityEngine;

public class PathTriggerFly : BaseTriggerBox
{
    private TransferState _state;
    /// <summary>
    /// Speed sent in BezierPathData; unlike PathTrigger, it comes from the inspector and not from
    /// the JSON data.
    /// </summary>
    public float m_speed = 5f;

    [System.Serializable]
    public struct Tile_PathFlyData
    {
        [HideInInspector]
        public Vector3 TriggerPos;
        [HideInInspector]
        public Vector3 endPos;
        [HideInInspector]
        public Vector3 beginPos;
    }

    public Tile_PathFlyData data;

    private GameObject _model;
    private GameObject forwardObj;
    private GameObject _flyObj;

    private Transform parent;

    public override void Initialize()
    {
        base.Initialize();
        _model = transform.Find("model").gameObject;
        _flyObj = transform.Find("Trigger").gameObject;
        // Find with a plain name returns a direct child, so this is this box's own transform.
        parent = _flyObj.transform.parent;

        // Both stay hidden until the first entry.
        _flyObj.SetActive(false);
        _model.SetActive(false);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.TriggerFly, TriggerAction);
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.TriggerFly, TriggerAction);
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Tile_PathFlyData>(info);
        // Looked up here too, so Read works even before Initialize has set _flyObj.
        if (_flyObj == null)
        {
            _flyObj = transform.Find("Trigger").gameObject;
        }
        _flyObj.transform.position = data.TriggerPos;
        Transform beginCollider = transform.Find("Startcollider");
        Transform endCollider = transform.Find("Endcollider");

        if (beginCollider)
        {
            beginCollider.position = data.beginPos;
        }
        if (endCollider)
        {
            endCollider.position = data.endPos;
        }
    }

    public override string Write()
    {
        if (_flyObj == null)
        {
            _flyObj = transform.Find("Trigger").gameObject;
        }
        // The carrier's world position is saved along with the two collider positions.
        data.TriggerPos = _flyObj.transform.position;
        Transform beginCollider = transform.Find("Startcollider");
        Transform endCollider = transform.Find("Endcollider");

        if (beginCollider)
        {
            data.beginPos = beginCollider.position;
        }
        if (endCollider)
        {
            data.endPos = endCollider.position;
        }

        return JsonUtility.ToJson(data);
    }

    public override void TriggerEnter(Ball ball)
    {
        if (_state == TransferState.NONE)
        {
            BezierPathData bpd = new BezierPathData(_model, m_speed);

            EventDispatcher.Instance.InvokeTrigger(EventNameList.StartTransfer, bpd);
            _model.SetActive(true);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "hang");
            GameController.m_gameControl.isFly = false;
            _flyObj.SetActive(true);            
            Ball.theBall.flyBirdTrans = _flyObj.transform;
            Ball.theBall.bIsFlyToBall = true;
            SwitchState(TransferState.StartAutoMove);
        }
        else if (_state == TransferState.StartAutoMove)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "run");
            GameController.m_gameControl.isFly = true;
            SwitchState(TransferState.END);
            ResetWorldInfo();
        }
    }

    public override void TriggerEnter(Collider collider)
    {
        base.TriggerEnter(collider);
    }

    public override void TriggerStay(Collider collider)
    {
    }
    void ResetWorldInfo()
    {
        // The model's last child gives the heading at the path's end, so the model needs at least
        // one child.
        forwardObj = _model.transform.GetChild(_model.transform.childCount - 1).gameObject;
        Ball.theBall.UpdateRoleForward(forwardObj.transform.forward);
        Debug.Log(forwardObj.transform.eulerAngles);
        Debug.Log(forwardObj.transform.localEulerAngles);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.EndAutoMove, null);

        BaseTile currentTile = Ball.theBall.CurrentTile;
        Transform groupTrans = null;
        if (currentTile)
        {
            groupTrans = currentTile.groupTransform;
        }

        if (groupTrans)
        {
            // A tile group's forward replaces the heading taken from the path end.
            Ball.theBall.UpdateRoleForward(groupTrans.forward);

            EventDispatcher.Instance.InvokeTrigger(EventNameList.EndAutoMove, null);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.EndTransfer, null);
        }
    }

    void SwitchState(TransferState state)
    {
        _state = state;
    }
    void TriggerAction(object data)
    {
    }
}
