/*
 * Moves the ball along this box's children as waypoints while a long press lasts. InitPath stores
 * every direct child in paths. A stay contact with a collider whose parent is "RootPath" sends
 * StartTrigger true, which sets isReach. Each update, while both the press and isReach hold, the
 * ball faces the current waypoint, LongPressMove asks for movement toward it, and index advances
 * once the ball is on it. Releasing after at least one waypoint turns gravity on and lands the
 * ball.
 */
using UnityEngine;

public class PathTrigger_LongPress : BaseTriggerBox
{

    private bool _isLongPress;
    public Transform[] paths;
    private bool isReach;
    private int index;

    public float moveSpeed = 0.1f;
    public PathTrigger_LongPress()
    {
        
    }

    private bool _isDrop;

    public override void Initialize()
    {
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.LongPress, SwitchLongPress);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.StartTrigger, SwitchTrigger);
        InitPath();
        _isDrop = false;
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.LongPress, SwitchLongPress);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.StartTrigger, SwitchTrigger);
    }

    public override void TriggerStay(Collider collider)
    {
        base.TriggerStay(collider);

        if (collider.transform.parent.name == "RootPath")
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.StartTrigger,true);
        }

        // Colliders named big or small are hidden on contact; other names are left alone.
        if ((collider).name == "big")
        {
            (collider).gameObject.SetActive(false);
        }
        else if ((collider).name == "small")
        {
            (collider).gameObject.SetActive(false);
        }
    }

    void InitPath()
    {
        paths = new Transform[this.transform.childCount];

        for (int i = 0; i < this.transform.childCount; i++)
        {
            paths[i] = this.transform.GetChild(i);
        }

    }

    void SwitchTrigger(object data)
    {
        isReach = (bool)data;
    }


    void Move(Vector3 pos)
    {
        // Unity's Vector3 == treats positions closer than about 1e-5 as equal, so index advances
        // only when the ball sits on the waypoint.
        if (Ball.BallPosition != pos)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.LongPressMove, pos);
        }
        else
        {
            index++;
        }
    }

    public override void UpdateElement()
    {
        base.UpdateElement();
        // index > 0 means at least one waypoint was passed; once the freeze below has run, _isDrop
        // stops this landing.
        if (!_isLongPress && !isReach && index > 0 && !_isDrop)
        {
            Ball.theBall.GetComponent<Rigidbody>().useGravity = true;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Land);
            
        }
        // At the last waypoint the ball turns to face world +Z at its own height and lands; paths
        // must not be empty here.
        if(Ball.BallPosition == paths[paths.Length-1].position)
        {
            Ball.theBall.transform.LookAt(new Vector3(Ball.theBall.transform.position.x,Ball.theBall.transform.position.y,Ball.theBall.transform.position.z+1));
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Land);
            Ball.theBall.GetComponent<Rigidbody>().useGravity = true;
        }

        // Example: with 3 children, index runs 0, 1, 2; at 3 the else branch clears isReach.
        if (_isLongPress && isReach && index < paths.Length)
        {
            Ball.theBall.transform.LookAt(paths[index].position);
            Move(paths[index].position);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Collect);
        }
        else
        {
            // Any frame without both the press and isReach clears isReach, so StartTrigger must be
            // sent again to resume.
            isReach = false;
        }

        // Freezes the runner the first time a tile is under it after the press has carried it and
        // let it go; every frame after that clears isKinematic again.
        if (Ball.theBall.CurrentTile != null && !_isDrop && index > 0 && Ball.theBall.CurrentState != BallState.Collect)
        {
            _isDrop = !_isDrop;
            Ball.theBall.GetComponent<Rigidbody>().useGravity = false;
            Ball.theBall.GetComponent<Rigidbody>().isKinematic = true;
        }
        else
        {
            Ball.theBall.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void SwitchLongPress(object isTrue)
    {
        _isLongPress = (bool)isTrue;
    }
}
