/// <summary>
/// Event ids for the EventSystem. Every id is a LocalMessageType value, so one event has one
/// number whichever of EventNames, EventID or GameEvent names it.
/// </summary>
public static class EventNames
{
    /// <summary>
    /// Both names carry one id, which EventID.EVENT_CHANGELANGUAGE also has, so only one of them
    /// can be a case label in a given switch.
    /// </summary>
    public const int CHANGE_LANGUANGE = (int)LocalMessageType.CC_REFRESH_LANGUAGE;
    public const int ChangeLanguage = (int)LocalMessageType.CC_REFRESH_LANGUAGE;
    /// <summary>
    /// InGameState turns GameRestart, GamePause, GamePlaying and GameOver into the GAME_RESET,
    /// GAME_PAUSE, GAME_CONTINUE and GAME_END switches.
    /// </summary>
    public const int GameRestart = (int)LocalMessageType.CC_GAMESTART;
    public const int FlyAwayEvent = (int)LocalMessageType.CC_REFRESH_SCORE;
    public const int ReportModify = (int)LocalMessageType.CC_OPEN_REPORT;
    public const int GameOver = (int)LocalMessageType.CC_RETURN_GAMESTART;
    public const int GamePause = (int)LocalMessageType.CC_PAUSE_GAME;
    public const int GamePlaying = (int)LocalMessageType.CC_CONTINUE_GAME;
    /// <summary>
    /// GameLauncher sends this with the load progress as a float from 0 to 1.
    /// </summary>
    public const int RefreshLoading = (int)LocalMessageType.CC_REFRESH_LOADING_PROCESS;
    /// <summary>
    /// Same id as EventID.EVENT_OPENSELEVIEW.
    /// </summary>
    public const int OPENSELECTVIEW = (int)LocalMessageType.CC_SELECTLEVEL;
    public const int CREATELEVEL = (int)LocalMessageType.CC_CHANGE_SCENE;
    /// <summary>
    /// GameDataModule dispatches this with a KeyModuleData whenever a key is taken or used.
    /// </summary>
    public const int RefreshKeyEvent = (int)LocalMessageType.CC_REFRESH_Key;
    public const int RefreshDiamond = (int)LocalMessageType.CC_REFRESH_DIAMOND;
    public const int MAINGAMEOVER = (int)LocalMessageType.CC_Game_End;
    public const int CREATELEVEL_NOTCHANGE = (int)LocalMessageType.CC_CHANGE_CurrSCENE;
    public const int TriggerCollectPosEvent = (int)LocalMessageType.CC_TriggerCollectPos;
    public const int TriggerKeyPosEvent = (int)LocalMessageType.CC_TriggerKeyPos;
}

public static class EventID
{
    public const int EVENT_CHANGELANGUAGE = (int)LocalMessageType.CC_REFRESH_LANGUAGE;
    public const int EVENT_OPENGAMESTARTVIEW = (int)LocalMessageType.CC_OPEN_GAMESTART;
    /// <summary>
    /// Same id as EventNames.ReportModify.
    /// </summary>
    public const int EVENT_OPENREPORTVIEW = (int)LocalMessageType.CC_OPEN_REPORT;
    public const int EVENT_OPENLOADINGVIEW = (int)LocalMessageType.CC_OPEN_LOAINGVIEW;
    public const int EVENT_OPENSELEVIEW = (int)LocalMessageType.CC_SELECTLEVEL;
}

public static class GameEvent
{
    /// <summary>
    /// These share their ids with TriggerCollectPosEvent and TriggerKeyPosEvent in EventNames.
    /// </summary>
    public const int COLLECTCOIN = (int)LocalMessageType.CC_TriggerCollectPos;
    public const int COLLECTKEY = (int)LocalMessageType.CC_TriggerKeyPos;
}
