/*
 * Slows the runner on entry: ROLE_SPEED drops by one at once and, 0.1 s later, by one more if it
 * is still strictly between 1 and 5. For example, 5 becomes 4, then 3.
 */
using UnityEngine;

public class GuideSlowTrigger : BaseTriggerBox
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void TriggerEnter(Ball ball)
    {
        GameController.ROLE_SPEED--;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "SlowRun");
    	Invoke("slowSpeed",0.1f);		
    }

    void slowSpeed()
    {
        // Out of bounds, the speed stays as it is.
        if(GameController.ROLE_SPEED >= 5f || GameController.ROLE_SPEED <= 1 )
        {
            CancelInvoke("slowSpeed");
            return;
        }

        GameController.ROLE_SPEED--;
    }

    public override void TriggerExit(Ball ball)
    {
    }
}
