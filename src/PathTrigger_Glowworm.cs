/*
 * Lets a glowworm lead the ball between marker points. Each enable spawns a new glowworm at
 * startPos. Each UpdateElement parents it to the ball while the ball is within 0.5 of startPos,
 * and unparents and hides it once the glowworm itself is within 0.5 of reachPos. IsReachPosition
 * latches moveSwitch once the ball reaches startPos, and a LongPress event within 0.5 of reachPos
 * clears it.
 */
using UnityEngine;

public class PathTrigger_Glowworm : BaseTriggerBox
{

    [Tooltip("开始点")]
    public Transform startPos;
    [Tooltip("结束点")]
    public Transform endPos;
    [Tooltip("到达点")]
    public Transform reachPos;
    [Tooltip("萤火虫预制件")]
    public GameObject glowWormprefab;
    [Tooltip("萤火虫")]
    private GameObject glowWorm;

    private bool moveSwitch;

    public bool isReach;

    private TransferState _state;

    void OnEnable()
    {
        // A new instance is made on every enable, and the old one is destroyed.
        if (glowWorm)
        {
            Destroy(glowWorm);
        }
        glowWorm = Instantiate(glowWormprefab, startPos.position, Quaternion.identity) as GameObject;
        glowWorm.SetActive(true);
    }

    public override void Initialize()
    {
        base.Initialize();

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.LongPress, LongPressControl);
    }

    void OnDestroy()
    {
        // The glowworm is instantiated without a parent, so it is destroyed here explicitly.
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.LongPress, LongPressControl);
        Destroy(glowWorm);
    }

    void DistanceInspection()
    {
        // Holds every update the ball stays near startPos, so the glowworm is snapped back onto
        // the ball each of those frames.
        if (Vector3.Distance(Ball.BallPosition, startPos.position) < 0.5f)
        {
            Follow(true);
            glowWorm.SetActive(true);
        }
        if (Vector3.Distance(Ball.BallPosition, endPos.position) < 0.5f)
        {
            // Follow(false) changes nothing; the glowworm is detached only at reachPos.
            Follow(false);
        }
    }

    public bool IsReachPosition()
    {
        // Example: at 0.4 from startPos this returns true and latches, and it keeps returning true
        // after the ball moves away until LongPressControl clears moveSwitch.
        if (Vector3.Distance(startPos.position, Ball.BallPosition) < 0.5f || moveSwitch)
        {
            moveSwitch = true;
            return true;
        }
        else
        {
            moveSwitch = false;
            return false;
        }
    }

    public void LongPressControl(object obj)
    {
        if (Vector3.Distance(Ball.BallPosition, reachPos.position) < 0.5f)
        {
            moveSwitch = false;
        }
    }

    void Follow(bool isFollow = false)
    {
        if (isFollow)
        {
            glowWorm.transform.parent = (Ball.theBall).transform;
            glowWorm.transform.localPosition = Vector3.zero;
            glowWorm.transform.localRotation = Quaternion.identity;
        }
    }

    public override void UpdateElement()
    {
        base.UpdateElement();
        DistanceInspection();
        if (Vector3.Distance(glowWorm.transform.position, reachPos.position) < 0.5f)
        {
            glowWorm.transform.parent = null;
            glowWorm.SetActive(false);
        }

    }

}
