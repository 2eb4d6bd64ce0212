/*
 * Launches and lands the ball on jump tiles. Entering a "jumpTile" broadcasts TriggerJump, and
 * SwitchTrigger aligns the ball with that tile and switches it to SpeedJump. Entering "EndjumTile"
 * aligns the ball again and lands it directly.
 */
using UnityEngine;

public class TriggerJump : BaseTriggerBox
{

    private Collider _collider;

    public override void Initialize()
    {
        base.Initialize();
        // Every TriggerJump instance listens, so one jumpTile contact runs SwitchTrigger in each
        // of them.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.TriggerJump, SwitchTrigger);

    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.TriggerJump, SwitchTrigger);
    }

    void SwitchTrigger(object data)
    {
        _collider = data as Collider;
        Ball.theBall.transform.rotation = _collider.transform.rotation;
        if (_collider != null && _collider.name == "jumpTile")
        {

            Ball.theBall.transform.rotation = _collider.transform.rotation;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.SpeedJump);
        }  
    }

    public override void TriggerEnter(Collider collider)
    {
        base.TriggerEnter(collider);
        if ((collider).name == "jumpTile")
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.TriggerJump, collider);
        }
        // Landing is handled here directly, without going through the event.
        if (collider != null && collider.name == "EndjumTile")
        {
            Ball.theBall.transform.rotation = collider.transform.rotation;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Land);
        }    
    }

    public override void UpdateElement()
    {
        base.UpdateElement();
    }
}
