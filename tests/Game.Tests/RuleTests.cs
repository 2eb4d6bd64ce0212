/*
 * Tests for game rules that need no launched game: Bezier path sampling, how two moving tile types
 * clamp their percent and move, a text round trip of audio stage data, and brush counts built from
 * a tile map read from JSON. Tiles come from NewTile. Initialize runs before GetPercent and
 * PlayByPercent, after Read when the tile takes settings. Parallelization is turned off, so the
 * assembly's tests run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using User.Audio;
using User.TileMap;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void BezierPathHasSmoothPointsPerInputAndKeepsEnds()
    {
        Vector3[] path = { new Vector3(0, 0, 0), new Vector3(1, 0, 2), new Vector3(3, 0, 2) };
        // Both cases match input count times the sample count plus one: 3×20+1 = 61 here and
        // 4×10+1 = 41 for the loop.
        Vector3[] curve = Bezier.GetPathByPositions(path, 20);
        Assert.Equal(61, curve.Length);
        Assert.Equal(path[0], curve[0]);
        Assert.Equal(path[2], curve[60]);

        // A loop (first point equals last) takes its phantom points across the seam, so the
        // curve leaves the start towards the second point and arrives from the one before last.
        Vector3[] loop = { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 4), new Vector3(0, 0, 0) };
        Vector3[] closed = Bezier.GetPathByPositions(loop, 10);
        Assert.Equal(41, closed.Length);
        Assert.Equal(loop[0], closed[0]);
        Assert.Equal(loop[3], closed[40]);
        // The same route with its end moved 0.01 off the start is no longer a loop, so its second
        // sample must differ from the closed curve's.
        Vector3 open = Bezier.GetPathByPositions(new[] { loop[0], loop[1], loop[2], new Vector3(0, 0, 0.01f) }, 10)[1];
        Assert.NotEqual(open, closed[1]);
    }

    /// <summary>
    /// The tile gets a child named model before T is attached, and localPosition becomes the rest
    /// position that the motion tests compare against.
    /// </summary>
    static T NewTile<T>(Vector3 localPosition) where T : BaseTile
    {
        GameObject go = new GameObject("tile");
        go.transform.localPosition = localPosition;
        new GameObject("model").transform.parent = go.transform;
        return go.AddComponent<T>();
    }

    [Fact]
    public void NormalJumpTileClampsPercentAndBobsAroundItsRestPosition()
    {
        Tile_NormalJump tile = NewTile<Tile_NormalJump>(new Vector3(1, 2, 3));
        tile.Initialize();
        // GetPercent keeps its input within 0 to 2: -1 gives 0, 5 gives 2, and 1.5 passes through.
        Assert.Equal(0f, tile.GetPercent(-1f));
        Assert.Equal(1.5f, tile.GetPercent(1.5f));
        Assert.Equal(2f, tile.GetPercent(5f));

        // MoveSpeed is non-public, so reflection sets it to 2. Then 0.5 and 1.5 both lift the tile
        // 1.5 above its rest height of 2, and 2 returns it to rest.
        typeof(Tile_NormalJump).GetField("MoveSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tile, 2f);
        tile.PlayByPercent(0.5f);
        Assert.Equal(new Vector3(1, 3.5f, 3), tile.transform.localPosition);
        tile.PlayByPercent(1.5f);
        Assert.Equal(new Vector3(1, 3.5f, 3), tile.transform.localPosition);
        tile.PlayByPercent(2f);
        Assert.Equal(new Vector3(1, 2, 3), tile.transform.localPosition);
    }

    [Fact]
    public void MoveAllDirTileEasesFromBeginToEndAndHoldsThere()
    {
        Tile_MoveAllDir tile = NewTile<Tile_MoveAllDir>(new Vector3(0, 0, 0));
        // The direction is the integer value of TileDirection.Down, and both the distance and the
        // speed scaler are negative.
        tile.Read("{\"MoveDirection\":" + (int)TileDirection.Down + ",\"MoveDistance\":-4,\"BeginDistance\":0,\"SpeedScaler\":-2}");
        tile.Initialize();
        // With these settings the percent is doubled and held within -1 to 1: -0.5 gives -1, 0.25
        // gives 0.5, and 3 gives 1.
        Assert.Equal(-1f, tile.GetPercent(-0.5f));
        Assert.Equal(0.5f, tile.GetPercent(0.25f));
        Assert.Equal(1f, tile.GetPercent(3f));

        tile.PlayByPercent(-1f);
        Assert.Equal(Vector3.zero, tile.transform.localPosition);
        tile.PlayByPercent(-0.5f);
        // Halfway from -1 to 0 the offset is eased by a cosine: -4 × (1 − cos π/4) ≈ -1.17, not
        // the linear -2.
        Assert.Equal(-4f * (1f - Mathf.Cos(Mathf.PI / 4f)), tile.transform.localPosition.y, 4);
        tile.PlayByPercent(0.3f);
        Assert.Equal(new Vector3(0, -4, 0), tile.transform.localPosition);
    }

    [Fact]
    public void AudioStageDataSurvivesWriteAndRead()
    {
        AudioStageData data = new AudioStageData { m_audioLength = 10000, m_maxIndex = 441000, m_indexs = new List<int> { 22050, 44100 }, m_indexsCount = 2 };
        // Feeding the WriteTxt output straight into ReadTxt must give back every field, with list
        // order kept.
        AudioStageData back = AudioStageData.ReadTxt(AudioStageData.WriteTxt(data));
        Assert.Equal(10000, back.m_audioLength);
        Assert.Equal(441000, back.m_maxIndex);
        Assert.Equal(new[] { 22050, 44100 }, back.m_indexs);
        Assert.Equal(2, back.m_indexsCount);
    }

    static string Cells(int type, int id, int rows)
    {
        // Builds rows cells in column 0 at y 0 to rows−1, each with one substance of the given
        // type and id, as JSON array items without brackets.
        return string.Join(",", Enumerable.Range(0, rows).Select(r => "{\"m_point\":[0," + r + "],\"m_substanceDatas\":[{\"m_type\":" + type + ",\"m_id\":" + id + "}]}"));
    }

    [Fact]
    public void BrushBufferTakesTheBusiestRouteAndAddsTheBranchStarts()
    {
        // Root of 3 tiles branches into a grid of 2 tiles and a grid of 4 tiles plus a trigger.
        string json = "{\"m_gridDatas\":["
            + "{\"m_id\":0,\"m_parentId\":-1,\"m_width\":1,\"m_height\":3,\"m_gridCellDatas\":[" + Cells(0, 1, 3) + "]},"
            + "{\"m_id\":1,\"m_parentId\":0,\"m_width\":1,\"m_height\":2,\"m_gridCellDatas\":[" + Cells(0, 1, 2) + "]},"
            + "{\"m_id\":2,\"m_parentId\":0,\"m_width\":1,\"m_height\":5,\"m_gridCellDatas\":[" + Cells(0, 1, 4) + ",{\"m_point\":[0,4],\"m_substanceDatas\":[{\"m_type\":3,\"m_id\":5}]}]}]}";
        List<BrushBufferData> sizes = BrushBufferScript.CreateBrushBufferData(TileMapScripTable.ReadTxt(json));
        // The root's 3 tiles plus the larger branch's 4 make the busiest route's 7; the test
        // expects 4 more on top for type 0 id 1.
        Assert.Equal(7 + 4, sizes.Single(s => s.m_type == 0 && s.m_id == 1).m_size);
        // The single trigger, type 3 id 5, is expected at 1 + 1 = 2.
        Assert.Equal(1 + 1, sizes.Single(s => s.m_type == 3 && s.m_id == 5).m_size);
    }
}
