/*
 * Runs a tutorial stop once per instance: entering flags the ball as guiding and opens the guide
 * view, and the first exit restores ROLE_SPEED to 5, clears the flag and, for guide 1, switches to
 * GAME_GUIDE. bIsEnter, set on that exit, makes later enters and exits do nothing.
 */
using UnityEngine;

public class GuideTrigger : BaseTriggerBox
{
    public TriggerGuideData data;

    private bool bIsEnter = false;

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<TriggerGuideData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }

    public override void TriggerEnter(Ball ball)
    {
        if (bIsEnter)
        {
            return;
        }
        
        ball.m_bFatureGuiding = true;

        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.GUIDE_VIEW);
    }

    public override void TriggerExit(Ball ball)
    {
        if (bIsEnter)
        {
            return;
        }

        // Counted on the first exit even when the guiding flag was already cleared.
        ball.m_iBeginErrorHandle++;
        bIsEnter = true;
        if (!ball.m_bFatureGuiding)
        {
            return;
        }

        GameController.ROLE_SPEED = 5f;
        ball.m_bFatureGuiding = false;

        if (data.iGuideID == 1)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichGameState, GameState.GAME_GUIDE);
        }
    }
}
