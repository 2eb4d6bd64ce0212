/*
 * Ends the level on entry: camera control is switched off at once and, two seconds later, the game
 * state changes to GAME_END.
 */
using UnityEngine;
using System.Collections;

public class PassTrigger : BaseTriggerBox
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void TriggerEnter(Ball ball)
    {
        CameraManager.cameraManager.m_cameraController.enabled = false;
        StartCoroutine(waitToEndGame());
    }

    IEnumerator waitToEndGame()
    {
        yield return new WaitForSeconds(2f);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichGameState, GameState.GAME_END);
    }
}
