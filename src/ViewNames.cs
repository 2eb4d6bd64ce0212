/// <summary>
/// String keys for view modules, passed to ViewModuleManager's OpenView, CloseView and
/// GetViewModule; each matches the view's class name, as ToScoreViewModule.GetName returns TOSCORE.
/// The fields are static but neither const nor readonly, so they can be reassigned at runtime.
/// </summary>
public class ViewNames
{
    public static string LOADING_VIEW = "LoadingViewModule";
    public static string REPORT_VIEW = "ReportViewModule";
    public static string PLAY_VIEW = "PlayViewModule";
    public static string GAME_START_VIEW = "GameNewStartViewModule";
    public static string TOSCORE = "ToScoreViewModule";
    public static string EXIT_VIEW = "ExitViewModule";
    public static string SETTING = "SettingViewModule";
    public static string SHARE = "ShareViewModule";
    public static string TEST_VIEW = "TestViewModule";
    public static string GAMEPLAYING_VIEW = "GamePlayingViewModule";
    public static string SELECT_VIEW = "SelectLevelViewModule";
    public static string DEATH_VIEW = "DeathViewModule";
    public static string PASS_VIEW = "PassLevelViewModule";
    public static string GUIDE_VIEW = "GuideViewModule";
}
