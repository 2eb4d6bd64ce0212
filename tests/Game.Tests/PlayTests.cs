/*
 * Plays levels 1 and 2 from end to end through Host. Each test starts a level with StartLevel and
 * drives it with frame steps, taps, clicks, key presses and held touches. It then asserts on the
 * shared controller, ball, level data, views, audio and camera. RunUntil and FramesUntil bound
 * every wait, 1500 frames by default. OnActionTile and Act find the next turn or jump and give it
 * the right input, and Element picks placed elements out of the level's element list. Game,
 * TheBall and LevelData read static fields afresh on each use, so they follow the objects of the
 * latest launch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: the start from level select, the shipped levels, taps, tiles, triggers, deaths,
/// pause and auto-play, all through the launcher as the console host runs it.
/// </summary>
public class PlayTests
{
    static GameController Game { get { return GameController.m_gameControl; } }
    static Ball TheBall { get { return Ball.theBall; } }
    /// <summary>
    /// This is the data of the level whose id is current, and StartLevel sets that id. It holds the
    /// run's progress, stars and coins.
    /// </summary>
    static SelectLevelData LevelData { get { return SelectLevelManager.GetSelectLevelDataModule.GetLevelDataByCurId(); } }

    // Starts the level from the select screen; with run, taps the start screen so the ball runs.
    static void StartLevel(int level = 1, bool run = true, bool auto = false, bool newCamera = false)
    {
        // The flags are set inside the inspector, before activation, so they hold from the
        // launcher's first frame.
        Host.Launch(l => { l.isAutoMove = auto; l.isNewCamerMode = newCamera; });
        SelectLevelManager.GetSelectLevelDataModule.CurLevelId = level;
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SELECT_VIEW);
        Host.Click("SelectStartButton");
        if (run)
        {
            // A tap leaves the state at GAME_NULL during its own step. The state becomes GAME one
            // frame later, so the assert comes after Frames(1).
            Host.Tap();
            Host.Frames(1);
            Assert.Equal(GameState.GAME, Game.m_curState);
        }
    }

    /// <summary>
    /// Steps until done holds or maxFrames steps pass, then checks once more, so a condition met on
    /// the last step still counts. If done already holds, it returns true with no step.
    /// </summary>
    static bool RunUntil(Func<bool> done, int maxFrames = 1500)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            EngineLoop.Step();
        }
        return done();
    }

    /// <summary>
    /// Counts the steps taken before done holds, capped at 1500. A result of 0 means done held
    /// already. 1500 comes back whether or not done then holds, so callers check the count against
    /// a range.
    /// </summary>
    static int FramesUntil(Func<bool> done)
    {
        int frames = 0;
        while (!done() && frames < 1500)
        {
            EngineLoop.Step();
            frames++;
        }
        return frames;
    }

    static bool OnActionTile()
    {
        BaseTile tile = Game.HandleTile;
        // A turn tile and both kinds of jump tile count as action tiles. Any other tile, or a null
        // HandleTile, gives false.
        return tile is Tile_TurnDirection || tile is Tile_NormalJump || tile is Tile_JumpToPoint;
    }

    // The right input for the next turn or jump tile: a tap as the ball reaches it, or the guide's
    // hand when the guide has stopped the game.
    static void Act()
    {
        // Waits for whichever comes first: the guide stopping the game, or the ball reaching an
        // action tile.
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_GUIDE || OnActionTile()));
        if (Game.m_curState == GameState.GAME_GUIDE)
        {
            // While the guide holds the game in GAME_GUIDE, the input goes through its hand sprite
            // instead of a screen tap.
            Host.Click("HandleSprite");
        }
        else
        {
            Host.Tap();
        }
    }

    static T Element<T>(Func<T, bool> which = null) where T : BaseElement
    {
        // Returns the first matching element in list order. First throws when nothing matches, so
        // a missing element fails at this call. A null filter takes the first element of the type.
        return RevertMap.AllElementList.OfType<T>().First(e => which == null || which(e));
    }

    [Fact]
    public void StartingFromLevelSelectBuildsTheLevelAndATapRunsIt()
    {
        Host.Launch();
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SELECT_VIEW);
        Assert.NotNull(GameObject.Find("Level1Model(Clone)"));
        Host.Click("SelectStartButton");

        // The level model shown on the select screen is no longer found among active objects once
        // the level starts.
        Assert.Null(GameObject.Find("Level1Model(Clone)"));
        Assert.NotNull(Game);
        Assert.Same(Game.m_ball, TheBall);
        Assert.Same(Game.m_cameraManager, CameraManager.cameraManager);
        // The ball starts at z 8, so later positions are written as 8 plus the distance run.
        Assert.Equal(new Vector3(0f, -0.25f, 8f), TheBall.transform.position);
        Assert.True(RevertMap.AllElementList.Count > 60);
        Assert.True(Host.IsOpened(ViewNames.TEST_VIEW) && Host.IsOpened(ViewNames.GAMEPLAYING_VIEW));
        Assert.Equal("Tap to Start", Host.Label("TapStart"));
        Assert.Equal(GameState.GAME_NULL, Game.m_curState);

        Host.Tap();
        // The tap has not changed the state within its own step.
        Assert.Equal(GameState.GAME_NULL, Game.m_curState);
        Host.Frames(1);
        Assert.Equal(GameState.GAME, Game.m_curState);
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.Equal("Level1", MusicController.BgAudioSource.clip.name);
        Assert.True(MusicController.BgAudioSource.isPlaying);
        Assert.True(Game.m_cameraManager.m_cameraController.enabled);
        Host.Frames(30);
        // The ball has gone 2.5 further in 30 frames. At speed 5 that is 0.5 s, or 1/60 s per
        // step.
        Assert.Equal(8f + 2.5f, TheBall.transform.position.z, 2);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void ShippedLevelsHoldEveryElementOnItsBrushPrefab()
    {
        StartLevel(run: false);
        List<BaseElement> all = RevertMap.AllElementList;
        // Each tile must have a box collider on layer 9 on one of its direct children, not deeper.
        Assert.All(all.OfType<BaseTile>(), t => Assert.Contains(t.GetComponentsInChildren<BoxCollider>(), c => c.gameObject.layer == 9 && c.transform.parent == t.transform));
        // Distinct and then OrderBy give the directions in enum order. The level's turn tiles use
        // exactly these three directions.
        Assert.Equal(new[] { TurnDirection.RIGHT, TurnDirection.LEFT, TurnDirection.FRONT }, all.OfType<Tile_TurnDirection>().Select(t => t.m_turnDirection).Distinct().OrderBy(d => d));
        foreach (Type type in new[] { typeof(NormalTile), typeof(Tile_NormalJump), typeof(Tile_JumpToPoint), typeof(Tile_MoveAllDir), typeof(TriggerCollect),
            typeof(TriggerProgress), typeof(GuideSlowTrigger), typeof(GuideTrigger), typeof(CameraFollow_Pos), typeof(CameraFollow_Rotation),
            typeof(TriggerMoveCamera), typeof(PathTrigger), typeof(DangerTipTrigger), typeof(TriggerFallingBlock), typeof(PassTrigger) })
        {
            // The types must match exactly, so a subclass does not stand in for a listed type.
            Assert.Contains(all, e => e.GetType() == type);
        }
        // Pairs the level's first key with its first door by their shared key id.
        Assert.Equal(Element<TriggerKey>().keyData.iKeyId, Element<TriggerDoor>().dirDoorData.iKeyId);
        Assert.NotNull(Element<NormalEnemy>().transform.Find("death").GetComponent<BoxCollider>());
        // Exactly six guide triggers, which matches the count the wrong-tap test waits for.
        Assert.Equal(6, all.OfType<GuideTrigger>().Count());

        StartLevel(2, run: false);
        Assert.Contains(RevertMap.AllElementList, e => e is Tile_NormalJump);
        Assert.Contains(RevertMap.AllElementList, e => e is PassTrigger);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void LevelOnePlayedByTapsRunsToThePass()
    {
        StartLevel();
        // Level 1 takes nine inputs, given as taps or guide hands, between the start and the pass.
        for (int action = 0; action < 9; action++)
        {
            Act();
        }
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_END));
        // The pass ends the game with the ball still in Move, unlike a death.
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.Equal(1f, LevelData.levelTempProgress);
        Assert.Equal(3, LevelData.levelTempStar);
        // The end of the run opens the death view here at the pass, just as it does after a death.
        Assert.True(Host.IsOpened(ViewNames.DEATH_VIEW));
        Assert.False(Host.IsOpened(ViewNames.GAMEPLAYING_VIEW));
        Assert.False(Host.IsOpened(ViewNames.GUIDE_VIEW));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void AutoMovePlaysLevelOneAndThePassEndsItTwoSecondsLater()
    {
        StartLevel(auto: true);
        // Counts the events already sent, so that only those sent during this run are compared
        // below.
        int sent = UmengUtils.m_builder.SentEvents.Count;
        // The camera controller switching off marks the pass, while the state is still GAME.
        Assert.True(RunUntil(() => !Game.m_cameraManager.m_cameraController.enabled));
        Assert.Equal(GameState.GAME, Game.m_curState);
        // 118 to 121 frames at 1/60 s each is about two seconds between the camera stopping and
        // GAME_END.
        Assert.InRange(FramesUntil(() => Game.m_curState == GameState.GAME_END), 118, 121);
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.False(Host.IsOpened(ViewNames.GUIDE_VIEW));
        Assert.Equal(1f, LevelData.levelTempProgress);
        // The danger tip's colliders collect nothing.
        Assert.Equal(3, LevelData.GetCollect());
        // With the key events filtered out, exactly the finish event and the full-progress event
        // remain, in that order.
        Assert.Equal(new[] { "FinishLevel 1", "LEVEL0PERCENT 100" }, UmengUtils.m_builder.SentEvents.Skip(sent).Where(e => !e.StartsWith("LEVEL0KEY")));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void MissingATurnDropsTheBallAndTheRunEnds()
    {
        StartLevel();
        Act();
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.DropDie));
        // The ball ran past the turn along x and drops between x 6.5 and 7.5.
        Assert.InRange(TheBall.transform.position.x, 6.5f, 7.5f);
        Assert.False(Game.m_cameraManager.m_cameraController.enabled);
        Assert.False(MusicController.BgAudioSource.isPlaying);
        // 88 to 91 frames, about a second and a half, pass between the drop and the end state.
        Assert.InRange(FramesUntil(() => Game.m_curState == GameState.GAME_END), 88, 91);
        Assert.True(Host.IsOpened(ViewNames.DEATH_VIEW));
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void MissingTheTurnBeforeTheWallCrashesIntoItsDeathCollider()
    {
        StartLevel();
        // Six correct inputs bring the ball to the turn before the wall, and the seventh input is
        // held back.
        for (int action = 0; action < 6; action++)
        {
            Act();
        }
        // Waits for any state other than running or jumping, then checks that it was a crash and
        // not a drop.
        Assert.True(RunUntil(() => TheBall.CurrentState != BallState.Move && TheBall.CurrentState != BallState.JumpToPoint));
        Assert.Equal(BallState.CrashDie, TheBall.CurrentState);
        // The crash comes between 32.5 and 33.25 past the start z of 8.
        Assert.InRange(TheBall.transform.position.z, 8f + 32.5f, 8f + 33.25f);
        Assert.True(CameraRole.isshakeCamera);
    }

    [Fact]
    public void KeyFillsTheKeyHudAndTheDoorTakesItAndLetsTheBallThrough()
    {
        StartLevel(auto: true);
        TriggerDoor door = Element<TriggerDoor>();
        GameDataModule keys = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GameDataModule);
        // HasKey is asked with a new data object that carries only the id 1.
        Trigger_KeyData key = new Trigger_KeyData { iKeyId = 1 };
        Assert.True(RunUntil(() => keys.HasKey(key)));
        // The key's HUD model is active while the key is held, and the model is gone once the door
        // has taken the key.
        Assert.True(GameObject.Find("3DUIModelKey101").activeSelf);

        // The key leaves the data module when the door takes it, and the door object is hidden
        // some frames later.
        Assert.True(RunUntil(() => !keys.HasKey(key)));
        Assert.True(door.transform.Find("modelFly").gameObject.activeSelf);
        Assert.Equal("keyAni", door.transform.Find("ani").GetComponent<Animator>().CurrentState);
        Assert.True(RunUntil(() => !door.gameObject.activeSelf));
        Assert.Null(GameObject.Find("3DUIModelKey101"));
        Assert.Equal(BallState.Move, TheBall.CurrentState);

        // Reset makes the door new: it forgets the key, warns at the first contact and crashes at the next.
        door.Reset();
        door.TriggerEnter(TheBall);
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        door.TriggerEnter(TheBall);
        Assert.Equal(BallState.CrashDie, TheBall.CurrentState);
    }

    [Fact]
    public void DoorWithoutItsKeyCrashesTheBall()
    {
        StartLevel(auto: true);
        // Hiding the key's object before the ball reaches it means the key is never collected.
        Element<TriggerKey>().gameObject.SetActive(false);
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.CrashDie));
        // The crash stops the ball at z 46, which is 38 past the start, with x between 14.9 and
        // 15.3.
        Assert.Equal(8f + 38f, TheBall.transform.position.z, 3);
        Assert.InRange(TheBall.transform.position.x, 14.9f, 15.3f);

        // After Reset the door still hears its key and takes it at the first contact.
        TriggerDoor door = Element<TriggerDoor>();
        door.Reset();
        // Raises the key event by hand, carrying the same id 1.
        EventDispatcher.Instance.InvokeTrigger(EventNameList.GetKey, new Trigger_KeyData { iKeyId = 1 });
        door.TriggerEnter(TheBall);
        Assert.True(door.transform.Find("modelFly").gameObject.activeSelf);
    }

    [Fact]
    public void CoinsFillTheStarHudAndProgressMarksAreStored()
    {
        StartLevel(auto: true);
        TriggerCollect coin = Element<TriggerCollect>();
        // The first coin raises the count to 1 and lights the HUD's first star model.
        Assert.True(RunUntil(() => LevelData.GetCollect() == 1));
        Assert.True(GameObject.Find("modelStar0").activeSelf);
        // The coin's object goes inactive within 30 frames of being collected.
        Assert.True(RunUntil(() => !coin.gameObject.activeSelf, 30));
        foreach (float mark in new[] { 0.25f, 0.5f, 0.75f, 1f })
        {
            Assert.True(RunUntil(() => LevelData.levelTempProgress >= mark));
            // When progress first reaches a mark it equals that mark exactly, so progress moves in
            // quarter steps.
            Assert.Equal(mark, LevelData.levelTempProgress);
        }
        Assert.Equal(3, LevelData.levelTempStar);
    }

    [Fact]
    public void GuideSlowsTheBallStopsAtTheTurnAndItsHandTurnsAndResumes()
    {
        StartLevel();
        // The guide's slow trigger lowers the speed to 3 before the guide view opens.
        Assert.True(RunUntil(() => GameController.ROLE_SPEED == 3f));
        Assert.True(RunUntil(() => Host.IsOpened(ViewNames.GUIDE_VIEW)));
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_GUIDE));
        Vector3 stopped = TheBall.transform.position;
        Host.Frames(30);
        // After thirty frames the ball has not moved, so the guide stops the ball itself and not
        // just the input.
        Assert.Equal(stopped, TheBall.transform.position);
        // The speed is back at 5 once the game has stopped for the guide.
        Assert.Equal(5f, GameController.ROLE_SPEED);
        Assert.False(MusicController.BgAudioSource.isPlaying);
        Assert.False(Game.m_cameraManager.m_cameraController.enabled);

        Host.Click("HandleSprite");
        Assert.False(Host.IsOpened(ViewNames.GUIDE_VIEW));
        Assert.Equal(GameState.GAME, Game.m_curState);
        Assert.Equal(TurnDirection.RIGHT, TheBall.roleMoveDir);
        Assert.True(MusicController.BgAudioSource.isPlaying);
        Assert.True(Game.m_cameraManager.m_cameraController.enabled);
        Host.Frames(30);
        // The hand made the turn. Thirty frames later the ball still stands at z 16 while x has
        // grown past 2, so it runs along x.
        Assert.Equal(8f + 8f, TheBall.transform.position.z, 3);
        Assert.True(TheBall.transform.position.x > 2f);
    }

    [Fact]
    public void CameraTriggersSwitchTheFollowMotorAndStartACameraMove()
    {
        StartLevel(auto: true);
        CameraManager cameras = Game.m_cameraManager;
        CameraRole role = cameras.GetComponentInChildren<CameraRole>();
        Assert.Equal("3rd Person Follow", cameras.m_cameraController.ActiveMotor.Name);
        Assert.True(RunUntil(() => cameras.m_cameraFollowType == CameraFollowType.Camera_PosFollow));
        Assert.Equal("3rd Person Fixed", cameras.m_cameraController.ActiveMotor.Name);
        Assert.Equal(4.5f, cameras.m_cameraController.ActiveMotor.Distance);
        Assert.True(RunUntil(() => cameras.m_cameraFollowType == CameraFollowType.Camera_PosRotFollow));
        Assert.True(RunUntil(() => role.MoveType == Trigger_MoveCameraType.Follow));
        // In Follow mode the ball's camera target sits at the toPos of the third move-camera
        // entry.
        Assert.Equal(GameDataModule.m_ListMoveCameraData[2].toPos, TheBall.CameraFollowTransform.localPosition);

        // New camera mode: one fixed motor with no distance; the move trigger makes the camera chase the ball.
        StartLevel(auto: true, newCamera: true);
        cameras = Game.m_cameraManager;
        // In this mode the role is read from the main camera, not from the manager's children as
        // above.
        role = Camera.main.GetComponent<CameraRole>();
        Assert.Equal(0f, cameras.m_cameraController.ActiveMotor.Distance);
        Assert.True(RunUntil(() => cameras.m_cameraFollowType == CameraFollowType.Camera_PosFollow));
        Assert.Equal("3rd Person Fixed", cameras.m_cameraController.ActiveMotor.Name);
        Vector3 still = Camera.main.transform.position;
        Host.Frames(10);
        // Ten frames pass with the camera unmoved, so the fixed motor holds still until the move
        // trigger.
        Assert.Equal(still, Camera.main.transform.position);
        Assert.True(RunUntil(() => role.MoveType == Trigger_MoveCameraType.Follow));
        float gap = Vector3.Distance(Camera.main.transform.position, TheBall.transform.position);
        Host.Frames(30);
        // The gap shrinks over 30 frames, so the camera is closing on the ball.
        Assert.True(Vector3.Distance(Camera.main.transform.position, TheBall.transform.position) < gap);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void AutoPathCarriesTheBallRoundOntoItsEndDirection()
    {
        StartLevel(auto: true);
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.AutoMove));
        Assert.Equal(TurnDirection.FRONT, TheBall.roleMoveDir);
        Assert.True(RunUntil(() => TheBall.CurrentState != BallState.AutoMove));
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.Equal(TurnDirection.RIGHT, TheBall.roleMoveDir);
        // Twelve frames after leaving the path, z is still 46 and forward is +x, so the ball runs
        // along x only.
        Host.Frames(12);
        Assert.Equal(8f + 38f, TheBall.transform.position.z, 3);
        Assert.Equal(1f, TheBall.transform.forward.x, 3);
    }

    [Fact]
    public void FallingBlocksDropOneAfterAnotherAndTheDangerTipShowsBetweenItsColliders()
    {
        StartLevel(auto: true);
        // The tip's visible part is its child named Trigger, which stays inactive until the ball
        // reaches it.
        GameObject tip = Element<DangerTipTrigger>().transform.Find("Trigger").gameObject;
        Assert.False(tip.activeSelf);
        Assert.True(RunUntil(() => tip.activeSelf));
        // The tip shows between z 36 and 36.5 and is hidden again by x 3 to 3.5.
        Assert.InRange(TheBall.transform.position.z, 8f + 28f, 8f + 28.5f);
        Assert.True(RunUntil(() => !tip.activeSelf));
        Assert.InRange(TheBall.transform.position.x, 3f, 3.5f);

        Transform blocks = Element<TriggerFallingBlock>().transform.Find("model");
        // The rest height is taken from the first block before any block falls. The last assert
        // compares all three blocks against it.
        float restY = blocks.GetChild(0).position.y;
        Assert.True(RunUntil(() => blocks.GetChild(0).position.y < restY));
        // When the first block starts down, the third is still at rest, so the blocks drop one
        // after another.
        Assert.Equal(restY, blocks.GetChild(2).position.y);
        Host.Frames(30);
        Assert.True(blocks.GetChild(2).position.y < restY);

        // Reset puts the blocks back to stay, the falling ones and those still waiting to drop.
        Element<TriggerFallingBlock>().TriggerEnter(TheBall);
        Host.Frames(1);
        Element<TriggerFallingBlock>().Reset();
        Host.Frames(30);
        Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(restY, blocks.GetChild(i).position.y));
    }

    [Fact]
    public void SpacePausesTheBallAndMusicAndResumes()
    {
        StartLevel();
        // Ten frames first, so the ball is moving before the pause.
        Host.Frames(10);
        Input.InjectKeyDown(KeyCode.Space);
        // The key press is read on the next step, and the position is taken once the pause is in
        // force.
        Host.Frames(1);
        Vector3 paused = TheBall.transform.position;
        Host.Frames(30);
        Assert.Equal(BallState.Pause, TheBall.CurrentState);
        Assert.Equal(paused, TheBall.transform.position);
        Assert.False(MusicController.BgAudioSource.isPlaying);

        Input.InjectKeyDown(KeyCode.Space);
        Host.Frames(12);
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.True(MusicController.BgAudioSource.isPlaying);
        // Twelve frames of 1/60 s at speed 5 give exactly 1 unit of z after resuming.
        Assert.Equal(paused.z + 1f, TheBall.transform.position.z, 2);
    }

    [Fact]
    public void PlayScreenPausesContinuesAfterItsCountdownAndGoesHomeThroughInGameState()
    {
        StartLevel();
        Host.Frames(10);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.PLAY_VIEW);
        Host.Click("PauseSprite");
        Assert.Equal(GameState.GAME_PAUSE, Game.m_curState);
        Assert.Equal(BallState.Pause, TheBall.CurrentState);
        Assert.False(MusicController.BgAudioSource.isPlaying);
        Vector3 paused = TheBall.transform.position;

        Host.Click("ContinueSprite");
        Assert.True(GameObject.Find("TimeLabel").activeSelf);
        // The countdown label shows, and the state returns to GAME after 170 to 185 frames, about
        // three seconds. The ball stays put throughout.
        Assert.InRange(FramesUntil(() => Game.m_curState == GameState.GAME), 170, 185);
        Assert.Equal(paused, TheBall.transform.position);
        Host.Frames(12);
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.True(MusicController.BgAudioSource.isPlaying);
        // Checked to one decimal, looser than the check after the key pause.
        Assert.Equal(paused.z + 1f, TheBall.transform.position.z, 1);

        // Home during the countdown ends the game for good.
        Host.Click("PauseSprite");
        Host.Click("ContinueSprite");
        Host.Click("HomeSprite");
        Assert.False(Host.IsOpened(ViewNames.PLAY_VIEW));
        // After Home, 200 frames pass and the state ends at GAME_END, not back at GAME.
        Host.Frames(200);
        Assert.Equal(GameState.GAME_END, Game.m_curState);
        Assert.True(Host.IsOpened(ViewNames.DEATH_VIEW));
    }

    [Fact]
    public void AfterSixGuidesAWrongTapOnANormalTileCostsACoinOrStumblesTheBall()
    {
        StartLevel();
        // Before the guides are through, a wrong tap with no coin does not kill.
        Assert.True(RunUntil(() => TheBall.transform.position.z > 8f + 2f));
        Host.Tap();
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        for (int action = 0; action < 6; action++)
        {
            Act();
        }
        // A count of 6 marks all the guides done. The wait also needs the ball running on a normal
        // tile, so the next tap is a wrong one.
        Assert.True(RunUntil(() => TheBall.m_iBeginErrorHandle == 6 && TheBall.CurrentState == BallState.Move && Game.HandleTile is NormalTile));
        Assert.Equal(3, LevelData.GetCollect());
        Host.Tap();
        // With coins in hand, the wrong tap takes one coin and sets the stumble animation, and the
        // ball keeps moving.
        Assert.Equal(2, LevelData.GetCollect());
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.True(TheBall.GetComponentInChildren<Animator>().GetBool("Stumble"));
        // The HUD's third star model goes out within 30 frames.
        Assert.True(RunUntil(() => !GameObject.Find("GamePlayingUI(Clone)").transform.Find("modelStar2").gameObject.activeSelf, 30));

        // After SetCollect(-2), the same wrong tap now kills the ball by stumbling, and the game
        // ends within 100 frames.
        LevelData.SetCollect(-2);
        Host.Tap();
        Assert.Equal(BallState.Stumbledeath, TheBall.CurrentState);
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_END, 100));
    }

    static Animator AnimatorOf(BaseElement element)
    {
        // Returns the first animator found on the element's own object or its children.
        return element.GetComponentInChildren<Animator>();
    }

    [Fact]
    public void LevelTwoPlaysEveryElementKindByTapsAndAHoldToThePass()
    {
        StartLevel(2);
        Transform ball = TheBall.transform;
        Act();
        // The flying companion is caught at its "Trigger", carried, and let go at "Endcollider".
        TriggerFly fly = Element<TriggerFly>();
        Transform companion = fly.transform.Find("Trigger");
        // The companion's Trigger child is parented to the ball while carried and has no parent
        // once it is let go.
        Assert.True(RunUntil(() => companion.parent == ball));
        Assert.True(fly.PathPreafab.activeSelf);
        Assert.True(RunUntil(() => companion.parent == null));
        Assert.Equal("play", AnimatorOf(Element<Trigger_Scene1Anim>()).CurrentState);
        Tile_CycleLR cycle = Element<Tile_CycleLR>();
        // The cycling tile has moved off its starting x.
        Assert.NotEqual(cycle.StartLocalPos.x, cycle.transform.localPosition.x);

        // The scenery moves off, the rock falls beside the path, the tile rises into the gap under the
        // ball, the stone lifts out of its way.
        Transform rock = Element<Enemy_DropRock>().transform.Find("model");
        // The rock waits at y 4 and is down at 0 by the time the ball stands on the rising tile.
        Assert.Equal(4f, rock.localPosition.y, 3);
        Assert.True(RunUntil(() => Element<Trigger_MoveAllDirByTrigger>().transform.Find("model").localPosition.y < -2.99f));
        Tile_MoveAllDirByDistance rising = Element<Tile_MoveAllDirByDistance>();
        Assert.True(RunUntil(() => TheBall.CurrentTile == rising));
        Assert.Equal(0f, rock.localPosition.y, 3);
        // The rising tile stands within a narrow band around y 0 as the ball steps onto it.
        Assert.InRange(rising.transform.localPosition.y, -0.01f, 0.05f);
        Transform stone = Element<Enemy_MoveAllDirByDistance>().transform;
        Assert.True(RunUntil(() => ball.position.z > stone.position.z));
        // The stone has risen to 2.9 by the time the ball passes it, and the ball is still
        // running.
        Assert.Equal(2.9f, stone.localPosition.y, 3);
        Assert.Equal(BallState.Move, TheBall.CurrentState);

        // The camera takes its path; the curve carries the ball round to run left; the chomper snaps at the turn.
        Assert.True(RunUntil(() => Game.m_cameraManager.m_cameraController.ActiveMotor.Name == "RotationByPath"));
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.AutoMove));
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Move));
        Assert.Equal(TurnDirection.LEFT, TheBall.roleMoveDir);
        Act();
        Assert.Equal("attack", AnimatorOf(Element<Enemy_Anim>()).CurrentState);
        Assert.True(RunUntil(() => Game.m_cameraManager.m_cameraController.ActiveMotor.Name == "3rd Person Fixed"));

        // Hanging from its companion, the ball flies over the next gap.
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.AutoMove));
        // The ball hangs from the Trigger child of the path trigger. isFly turns true only once
        // the flight ends and the ball runs again.
        Assert.Same(Element<PathTriggerFly>().transform.Find("Trigger"), TheBall.flyBirdTrans);
        Assert.False(Game.isFly);
        Assert.True(RunUntil(() => ball.position.y > 0.5f));
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Move));
        Assert.True(Game.isFly);

        // Held, the long press carries the ball over the last gap, the glow-worm with it.
        Input.SetHeld(true);
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Collect));
        GameObject worm = GameObject.Find("GlowWorm(Clone)");
        // The glow-worm is parented to the ball during the carry and is inactive once the ball
        // lands.
        Assert.Same(ball, worm.transform.parent);
        Assert.True(RunUntil(() => ball.position.y > 0.5f));
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Move));
        Assert.False(worm.activeSelf);
        Input.SetHeld(false);

        // The jump block launches the ball up onto the ledge, where the level passes.
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.SpeedJump));
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Move));
        // The jump block lands the ball on a ledge between y 0.65 and 0.8.
        Assert.InRange(ball.position.y, 0.65f, 0.8f);
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_END));
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        Assert.Equal(1f, LevelData.levelTempProgress);
        Assert.Empty(EngineLoop.ScriptExceptions);

        // By itself the ball plays it to the pass as well.
        StartLevel(2, auto: true);
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_END));
        Assert.Equal(1f, LevelData.levelTempProgress);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    // Level 2 up to the long-press path, by taps.
    static void RunToTheLongPressPath()
    {
        StartLevel(2);
        Act();
        Act();
        // Two inputs and a run past z 50 bring the ball to just before the long-press path.
        Assert.True(RunUntil(() => TheBall.transform.position.z > 8f + 42f));
    }

    [Fact]
    public void AHeldTouchCarriesTheBallAlongTheLongPressPathAndLettingGoLandsIt()
    {
        RunToTheLongPressPath();
        Input.SetHeld(true);
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Collect));
        Assert.True(RunUntil(() => TheBall.transform.position.y > 0.4f));
        // The path carries the ball at x -5.
        Assert.Equal(-5f, TheBall.transform.position.x, 4);
        // Let go over the gap: it lands from the path, and with no tile under it drops.
        Input.SetHeld(false);
        // The ball is back in Move within 3 frames of the release, and in DropDie within 9 more.
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Move, 3));
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.DropDie, 9));

        // Let go over the far tiles: it lands and runs on.
        RunToTheLongPressPath();
        Input.SetHeld(true);
        // Waits until the ball is carried past z 56, over the far tiles, before the release.
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Collect && TheBall.transform.position.z > 8f + 48f));
        Input.SetHeld(false);
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.Move, 3));
        float z = TheBall.transform.position.z;
        Host.Frames(6);
        Assert.Equal(BallState.Move, TheBall.CurrentState);
        // Six frames at speed 5 add 0.5 to z, so the ball runs on at full speed.
        Assert.Equal(z + 0.5f, TheBall.transform.position.z, 3);
    }

    [Fact]
    public void MissingTheTurnRunsTheBallIntoTheChomperThatSnapsAndKillsIt()
    {
        StartLevel(2);
        Act();
        // Without the second input the ball runs on and crashes between x -5.3 and -5.1.
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.CrashDie));
        Assert.Equal("attack", AnimatorOf(Element<Enemy_Anim>()).CurrentState);
        Assert.InRange(TheBall.transform.position.x, -5.3f, -5.1f);
        Assert.True(RunUntil(() => Game.m_curState == GameState.GAME_END, 100));
    }

    // Rules the jobs rest on.

    [Fact]
    public void DeathStatesIgnoreTapsAndStateSwitchesAndAJumpToPointIgnoresACrash()
    {
        StartLevel();
        Assert.True(RunUntil(() => Game.HandleTile is Tile_TurnDirection));
        // The switch event puts the ball straight into CrashDie, with no collision.
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.CrashDie);
        Host.Tap();
        // The tap on the turn tile changes nothing: the direction stays FRONT, and the tile is
        // still the ball's current tile.
        Assert.Equal(TurnDirection.FRONT, TheBall.roleMoveDir);
        Assert.Same(Game.HandleTile, TheBall.CurrentTile);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Move);
        // A switch back to Move is refused once the ball is dead.
        Assert.Equal(BallState.CrashDie, TheBall.CurrentState);
        // The speed stays at the slowed 3 after the death.
        Assert.Equal(3f, GameController.ROLE_SPEED);

        // The next run starts at full speed again.
        StartLevel(auto: true);
        // A new launch restores speed 5, so the slow does not carry over into the next run.
        Assert.Equal(5f, GameController.ROLE_SPEED);
        Assert.True(RunUntil(() => TheBall.CurrentState == BallState.JumpToPoint && TheBall.transform.position.z > 8f + 22f));
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.CrashDie);
        // During JumpToPoint a crash switch is ignored, but a drop switch takes effect.
        Assert.Equal(BallState.JumpToPoint, TheBall.CurrentState);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.DropDie);
        Assert.Equal(BallState.DropDie, TheBall.CurrentState);
    }

    [Fact]
    public void WithNoTileUnderTheMovingBallItDropsOnTheEighthFrameButNotInAutoMove()
    {
        StartLevel(2);
        Assert.True(RunUntil(() => TheBall.CurrentTile is Tile_NormalJump));
        Assert.True(RunUntil(() => TheBall.CurrentTile == null));
        // The drop comes seven steps after the frame that lost the tile, which makes it the eighth
        // frame counting that one.
        Assert.Equal(7, FramesUntil(() => TheBall.CurrentState == BallState.DropDie));

        StartLevel(2, auto: true);
        Element<Tile_NormalJump>().gameObject.SetActive(false);
        Assert.True(RunUntil(() => TheBall.transform.position.z > 8f + 10f));
        // In auto play, with the jump tile hidden, the ball runs past z 18 and is still in Move.
        Assert.Equal(BallState.Move, TheBall.CurrentState);
    }

    [Fact]
    public void ATurnSlidesTheBallOntoTheTileCentreLine()
    {
        // Tapped before the centre: the ball runs on to the centre, then turns.
        StartLevel();
        Act();
        Assert.True(RunUntil(() => Game.HandleTile is Tile_TurnDirection));
        Host.Tap();
        // The ball is tapped before the centre. Within 12 frames it reaches x 6, z 16, turns
        // there, and then keeps x at 6.
        Assert.Equal(Ball.MoveTrailState.NoReached, TheBall.trailState);
        Assert.True(RunUntil(() => TheBall.trailState == Ball.MoveTrailState.None, 12));
        Assert.Equal(6f, TheBall.transform.position.x, 4);
        Assert.Equal(8f + 8f, TheBall.transform.position.z, 4);
        Host.Frames(6);
        Assert.Equal(6f, TheBall.transform.position.x, 4);

        // Tapped past the centre: the ball turns at once and slides back while it runs on.
        StartLevel();
        Act();
        Assert.True(RunUntil(() => Game.HandleTile is Tile_TurnDirection && TheBall.transform.position.x > 6.2f));
        Host.Tap();
        // The ball is tapped past the centre. Forward is already +z at the tap, and x slides back
        // to 6 within 12 frames while z goes past 16.
        Assert.Equal(Ball.MoveTrailState.IsExceed, TheBall.trailState);
        Assert.Equal(1f, TheBall.transform.forward.z, 4);
        Assert.True(RunUntil(() => TheBall.trailState == Ball.MoveTrailState.None, 12));
        Assert.Equal(6f, TheBall.transform.position.x, 4);
        Assert.True(TheBall.transform.position.z > 8f + 8f);
    }

    [Fact]
    public void AMovingTileCoversItsDistanceInItsTimeWhateverTheFramesAndEitherWay()
    {
        StartLevel(2, auto: true);
        Tile_MoveAllDirByDistance rising = Element<Tile_MoveAllDirByDistance>();
        // Down by -1 is up by 1: 2 units of the ball's run, 0.4 s at speed 5.
        rising.data.MoveDirection = TileDirection.Down;
        rising.data.TileMoveDistance = -1f;
        float restY = rising.transform.localPosition.y;
        Assert.True(RunUntil(() => rising._tileState == Tile_MoveAllDirByDistance.Tile_MoveAllDirState.Move));
        // At half time scale, 0.4 s of game time takes about 48 steps of 1/60 s, and the range
        // allows 45 to 47.
        Time.timeScale = 0.5f;
        Assert.InRange(FramesUntil(() => rising._tileState == Tile_MoveAllDirByDistance.Tile_MoveAllDirState.End), 45, 47);
        // Time.timeScale is static, so it is restored before anything else steps the loop.
        Time.timeScale = 1f;
        Assert.Equal(restY + 1f, rising.transform.localPosition.y, 1);
    }

    [Fact]
    public void ARestartLeavesNoListenerOnADestroyedElement()
    {
        foreach (int level in new[] { 1, 2 })
        {
            StartLevel(level, auto: true);
            Host.Frames(60);
            // The restart is dispatched through the event system and is processed on the next
            // frame.
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.GameRestart));
            Host.Frames(1);
            object listeners = typeof(EventDispatcher).GetField("m_listeners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(EventDispatcher.Instance);
            foreach (Delegate d in ((Dictionary<EventNameList, Action<object>>)listeners).Values)
            {
                // A Unity target that compares equal to null has been destroyed. The failure
                // message names the listener's method.
                Assert.All(d.GetInvocationList(), l => Assert.False(l.Target is UnityEngine.Object o && o == null, l.Method.DeclaringType + "." + l.Method.Name));
            }
        }
    }

    [Fact]
    public void NewCameraInFixedBallModeClosesOnTheBallWhereverItsParentStands()
    {
        StartLevel(auto: true, newCamera: true);
        CameraRole role = Camera.main.GetComponent<CameraRole>();
        // The move trigger is switched to FixedBall before the ball reaches it.
        Element<TriggerMoveCamera>().data.moveType = Trigger_MoveCameraType.FixedBall;
        Transform parent = new GameObject("offset").transform;
        parent.position = new Vector3(3, 0, 0);
        // The camera sits under a parent 3 along x, so its local and world positions differ.
        role.transform.parent = parent;
        Assert.True(RunUntil(() => role.MoveType == Trigger_MoveCameraType.FixedBall));
        Vector3 offset = GameDataModule.m_ListMoveCameraData[2].toPos;
        // The camera starts one unit above its target. After 60 frames it must be within 0.2 of
        // the ball plus the offset.
        role.transform.position = TheBall.transform.position + offset + Vector3.up;
        Host.Frames(60);
        Assert.True(Vector3.Distance(TheBall.transform.position + offset, role.transform.position) < 0.2f);
    }

    [Fact]
    public void AJumpToAPointBelowTheBallComesDownOnIt()
    {
        StartLevel(auto: true);
        Host.Frames(5);
        Vector3 begin = TheBall.transform.position;
        Vector3 end = begin + new Vector3(0, -1f, 4f);
        // The midpoint is half a unit down and two ahead, and the end is one unit down and four
        // ahead.
        TheBall.JumpToPoint(begin, begin + new Vector3(0, -0.5f, 2f), end, true, 0f, Vector3.forward, TurnDirection.FRONT);
        Assert.True(RunUntil(() => TheBall.CurrentState != BallState.JumpToPoint, 120));
        // The ball comes down to the end point's height, to three decimals.
        Assert.Equal(end.y, TheBall.transform.position.y, 3);
    }
}
