// Stand-in for the engine's editor: the part of each editor tool a level designer runs by hand. Each line
// loads the tool's input, calls the tool, steps it as the editor's repaint would and writes or prints
// its result. Clips and level maps are Resources paths, chart files are file paths.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using User.Audio;
using User.TileMap;

public static class EditorLines
{
    static readonly Dictionary<string, string> Usage = new Dictionary<string, string>
    {
        { "chart", "chart CLIP OUT" },
        { "mapeditor", "mapeditor CLIP CHART OUT" },
        { "mapcontroller", "mapcontroller NAME [FRAMES]" },
        { "brushbuffer", "brushbuffer TILEMAP" },
        { "jumpgizmos", "jumpgizmos DIRECTION DISTANCE HEIGHT" },
        { "pathgizmos", "pathgizmos X,Y,Z X,Y,Z ..." },
    };

    /// <summary>Runs one editor line; false when the name is not an editor line.</summary>
    public static bool Run(string name, string arg)
    {
        if (!Usage.ContainsKey(name))
        {
            return false;
        }
        string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (name)
            {
                case "chart": Chart(a[0], a[1]); break;
                case "mapeditor": MapEditorLine(a[0], a[1], a[2]); break;
                case "mapcontroller": MapControllerLine(a[0], a.Length > 1 ? int.Parse(a[1]) : 120); break;
                case "brushbuffer": BrushBuffer(a[0]); break;
                case "jumpgizmos": JumpGizmos((TurnDirection)Enum.Parse(typeof(TurnDirection), a[0], true), F(a[1]), F(a[2])); break;
                default: PathGizmos(a); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is IOException)
        {
            Console.WriteLine("usage: " + Usage[name] + " (" + e.Message + ")");
        }
        return true;
    }

    static AudioClip Clip(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        return clip != null ? clip : throw new FileNotFoundException("no clip Resources/" + path + ".wav");
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>chart CLIP OUT: the onsets DrawStartAudioLine finds in a clip, written as a chart.</summary>
    static void Chart(string clipPath, string outFile)
    {
        AudioClip clip = Clip(clipPath);
        DrawStartAudioLine line = new DrawStartAudioLine();
        bool finished = false;
        line.LoadAsync(clip, () => finished = true);
        int steps = 0;
        for (; !finished; steps++)
        {
            line.OnUpdate();
        }
        File.WriteAllText(outFile, AudioStageData.WriteTxt(line.m_audioStageData));
        Console.WriteLine("chart of " + clipPath + " (" + steps + " steps): " + line.m_audioStageData.m_indexsCount + " onsets at samples "
            + string.Join(", ", line.m_audioStageData.m_indexs) + " of " + line.m_audioStageData.m_maxIndex + ", " + line.m_audioStageData.m_audioLength + " ms");
        Console.WriteLine("wrote " + outFile + ": " + File.ReadAllText(outFile));
    }

    /// <summary>mapeditor CLIP CHART OUT: the chart laid out as tiles beside the clip's line, saved back from the tiles.</summary>
    static void MapEditorLine(string clipPath, string chartFile, string outFile)
    {
        AudioClip clip = Clip(clipPath);
        if (!File.Exists(chartFile))
        {
            throw new FileNotFoundException("no chart " + chartFile);
        }
        MapEditor editor = new GameObject("MapEditor").AddComponent<MapEditor>();
        editor.m_mapAudio = clip;
        editor.Load(chartFile);
        int draws = 0;
        for (; editor.m_drawAudioLine.m_onfinished != null; draws++)
        {
            editor.Draw();
        }
        foreach (Tile tile in editor.m_tiles)
        {
            Console.WriteLine("  " + tile.name + " " + tile.m_prefabName + " " + tile.m_direction + " z " + tile.transform.localPosition.z.ToString("F2", CultureInfo.InvariantCulture)
                + " length " + tile.m_occupied.ToString("F2", CultureInfo.InvariantCulture) + " label " + tile.m_textMesh.text);
        }
        List<Vector3> points = editor.m_drawAudioLine.m_positions;
        Console.WriteLine("line: " + points.Count + " points in " + draws + " draws, z 0.." + points[points.Count - 1].z.ToString("F2", CultureInfo.InvariantCulture));
        editor.Save(outFile);
        Console.WriteLine("saved " + outFile + ": " + File.ReadAllText(outFile));
        editor.Refresh();
        Console.WriteLine("refreshed: " + editor.transform.childCount + " tiles");
        UnityEngine.Object.DestroyImmediate(editor.gameObject);
    }

    /// <summary>mapcontroller NAME [FRAMES]: the chart Maps/NAME run past a player at z 0, tile by tile.</summary>
    static void MapControllerLine(string mapName, int frames)
    {
        if (Resources.Load<TextAsset>("Maps/" + mapName) == null)
        {
            throw new FileNotFoundException("no chart Resources/Maps/" + mapName);
        }
        MapManager manager = Singleton<MapManager>.GetSingleton();
        manager.CreatePool();
        MapController controller = MapController.Builder();
        controller.LoadMap(mapName);
        controller.CreateBeginningTiles();
        controller.m_isListen = true;
        Console.WriteLine("placed " + controller.m_tiles.Count + " of " + controller.m_tilesData.Count + " tiles");
        bool turning = false;
        for (int frame = 1; frame <= frames; frame++)
        {
            EngineLoop.Step();
            controller.OnUpdate();
            Tile current = controller.m_currentTile;
            float travelled = -controller.transform.position.z;
            if (current != null && travelled >= current.transform.localPosition.z + current.m_occupied)
            {
                controller.SetCurrentTile(current);
                controller.StartRotate();
                turning = controller.m_nextTile != null;
                Tile now = controller.m_currentTile;
                Console.WriteLine("frame " + frame + ": passed " + current.m_textMesh.text + ", on " + (now == null ? "none" : now.m_textMesh.text + " " + now.m_prefabName + " " + now.m_direction)
                    + ", " + controller.m_tiles.Count + " tiles placed");
            }
            else if (turning && Quaternion.Angle(controller.transform.rotation, manager.GetQuaternionByDirection(controller.m_direction)) < 0.01f)
            {
                controller.StopRotate();
                turning = false;
                Console.WriteLine("frame " + frame + ": turned to " + controller.m_direction + ", roll " + controller.transform.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture));
            }
        }
        Console.WriteLine("after " + frames + " frames: map z " + controller.transform.position.z.ToString("F2", CultureInfo.InvariantCulture)
            + ", roll " + controller.transform.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture) + ", " + controller.m_tiles.Count + " tiles placed");
        controller.Refresh();
        UnityEngine.Object.DestroyImmediate(controller.gameObject);
    }

    /// <summary>brushbuffer TILEMAP: the copies of each brush a level keeps ready, then made under a root.</summary>
    static void BrushBuffer(string tileMapName)
    {
        TextAsset text = Resources.Load<TextAsset>(RevertMap.TileMapPath + tileMapName);
        if (text == null)
        {
            Console.WriteLine("no tile map " + RevertMap.TileMapPath + tileMapName);
            return;
        }
        BrushBufferScripTabel table = ScriptableObject.CreateInstance<BrushBufferScripTabel>();
        table.brushBufferDataList = BrushBufferScript.CreateBrushBufferData(TileMapScripTable.ReadTxt(text.text));
        GameObject root = new GameObject("BufferedRoot");
        Dictionary<string, List<GameObject>> made = BrushBufferScript.BufferToMap(table, root);
        foreach (BrushBufferData data in table.brushBufferDataList)
        {
            string key = data.m_type + "_" + data.m_id;
            Console.WriteLine("  " + key + " size " + data.m_size + ", made " + (made.ContainsKey(key) ? made[key].Count + " " + made[key][0].name : "0"));
        }
        Console.WriteLine("buffered " + root.transform.childCount + " objects under " + root.name);
        UnityEngine.Object.DestroyImmediate(root);
    }

    /// <summary>jumpgizmos DIRECTION DISTANCE HEIGHT: BallJumpGizmosTool's arc from a ball at the origin.</summary>
    static void JumpGizmos(TurnDirection direction, float distance, float height)
    {
        GameObject ball = new GameObject("Ball");
        BallJumpGizmosTool tool = new GameObject("BallJumpGizmosTool").AddComponent<BallJumpGizmosTool>();
        tool.targetObject = ball.transform;
        tool.ballDirection = direction;
        tool.m_jumpDistance = distance;
        tool.m_jumpY = height;
        tool.init();
        PrintGizmos();
        UnityEngine.Object.DestroyImmediate(tool.gameObject);
        UnityEngine.Object.DestroyImmediate(ball);
    }

    /// <summary>pathgizmos X,Y,Z X,Y,Z ...: BallAutoPathTest's curve through guide points (its children).</summary>
    static void PathGizmos(string[] points)
    {
        List<Vector3> positions = new List<Vector3>();
        foreach (string point in points)
        {
            string[] p = point.Split(',');
            positions.Add(new Vector3(F(p[0]), F(p[1]), F(p[2])));
        }
        GameObject path = new GameObject("BallAutoPathTest");
        path.AddComponent<BallAutoPathTest>();
        foreach (Vector3 position in positions)
        {
            GameObject guide = new GameObject("point");
            guide.transform.parent = path.transform;
            guide.transform.position = position;
        }
        PrintGizmos();
        UnityEngine.Object.DestroyImmediate(path);
    }

    // One gizmo pass of the scene, printed as the segments (and cubes) it drew.
    static void PrintGizmos()
    {
        EngineLoop.DrawGizmos();
        StringBuilder text = new StringBuilder();
        int lines = 0;
        foreach (GizmoItem item in Gizmos.Recorded)
        {
            lines += item.kind == "Line" ? 1 : 0;
            text.AppendLine(item.kind == "Line" ? "  " + item.from.ToString("F2") + " -> " + item.to.ToString("F2") : "  cube " + item.from.ToString("F2") + " size " + item.to.ToString("F2"));
        }
        Console.Write(text);
        Console.WriteLine(lines + " segments, " + (Gizmos.Recorded.Count - lines) + " cubes");
    }
}
