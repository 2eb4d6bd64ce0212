/// <summary>
/// Turns the UI's game events into GameController state switches through the SwtichGameState
/// trigger (no GameController, no listener, nothing happens): GameRestart resets the level,
/// GamePause pauses, GamePlaying continues after a pause, GameOver ends the run.
/// </summary>
public class InGameState : State
{
    public string GetName()
    {
        return "InGameState";
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventNames.GameRestart, this);
        eventSystem.SubscribeEvent(EventNames.GamePause, this);
        eventSystem.SubscribeEvent(EventNames.GamePlaying, this);
        eventSystem.SubscribeEvent(EventNames.GameOver, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        switch (eventObject.m_eventId)
        {
            case EventNames.GameRestart:
                SwitchGameState(GameState.GAME_RESET);
                break;
            case EventNames.GamePause:
                SwitchGameState(GameState.GAME_PAUSE);
                break;
            case EventNames.GamePlaying:
                SwitchGameState(GameState.GAME_CONTINUE);
                break;
            case EventNames.GameOver:
                SwitchGameState(GameState.GAME_END);
                break;
        }
    }

    private void SwitchGameState(GameState state)
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichGameState, state);
    }
}
