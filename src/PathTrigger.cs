using UnityEngine;

/// <summary>
/// Pairs a path object with its speed for StartTransfer listeners; PathTriggerFly builds one too.
/// </summary>
public class BezierPathData
{
    public GameObject m_model;
    public float m_speed;

    public BezierPathData(GameObject _model , float _speed)
    {
        m_model = _model;
        m_speed = _speed;
    }

}

/// <summary>
/// Moves the ball along the "model" path. The first entry sends StartTransfer with the model and
/// the loaded speed and moves to StartAutoMove. The next entry ends the move: it sends EndAutoMove
/// and, when the ball's current tile has a group transform, EndAutoMove again with EndTransfer,
/// then turns the runner to m_endDirection. Once in END, further entries do nothing, since neither
/// branch matches.
/// </summary>
public class PathTrigger : BaseTriggerBox
{
    private TransferState _state;
    private GameObject _model;

    [System.Serializable]
    public struct Tile_PathTriggerData
    {
        public float m_speed;
        public TurnDirection m_endDirection;
    }

    public Tile_PathTriggerData data;

    public override void Initialize()
    {
        base.Initialize();
        _model = transform.Find("model").gameObject;
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Tile_PathTriggerData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }

    public override void TriggerEnter(Ball ball)
    {
        if (_state == TransferState.NONE)
        {
            BezierPathData bpd = new BezierPathData(_model , data.m_speed);

            EventDispatcher.Instance.InvokeTrigger(EventNameList.StartTransfer, bpd);
            SwitchState(TransferState.StartAutoMove);
        }
        else if (_state == TransferState.StartAutoMove)
        {
            SwitchState(TransferState.END);
            ResetWorldInfo();
        }
    }

    void ResetWorldInfo()
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.EndAutoMove, null);

        BaseTile currentTile = Ball.theBall.CurrentTile;
        Transform groupTrans = null;
        if (currentTile)
        {
            groupTrans = currentTile.groupTransform;
        }

        if (groupTrans)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.EndAutoMove, null);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.EndTransfer, null);
        }

        Ball.theBall.RefreshRoleDirection(data.m_endDirection);
    }

    void SwitchState(TransferState state)
    {
        _state = state;
    }

}
