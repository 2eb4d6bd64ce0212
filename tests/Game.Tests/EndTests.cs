/*
 * Tests for the screens that follow a run: the death screen with its stars, progress and buttons,
 * the older start and report screens, the pass, rating and exit dialogs, and the language refresh.
 * Each test launches the game through Host. It then either plays level 1 frame by frame or fakes
 * the end of a run by filling level data and sending the game-over events through EventSystem.
 * Checks read labels, whether named objects can be found, which views are open, and whether any
 * script exception was recorded.
 */
using UnityEngine;
using Xunit;

public class EndTests
{
    static ViewModuleManager Views
    {
        get { return Singleton<ViewModuleManager>.GetSingleton(); }
    }

    static void Send(int id, object data = null)
    {
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(id, data));
    }

    /// <summary>
    /// An object counts as shown only when GameObject.Find returns it.
    /// </summary>
    static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    // A run of the chosen level that ends at this progress with these stars, then the death screen
    // as GameController's GAME_END opens it.
    static SelectLevelData EndRun(int level, float progress, int stars)
    {
        SelectLevelManager.GetSelectLevelDataModule.CurLevelId = level;
        SelectLevelData data = SelectLevelManager.GetSelectLevelDataModule.GetLevelDataByCurId();
        Send((int)LocalMessageType.CC_Game_Start);
        data.SetPathProgress(progress);
        data.SetCollect(stars);
        Views.OpenView(ViewNames.DEATH_VIEW);
        Send(EventNames.MAINGAMEOVER);
        return data;
    }

    [Fact]
    public void DeathScreenShowsNameStarsProgressAndRestartOnGameEnd()
    {
        Host.Launch();
        SelectLevelData data = EndRun(1, 0.456f, 1);
        // At 5 frames only the first star and no Restart button are shown. They appear over the
        // next 80 frames.
        Host.Frames(5);
        Assert.Equal("Level 1", Host.Label("LevelName"));
        Assert.True(Active("StarModel0"));
        Assert.False(Active("Restart"));
        Host.Frames(80);
        Assert.False(Active("StarModel1"));
        // Progress 0.456 is shown as a rounded "46%", while the fill bar keeps the exact 0.456.
        Assert.Equal("46%", Host.Label("LevelProgress"));
        Assert.Equal(0.456f, GameObject.Find("picProgress").GetComponent<UISprite>().fillAmount, 3);
        // This is the first run of level 1 on record, so its progress counts as a best. It is not
        // a perfect, so there is no perfect badge and Restart is offered instead of Next Level.
        Assert.True(Active("picBestpicBestProgress"));
        Assert.False(Active("picPrefect"));
        Assert.True(Active("Restart"));
        Assert.False(Active("NextLevel"));
        Assert.Equal(1, data.levelBestStar);
        Assert.Equal(0.456f, data.levelBestProgress);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void FullLevelOnePlaysTheLogoThenOffersNextLevelWithPerfect()
    {
        Host.Launch();
        EndRun(1, 1f, 3);
        // A full clear with three stars first shows LogoView instead of ShowView. About 200 frames
        // later the logo has gone and the results are there.
        Host.Frames(2);
        Assert.True(Active("LogoView"));
        Assert.False(Active("ShowView"));
        Host.Frames(200);
        Assert.False(Active("LogoView"));
        Assert.True(Active("StarModel2"));
        Assert.Equal("100%", Host.Label("LevelProgress"));
        Assert.True(Active("picPrefect"));
        Assert.False(Active("picBestpicBestProgress"));
        Assert.True(Active("NextLevel"));
        Assert.False(Active("Restart"));
        // The leading slash looks for the particle only among root objects. Closing the death view
        // must remove it.
        Assert.True(Active("/Effect_PefectParticle"));
        Views.CloseView(ViewNames.DEATH_VIEW);
        Assert.False(Active("/Effect_PefectParticle"));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void BestBadgeOnlyWithoutPerfectAndOnlyWhenProgressBeatsEarlierRuns()
    {
        Host.Launch();
        EndRun(2, 1f, 2);
        Host.Frames(5);
        // The stars light one at a time: after 5 frames only the first, after 25 the second.
        Assert.True(Active("StarModel0"));
        Assert.False(Active("StarModel1"));
        Host.Frames(20);
        Assert.True(Active("StarModel1"));
        Host.Frames(150);
        Assert.True(Active("picBestpicBestProgress"));
        Assert.False(Active("picPrefect"));
        Assert.True(Active("NextLevel"));
        Views.CloseView(ViewNames.DEATH_VIEW);

        // A worse second run of level 2 shows no best badge and no stars. The stored best star
        // count stays at 2 from the first run.
        EndRun(2, 0.3f, 0);
        Host.Frames(150);
        Assert.False(Active("picBestpicBestProgress"));
        Assert.False(Active("StarModel0"));
        Assert.Equal("30%", Host.Label("LevelProgress"));
        Assert.True(Active("Restart"));
        Assert.Equal(2, SelectLevelManager.GetSelectLevelDataModule.GetLevelDataByCurId().levelBestStar);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    /// <summary>
    /// isAutoMove is set on the launcher before launch, so true lets level 1 play itself to a pass.
    /// </summary>
    static void StartLevelOne(bool auto)
    {
        Host.Launch(l => l.isAutoMove = auto);
        Views.OpenView(ViewNames.SELECT_VIEW);
        Host.Click("SelectStartButton");
        Host.Tap();
    }

    static void RunToEnd()
    {
        // The loop runs at most 3000 frames (50 s of game time) for the run to reach GAME_END,
        // then asserts that it did.
        for (int i = 0; i < 3000 && GameController.m_gameControl.m_curState != GameState.GAME_END; i++)
        {
            EngineLoop.Step();
        }
        Assert.Equal(GameState.GAME_END, GameController.m_gameControl.m_curState);
    }

    [Fact]
    public void ADeathReportsTheRunRestartsPlayAndTheLeftButtonGoesHome()
    {
        StartLevelOne(false);
        // Takes the number of events already sent, so the slice below holds only this run's three
        // reports.
        int sent = UmengUtils.m_builder.SentEvents.Count;
        Host.Frames(123);
        // A tap at frame 123 is expected to end the run in failure, as the reported FailLevel
        // event shows.
        Host.Tap();
        RunToEnd();
        Assert.Equal(new[] { "StartLevel 1", "FailLevel 1", "LEVEL0PERCENT 0" }, UmengUtils.m_builder.SentEvents.GetRange(sent, 3));
        Assert.Equal(1, GameLauncher._gameLancher.battleCount);
        Assert.True(Host.IsOpened(ViewNames.DEATH_VIEW));
        Host.Frames(100);
        Host.Click("Restart");
        Assert.False(Host.IsOpened(ViewNames.DEATH_VIEW));
        Assert.True(Host.IsOpened(ViewNames.TEST_VIEW));
        // Restart puts the ball back at ROLE_POS, and one more tap puts the game back in the GAME
        // state.
        Assert.Equal(GameController.ROLE_POS, Ball.theBall.transform.position);
        Host.Tap();
        Host.Frames(1);
        Assert.Equal(GameState.GAME, GameController.m_gameControl.m_curState);

        Send(EventNames.GameOver);
        Assert.True(Host.IsOpened(ViewNames.DEATH_VIEW));
        Host.Click("LeftSelectBtn");
        Assert.True(Host.IsOpened(ViewNames.GAME_START_VIEW));
        // Going home through the left button is expected to clear the static GameController.
        Assert.Null(GameController.m_gameControl);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void APassOffersNextLevelWhichSelectsLevelTwoAndKeepsTheBest()
    {
        StartLevelOne(true);
        RunToEnd();
        Host.Frames(250);
        Host.Click("NextLevel");
        Assert.True(Host.IsOpened(ViewNames.SELECT_VIEW));
        Assert.Equal("Level 2", Host.Label("SelectLevelName"));
        Assert.Null(GameController.m_gameControl);
        Assert.Null(GameObject.Find("GameController"));
        // Next Level moved the selection to level 2, so the id is set back to 1 to read level 1's
        // stored best.
        SelectLevelManager.GetSelectLevelDataModule.CurLevelId = 1;
        Assert.Equal(1f, SelectLevelManager.GetSelectLevelDataModule.GetLevelDataByCurId().levelBestProgress);
        Assert.Equal(3, SelectLevelManager.GetSelectLevelDataModule.GetLevelDataByCurId().levelBestStar);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void OldStartScreenSendsReportWhoseButtonsRestartShareAndGoHome()
    {
        Host.Launch();
        // The old start view is registered here by hand before it can be opened.
        Views.RegisterViewModule(new GameStartViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        Views.OpenView(ViewNames.GAME_START_VIEW);
        Assert.Equal("Tap to Start", Host.Label("HandleLabel"));
        // Option on the start screen replaces it with the report view.
        Host.Click("Opition");
        Assert.False(Host.IsOpened(ViewNames.GAME_START_VIEW));
        Assert.True(Host.IsOpened(ViewNames.REPORT_VIEW));
        Assert.Equal("10", Host.Label("ScoreNumber"));
        Assert.Equal("5", Host.Label("starNum"));
        Assert.Equal("Score", Host.Label("Score"));
        Assert.Equal("Share", Host.Label("ShareButtonLabel"));
        Assert.False(Active("newbest"));

        Host.Click("ShareButton");
        Assert.True(Host.IsOpened(ViewNames.SHARE));
        Host.Click("ShareCloseButton");
        Assert.False(Host.IsOpened(ViewNames.SHARE));
        Host.Click("HomePageButton");
        Assert.False(Host.IsOpened(ViewNames.REPORT_VIEW));
        Assert.True(Host.IsOpened(ViewNames.GAME_START_VIEW));

        Host.Click("Opition");
        // Opening the report again and pressing Restart closes it and opens the play view. Tapping
        // the handle on the start screen does the same.
        Host.Click("Restart");
        Assert.False(Host.IsOpened(ViewNames.REPORT_VIEW));
        Assert.True(Host.IsOpened(ViewNames.PLAY_VIEW));
        Views.CloseView(ViewNames.PLAY_VIEW);
        Views.OpenView(ViewNames.GAME_START_VIEW);
        Host.Click("HandleSprite");
        Assert.True(Host.IsOpened(ViewNames.PLAY_VIEW));
        Assert.False(Host.IsOpened(ViewNames.GAME_START_VIEW));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void NewBestReportLightsFireworksAndSwapsTheScoreLabel()
    {
        Host.Launch();
        // A report marked isBest swaps the Score label for "New Best!" and shows the firework
        // effect.
        Send(EventNames.ReportModify, new ReportData { score = 30, bestScore = 30, starNum = 2, isBest = true });
        Assert.Equal("New Best!", Host.Label("newbest"));
        Assert.False(Active("Score"));
        Assert.True(Active("Effect_lihua"));
    }

    [Fact]
    public void PassScreenDimsTheLevelsStarsAndReturnsToSelect()
    {
        Host.Launch();
        Views.OpenView(ViewNames.PASS_VIEW);
        Assert.False(Active("StarLight0"));
        Assert.False(Active("StarLight2"));
        Host.Click("NextLevelButton");
        Assert.True(Host.IsOpened(ViewNames.PASS_VIEW));
        Host.Click("ReturnButton");
        Assert.False(Host.IsOpened(ViewNames.PASS_VIEW));
        Assert.True(Host.IsOpened(ViewNames.SELECT_VIEW));
    }

    [Fact]
    public void RatingDialogOpensTheStoreOrCloses()
    {
        Host.Launch();
        Views.OpenView(ViewNames.TOSCORE);
        Assert.Equal("Enjoying the game?", Host.Label("txt1"));
        Assert.Equal("Rate Now", Host.Label("gotolabel"));
        Host.Click("refusebutton");
        Assert.False(Host.IsOpened(ViewNames.TOSCORE));
        // Refusing opens no URL. Rate Now opens the Google Play store page and closes the dialog.
        Assert.Null(Application.lastOpenedURL);
        Views.OpenView(ViewNames.TOSCORE);
        Host.Click("gotobutton");
        Assert.False(Host.IsOpened(ViewNames.TOSCORE));
        Assert.Contains("play.google.com", Application.lastOpenedURL);
    }

    [Fact]
    public void BackKeyAsksToQuitCancelClosesYesQuits()
    {
        Host.Launch();
        // The Escape key opens the exit view one frame later. Cancel closes it without asking to
        // quit, and Yes sets isQuitRequested.
        Input.InjectKeyDown(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Host.IsOpened(ViewNames.EXIT_VIEW));
        Assert.Equal("Do you want to quit the game?", Host.Label("EndGameTxt"));
        Host.Click("CancelButton");
        Assert.False(Host.IsOpened(ViewNames.EXIT_VIEW));
        Assert.False(Application.isQuitRequested);
        Input.InjectKeyDown(KeyCode.Escape);
        Host.Frames(1);
        Host.Click("YesButton");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void LanguageChangeRefreshesTheListeningScreensLabels()
    {
        Host.Launch();
        Views.OpenView(ViewNames.EXIT_VIEW);
        Views.OpenView(ViewNames.TOSCORE);
        Send(EventNames.ReportModify, new ReportData());
        foreach (string name in new[] { "YesTxt", "txt2", "Best" })
        {
            // The labels are blanked first, so the asserts below prove that the language event
            // rewrote them.
            GameObject.Find(name).GetComponent<UILabel>().text = "";
        }
        Send(EventNames.CHANGE_LANGUANGE, LanguageType.ENGLISH);
        Assert.Equal("Yes", Host.Label("YesTxt"));
        Assert.Equal("Please rate us five stars!", Host.Label("txt2"));
        Assert.Equal("Best", Host.Label("Best"));
    }
}
