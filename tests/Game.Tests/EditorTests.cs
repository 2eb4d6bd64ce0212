/*
 * Tests for the editor tools and small gameplay scripts, run headless through EngineLoop and Host,
 * where each frame is a fixed 1/60 s of game time. Most tests call Clean first, so no objects,
 * time or map manager carry over from an earlier test. The chart tests share one clip, Maps/Beats,
 * with onsets at 2000, 22000 and 42000 of 48000 indices over 6000 ms. Each test builds its objects
 * in code, advances whole frames or calls update methods directly, and then checks positions,
 * counts, labels or recorded gizmos.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.ootii.Utilities;
using UnityEngine;
using User.Audio;
using User.TileMap;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Resets the engine loop, then clears MapManager's private static singleton field by
    /// reflection. Without that, GetSingleton in a later test would return the manager and pool an
    /// earlier test left behind.
    /// </summary>
    static void Clean()
    {
        EngineLoop.Reset();
        typeof(Singleton<MapManager>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // The level-select screen's start button on level 1, then the tap that starts the run.
    static void StartLevel1(System.Action<GameLauncher> inspector = null)
    {
        Host.Launch(inspector);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.OPENSELECTVIEW));
        Host.Frames(1);
        Host.Click("SelectStartButton");
        Assert.NotNull(GameController.m_gameControl);
    }

    [Fact]
    public void ChartOfTheBeatsClipHoldsItsThreeOnsets()
    {
        Clean();
        DrawStartAudioLine line = new DrawStartAudioLine();
        bool finished = false;
        line.LoadAsync(Resources.Load<AudioClip>("Maps/Beats"), () => finished = true);
        // Silence is found whatever the culture's text for NaN.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // Switches to a culture whose number formatting differs from the invariant one while the
        // chart is analysed. The original culture is restored right after the loop so later tests
        // are unaffected.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        // The cap of 100 steps keeps the test from hanging if the callback never fires. If it does
        // not fire, the assertions below fail.
        for (int steps = 0; !finished && steps < 100; steps++)
        {
            line.OnUpdate();
        }
        System.Globalization.CultureInfo.CurrentCulture = culture;
        // Round-trips the chart through WriteTxt and ReadTxt, so the asserts check the chart as it
        // would be saved, not only the object in memory.
        AudioStageData chart = AudioStageData.ReadTxt(AudioStageData.WriteTxt(line.m_audioStageData));
        Assert.Equal(new[] { 2000, 22000, 42000 }, chart.m_indexs);
        Assert.Equal(3, chart.m_indexsCount);
        // 48000 indices over 6000 ms gives 8 indices per millisecond. So onset 2000 falls at 250
        // ms, 22000 at 2750 ms and 42000 at 5250 ms.
        Assert.Equal(48000, chart.m_maxIndex);
        Assert.Equal(6000, chart.m_audioLength);
    }

    [Fact]
    public void MapEditorLaysTilesOnTheChartAndSavesItBack()
    {
        Clean();
        string chartFile = Path.GetTempFileName(), savedFile = Path.GetTempFileName();
        // Writes the same three-onset chart as JSON to a temp file, so the editor loads a known
        // chart without depending on analysis.
        File.WriteAllText(chartFile, "{\"m_audioLength\":6000,\"m_maxIndex\":48000,\"m_indexs\":[2000,22000,42000],\"m_indexsCount\":3}");
        MapEditor editor = new GameObject("MapEditor").AddComponent<MapEditor>();
        editor.m_mapAudio = Resources.Load<AudioClip>("Maps/Beats");
        editor.Load(chartFile);
        // Draws until the line's m_onfinished callback is cleared, with a cap of 100 draws.
        for (int draws = 0; editor.m_drawAudioLine.m_onfinished != null && draws < 100; draws++)
        {
            editor.Draw();
        }
        // A start tile at 0 plus one tile per onset. The z values match onset time times 9 units a
        // second: 2000/48000 × 6 s = 0.25 s gives 2.25, 2.75 s gives 24.75, and 5.25 s gives
        // 47.25.
        Assert.Equal(new[] { 0f, 2.25f, 24.75f, 47.25f }, editor.m_tiles.Select(t => (float)System.Math.Round(t.transform.localPosition.z, 2)));
        Assert.Equal("3", editor.m_tiles[3].m_textMesh.text);
        Assert.Equal(96, editor.m_drawAudioLine.m_positions.Count);
        editor.Save(savedFile);
        AudioStageData saved = AudioStageData.ReadTxt(File.ReadAllText(savedFile));
        // (i + 5) / 10 * 10 in integer arithmetic rounds each saved index to the nearest ten, so a
        // small drift still matches. For example, 21996 becomes 22001 / 10 * 10 = 22000.
        Assert.Equal(new[] { 2000, 22000, 42000 }, saved.m_indexs.Select(i => (i + 5) / 10 * 10));
        // Refresh is expected to remove every tile the editor placed under its own transform.
        editor.Refresh();
        Assert.Equal(0, editor.transform.childCount);
        File.Delete(chartFile);
        File.Delete(savedFile);
    }

    [Fact]
    public void MapControllerMovesTheMapAndTurnsToEachNextTile()
    {
        Clean();
        MapManager manager = Singleton<MapManager>.GetSingleton();
        manager.CreatePool();
        // Two X3 objects wait in the pool before the map is built. The same count at the end shows
        // that Refresh gives the tiles back.
        Assert.Equal(2, manager.m_poolData[PrefabName.X3].m_open.Count);
        MapController controller = MapController.Builder();
        controller.LoadMap("Demo");
        controller.CreateBeginningTiles();
        controller.m_isListen = true;
        // The Demo map has 25 tile entries, but only the first 20 are placed at the start.
        Assert.Equal(25, controller.m_tilesData.Count);
        Assert.Equal(20, controller.m_tiles.Count);
        // Tile 0 ends at the first beat, 2.25 units down the road: 15 frames at 9 units a second.
        for (int i = 0; i < 15; i++)
        {
            controller.OnUpdate();
        }
        // Handing the controller its own current tile and then starting the turn moves it on to
        // tile 1. One more tile is placed ahead, which makes 21.
        controller.SetCurrentTile(controller.m_currentTile);
        controller.StartRotate();
        Assert.Same(controller.m_tiles[1], controller.m_currentTile);
        Assert.Equal(21, controller.m_tiles.Count);
        for (int i = 0; i < 15; i++)
        {
            controller.OnUpdate();
        }
        controller.StopRotate();
        // Two stretches of 15 updates at 2.25 units each move the map 4.5 units, so its z is -4.5.
        Assert.Equal(-4.5f, controller.transform.position.z, 3);
        Assert.True(Quaternion.Angle(controller.transform.rotation, manager.GetQuaternionByDirection(controller.m_tiles[1].m_direction)) < 0.01f);
        controller.Refresh();
        Assert.Equal(2, manager.m_poolData[PrefabName.X3].m_open.Count);

        // A song with fewer than 20 onsets places all of its tiles.
        string shortMap = Path.Combine(Application.dataPath, "Resources", "Maps", "Short.txt");
        // The short chart is written under Resources so LoadMap can find it. It is deleted once
        // loaded, because only the load reads the file.
        File.WriteAllText(shortMap, "{\"m_audioLength\":6000,\"m_maxIndex\":48000,\"m_indexs\":[2000,22000,42000],\"m_indexsCount\":3}");
        controller.LoadMap("Short");
        File.Delete(shortMap);
        controller.CreateBeginningTiles();
        // Three onsets give one start tile plus three tiles, fewer than the limit of 20, as in the
        // editor test.
        Assert.Equal(4, controller.m_tiles.Count);
    }

    [Fact]
    public void BrushBufferOfLevel1IsTheSameEachTimeAndBufferToMapMakesIt()
    {
        Clean();
        TileMapScripTable map = TileMapScripTable.ReadTxt(Resources.Load<TextAsset>(RevertMap.TileMapPath + "Level1").text);
        List<BrushBufferData> first = BrushBufferScript.CreateBrushBufferData(map);
        List<BrushBufferData> again = BrushBufferScript.CreateBrushBufferData(map);
        // Building the buffer twice from the same map must give the same type, id and size for
        // each entry in the same order.
        Assert.Equal(first.Select(b => b.m_type + "_" + b.m_id + "x" + b.m_size), again.Select(b => b.m_type + "_" + b.m_id + "x" + b.m_size));
        BrushBufferScripTabel table = ScriptableObject.CreateInstance<BrushBufferScripTabel>();
        table.brushBufferDataList = first;
        GameObject root = new GameObject("BufferedRoot");
        Dictionary<string, List<GameObject>> made = BrushBufferScript.BufferToMap(table, root);
        BrushBufferData tiles = first.First(b => b.m_type == 0);
        // BufferToMap keys its lists as type_id. The tile entry of type 0 should yield exactly its
        // m_size objects, and every object made must end up as a child of root.
        Assert.Equal(tiles.m_size, made[tiles.m_type + "_" + tiles.m_id].Count);
        Assert.Equal(made.Values.Sum(l => l.Count), root.transform.childCount);
    }

    [Fact]
    public void JumpGizmosDrawTheArcAheadOfTheBall()
    {
        Clean();
        // ROLE_SPEED is a static, so it is set here before init reads it.
        GameController.ROLE_SPEED = 5f;
        BallJumpGizmosTool tool = new GameObject("tool").AddComponent<BallJumpGizmosTool>();
        tool.targetObject = new GameObject("ball").transform;
        tool.ballDirection = TurnDirection.RIGHT;
        tool.m_jumpDistance = 4;
        tool.m_jumpY = 2;
        tool.init();
        EngineLoop.DrawGizmos();
        // Gizmos.Recorded holds each draw call of the last DrawGizmos pass. Lines trace the arc
        // and cubes mark points along it.
        List<GizmoItem> lines = Gizmos.Recorded.Where(g => g.kind == "Line").ToList();
        Assert.Equal(40, lines.Count);
        Assert.Equal(8, Gizmos.Recorded.Count(g => g.kind == "Cube"));
        // Step 20 is 2 units along +x, the top of the arc: jump height plus the ball's radius.
        Assert.Equal(2f, lines[18].to.x, 3);
        Assert.Equal(2.5f, lines[18].to.y, 3);
    }

    [Fact]
    public void AutoPathGizmosDrawTheCurveThroughItsChildren()
    {
        Clean();
        GameObject path = new GameObject("path");
        path.AddComponent<BallAutoPathTest>();
        foreach (Vector3 p in new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(4, 0, 4) })
        {
            GameObject point = new GameObject("point");
            // Each point is parented first and then given a world position. Because the path sits
            // at the origin, the local and world positions are the same.
            point.transform.parent = path.transform;
            point.transform.position = p;
        }
        EngineLoop.DrawGizmos();
        // All 60 recorded segments form one chain, from the first child at the origin to the last
        // one at (4, 0, 4).
        Assert.Equal(60, Gizmos.Recorded.Count);
        Assert.Equal(Vector3.zero, Gizmos.Recorded[0].from);
        Assert.Equal(new Vector3(4, 0, 4), Gizmos.Recorded[59].to);
    }

    [Fact]
    public void ChartRecordingSpawnsAMarkerAtTheBallForEachTiming()
    {
        // The run reads its chart from midiaudioStageData, and the added MidiDataController
        // records a marker at the ball for each timing in the 90 frames.
        StartLevel1(l => { l.midiTxtName = "midiaudioStageData"; l.gameObject.AddComponent<MidiDataController>(); });
        Host.Tap();
        Host.Frames(90);
        List<BaseMidi> markers = EngineLoop.RootObjects().Select(g => g.GetComponent<BaseMidi>()).Where(m => m != null).ToList();
        Assert.Equal(4, markers.Count);
        // Each marker lies at the position stored for it in the recorded table, in the same order.
        Assert.Equal(markers.Select(m => m.transform.position), MidiDataController.m_midiMapScripTable.m_gridDatas.Select(d => d.m_position));
        Assert.NotEqual(markers[0].transform.position, markers[3].transform.position);
        MidiMapScripTable built = MidiDataController.m_midiMapScripTable;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.ExportMidiTable, null);
        // The export event must replace the static table with a new object.
        Assert.NotSame(built, MidiDataController.m_midiMapScripTable);
        // A second run reads the chart again and records it from its first timing.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.GameOver));
        Host.Frames(100);
        Host.Click("Restart");
        Host.Tap();
        Host.Frames(90);
        // After the restart, 90 more frames are expected to bring the table to eight entries.
        Assert.Equal(8, MidiDataController.m_midiMapScripTable.m_gridDatas.Count);
        Assert.Empty(EngineLoop.ScriptExceptions);
    }

    [Fact]
    public void AutoMoveRunsAlongZ()
    {
        Clean();
        AutoMove move = new GameObject("mover").AddComponent<AutoMove>();
        Host.Frames(30);
        // 30 frames are 0.5 s, so z = 1 matches a speed of 2 units a second along z.
        Assert.Equal(1f, move.transform.position.z, 3);
    }

    [Fact]
    public void FollowSnapsBehindTheTargetGlidesAfterItAndStartsItsMusic()
    {
        Clean();
        Transform target = new GameObject("target").transform;
        target.position = new Vector3(1, 2, 3);
        Follow follow = new GameObject("camera").AddComponent<Follow>();
        follow.target = target;
        AudioSource music = new GameObject("music").AddComponent<AudioSource>();
        music.transform.parent = follow.transform;
        music.clip = Resources.Load<AudioClip>("Maps/Beats");
        Host.Frames(1);
        // After one frame the camera sits at the target plus (0, 5, -10), with no easing. Its
        // child AudioSource has started, and playBeginTime is still 0 because no game time has
        // passed yet.
        Assert.Equal(new Vector3(1, 7, -7), follow.transform.position);
        Assert.True(music.isPlaying);
        Assert.Equal(0f, follow.playBeginTime);
        target.position = new Vector3(1, 2, 13);
        Host.Frames(1);
        // One frame after the target jumps to z = 13, the camera has moved toward the new goal of
        // z = 3 but has not reached it. The range excludes both the old z of -7 and the goal.
        Assert.InRange(follow.transform.position.z, -6.9f, 2.9f);
        Host.Frames(30);
        Assert.Equal(3f, follow.transform.position.z, 2);
    }

    [Fact]
    public void CameraShakeJittersTheViewportForHalfASecond()
    {
        Clean();
        Camera cam = new GameObject("camera").AddComponent<Camera>();
        cam.gameObject.AddComponent<CameraShake1>();
        Host.Frames(1);
        CameraShake1.isshakeCamera = true;
        Host.Frames(3);
        // After three frames of shaking, the viewport's x is off zero. 33 frames (0.55 s) is past
        // the half second, so the flag is cleared and the full-screen rect is back.
        Assert.NotEqual(0f, cam.rect.x);
        Host.Frames(30);
        Assert.False(CameraShake1.isshakeCamera);
        Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);
    }

    [Fact]
    public void GameInputTurnsTheBallOnATurnTileWhenClicked()
    {
        StartLevel1();
        new GameObject("input").AddComponent<GameInputHanderl>();
        Tile_TurnDirection turn = new GameObject("turn").AddComponent<Tile_TurnDirection>();
        turn.m_turnDirection = TurnDirection.LEFT;
        // The ball is put on a left-turn tile by hand. A touch began in the next step is expected
        // to set its move direction to LEFT.
        Ball.theBall.CurrentTile = turn;
        Input.InjectTouch(TouchPhase.Began);
        EngineLoop.Step();
        Assert.Equal(TurnDirection.LEFT, Ball.theBall.roleMoveDir);
    }

    [Fact]
    public void EnableCameraDepthTextureSetsItsCameraToDepth()
    {
        Clean();
        Camera cam = new GameObject("camera").AddComponent<Camera>();
        cam.gameObject.AddComponent<EnableCameraDepthTexture>();
        Host.Frames(1);
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
    }

    /// <summary>
    /// Builds a score label: a UILabel, a disabled half-second TweenAlpha starting at alpha 0, and
    /// a WaftingScoreScript shown for 1 s.
    /// </summary>
    static WaftingScoreScript NewScoreLabel(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<UILabel>();
        TweenAlpha tween = go.AddComponent<TweenAlpha>();
        tween.from = 0;
        tween.duration = 0.5f;
        tween.enabled = false;
        WaftingScoreScript script = go.AddComponent<WaftingScoreScript>();
        script.m_tweenAlpha = tween;
        script.m_showTime = 1f;
        return script;
    }

    /// <summary>
    /// The main camera and an orthographic UI camera are the two cameras that
    /// PositionBy3DWorldPosition maps between in the label test.
    /// </summary>
    static void Cameras()
    {
        Camera main = new GameObject("Main Camera").AddComponent<Camera>();
        main.transform.position = new Vector3(0, 0, -10);
        GameObject ui = new GameObject("UIRoot");
        ui.AddComponent<Camera>().orthographic = true;
        ui.AddComponent<UICamera>();
    }

    [Fact]
    public void WaftingScoreFollowsItsTargetFadingInThenCloses()
    {
        Clean();
        Cameras();
        WaftingScoreScript label = NewScoreLabel("score");
        GameObject target = new GameObject("coin");
        target.transform.position = new Vector3(2, 1, 5);
        label.SetData(new WaftingScoreData(target, "+10"));
        // 15 frames are 0.25 s, halfway through the 0.5 s fade, so alpha should be strictly
        // between 0 and 1 while the label tracks the coin's screen position.
        Host.Frames(15);
        Assert.Equal(ExtensionOP.PositionBy3DWorldPosition(Camera.main, UICamera.mainCamera, target.transform.position), label.transform.position);
        Assert.InRange(label.GetComponent<UILabel>().alpha, 0.1f, 0.9f);
        // After 65 frames in all (about 1.08 s), the 1 s show time is over. The label is closed
        // and parked at x = 10000.
        Host.Frames(50);
        Assert.Equal(WaftingScoreScript.WaftingScoreType.CLOSE, label.m_waftingScoreType);
        Assert.Equal(new Vector3(10000, 0, 0), label.transform.localPosition);
    }

    [Fact]
    public void WaftingScoreControllerHandsDataToItsLabelsInTurn()
    {
        Clean();
        Cameras();
        WaftingScoreController controller = new GameObject("scores").AddComponent<WaftingScoreController>();
        controller.m_waftingScores.Add(NewScoreLabel("score0"));
        controller.m_waftingScores.Add(NewScoreLabel("score1"));
        GameObject target = new GameObject("coin");
        // Three data go into two labels in turn, so the third wraps back to label 0. Label 0 ends
        // with "+3" and label 1 with "+2".
        foreach (string text in new[] { "+1", "+2", "+3" })
        {
            controller.SetData(new WaftingScoreData(target, text));
        }
        Assert.Equal("+3", controller.GetWaftingScoreByIndex(0).m_data.m_text);
        Assert.Equal("+2", controller.GetWaftingScoreByIndex(1).m_data.m_text);
        controller.Refresh();
        Assert.All(controller.m_waftingScores, s => Assert.Equal(WaftingScoreScript.WaftingScoreType.CLOSE, s.m_waftingScoreType));
    }

    [Fact]
    public void JsonParseGivesClassNodesThatReadWriteAndSerialize()
    {
        JSONClass node = (JSONClass)JSON.Parse("{\"name\":\"ball\",\"speed\":5,\"tags\":[\"a\",\"b\"]}");
        Assert.Equal("ball", node["name"].Value);
        Assert.Equal("5", node["speed"].Value);
        Assert.Equal("b", node["tags"][1].Value);
        // Assigning a JSONData stores the value as text, so speed serializes as "6" with quotes.
        node["speed"] = new JSONData("6");
        // Indexing a missing key and setting its Value creates the nested camera class. That is
        // why Count becomes 4 and camera appears last in the text.
        node["camera"]["distance"].Value = "4.5";
        Assert.Equal("4.5", node["camera"]["distance"].Value);
        Assert.Equal(4, node.Count);
        Assert.Equal("{\"name\":\"ball\", \"speed\":\"6\", \"tags\":[\"a\", \"b\"], \"camera\":{\"distance\":\"4.5\"}}", node.ToString());
        Assert.Equal("ball", node.Remove("name").Value);
        MemoryStream bytes = new MemoryStream();
        // Binary form of the class after removing name: the Class tag byte, the count of 3
        // entries, then the first key, speed.
        node.Serialize(new BinaryWriter(bytes));
        BinaryReader reader = new BinaryReader(new MemoryStream(bytes.ToArray()));
        Assert.Equal((byte)JSONBinaryTag.Class, reader.ReadByte());
        Assert.Equal(3, reader.ReadInt32());
        Assert.Equal("speed", reader.ReadString());
    }
}
