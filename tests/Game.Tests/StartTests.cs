/*
 * Tests of the start flow that launch the game through Host, drive it by clicking named objects
 * and stepping frames, then check views, scene objects and music. ReachLevelSelect is the shared
 * path from launch through the Play button to the level select view, stepping 40 frames so the
 * switch has taken place. Level changes are checked by which prefab clones exist, and each test
 * ends by asserting that EngineLoop recorded no script exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Records each event payload as a float in arrival order; a payload that is not a boxed float
    /// makes the cast throw.
    /// </summary>
    class Recorder : EventObserver
    {
        public readonly List<float> progress = new List<float>();

        public void HandleEvent(EventObject eventObject)
        {
            progress.Add((float)eventObject.m_eventObject);
        }
    }

    static void ReachLevelSelect()
    {
        Host.Launch();
        Host.Click("PlayStart");
        Host.Frames(40);
    }

    [Fact]
    public void LaunchLoadsThenReachesStartScreenWithSelectLevelMusic()
    {
        Recorder recorder = new Recorder();
        // The callback given to Launch subscribes the recorder, so it is in place when the first
        // loading report, 0, is sent.
        Host.Launch(launcher => Singleton<EventSystem>.GetSingleton().SubscribeEvent(EventNames.RefreshLoading, recorder));

        // Loading reports four steps in order, from 0 to 1 in thirds.
        Assert.Equal(new[] { 0f, 1f / 3, 2f / 3, 1f }, recorder.progress);
        Assert.False(Host.IsOpened(ViewNames.LOADING_VIEW));
        Assert.True(Host.IsOpened(ViewNames.GAME_START_VIEW));
        Assert.NotNull(GameObject.Find("Level1(Clone)"));
        Assert.Equal("SelectLevel", MusicController.BgAudioSource.clip.name);
        Assert.True(MusicController.BgAudioSource.isPlaying);
        Assert.True(MusicController.BgAudioSource.loop);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void SettingsShowsStartDataAndItsSwitchesMuteMusicAndSound()
    {
        Host.Launch();
        Host.Click("SettingButton");
        Assert.True(Host.IsOpened(ViewNames.SETTING));
        // Only the label for the current state exists: MusicOn is found and MusicOff is not.
        Assert.Equal("Music: On", Host.Label("MusicOn"));
        Assert.Null(GameObject.Find("MusicOff"));

        Host.Click("MusicButton");
        Assert.True(MusicController.BgAudioSource.mute);
        Assert.Equal("Music: Off", Host.Label("MusicOff"));
        // The sound switch mutes BgMusicSource, while the music switch acts on BgAudioSource.
        Host.Click("SoundButton");
        Assert.True(MusicController.BgMusicSource.mute);
        Host.Click("MusicButton");
        Assert.False(MusicController.BgAudioSource.mute);

        Host.Click("SettingCloseButton");
        Assert.False(Host.IsOpened(ViewNames.SETTING));
        // The switches live in the start screen's data: reopening shows them as left.
        Host.Click("SettingButton");
        Assert.Equal("Music: On", Host.Label("MusicOn"));
        Assert.Equal("Sound: Off", Host.Label("SoundOff"));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void PlayOnStartScreenReachesLevelSelect()
    {
        ReachLevelSelect();
        Assert.False(Host.IsOpened(ViewNames.GAME_START_VIEW));
        Assert.True(Host.IsOpened(ViewNames.SELECT_VIEW));
        Assert.Equal("Level 1", Host.Label("SelectLevelName"));
        Assert.NotNull(GameObject.Find("SelectStar2"));
        Assert.Null(GameObject.Find("SelectStar3"));
        // Level 1 shows two stars and no left button.
        Assert.Null(GameObject.Find("SelectLeftButton"));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void RightAndLeftChangeLevelAndStartScreenScene()
    {
        ReachLevelSelect();
        // Moving right replaces the level clone with Level2 and adds its model. The right button
        // is gone at level 2, the level the last test treats as the last one.
        Host.Click("SelectRightButton");
        Assert.Equal(2, SelectLevelManager.GetSelectLevelDataModule.CurLevelId);
        Assert.Equal("Level 2", Host.Label("SelectLevelName"));
        Assert.NotNull(GameObject.Find("Level2(Clone)"));
        Assert.NotNull(GameObject.Find("Level2Model(Clone)"));
        Assert.Null(GameObject.Find("Level1(Clone)"));
        Assert.Null(GameObject.Find("SelectRightButton"));

        Host.Click("SelectLeftButton");
        Assert.Equal("Level 1", Host.Label("SelectLevelName"));
        Assert.NotNull(GameObject.Find("Level1(Clone)"));
        Assert.Null(GameObject.Find("Level2(Clone)"));
        // The level already shown keeps its scene.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.CREATELEVEL, 1));
        // One frame is stepped so the dispatched event is handled before the check.
        Host.Frames(1);
        Assert.NotNull(GameObject.Find("Level1(Clone)"));
        Assert.NotNull(GameObject.Find("Level1Model(Clone)"));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void SelectNextLevelStopsAtLastLevelAndRebuildsItsShowcase()
    {
        ReachLevelSelect();
        SelectLevelViewModule select = Host.View<SelectLevelViewModule>(ViewNames.SELECT_VIEW);
        // Called directly on the view module instead of through a button click.
        select.SelectNextLevel();
        Assert.Equal(2, SelectLevelManager.GetSelectLevelDataModule.CurLevelId);

        // The level start takes the showcase model away (event 14); staying on the last level brings it back.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(14, null));
        Host.Frames(1);
        Assert.Null(GameObject.Find("Level2Model(Clone)"));
        // At the last level the id stays 2, yet the call brings back the showcase model.
        select.SelectNextLevel();
        Host.Frames(1);
        Assert.Equal(2, SelectLevelManager.GetSelectLevelDataModule.CurLevelId);
        Assert.NotNull(GameObject.Find("Level2Model(Clone)"));
        Assert.NotNull(GameObject.Find("Level2(Clone)"));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }
}
