using System.Collections.Generic;
using User.TileMap;

/// <summary>
/// One route through the map's grid tree, from the root grid to a leaf, as BrushBufferScript walks
/// it. When the route ends, bufferData holds, per "type_id" key, the most substances of that kind
/// found in any BrushBufferScript.BufferedRowNum consecutive rows along it: the copies needed at once
/// while those rows are built ahead of the player.
/// </summary>
public class PathData
{
    public List<GridData> pathPoints = new List<GridData>();
    public bool isSearchFinished;
    public Dictionary<string, int> bufferData = new Dictionary<string, int>();

    public PathData(GridData root)
    {
        pathPoints.Add(root);
    }

    /// <summary>
    /// A branch: a copy of the shared route so far, then its own first grid.
    /// </summary>
    public PathData(List<GridData> prefix, GridData child)
    {
        pathPoints.AddRange(prefix);
        pathPoints.Add(child);
    }

    public void AddPathPoint(GridData gridData)
    {
        pathPoints.Add(gridData);
    }

    public int GetEndGridDataId()
    {
        return pathPoints[pathPoints.Count - 1].m_id;
    }

    public void EndSearchPath()
    {
        isSearchFinished = true;
        // Count each row of the route's grids in order, then slide a window of BufferedRowNum rows.
        List<Dictionary<string, int>> rows = new List<Dictionary<string, int>>();
        for (int g = 0; g < pathPoints.Count; g++)
        {
            GridData grid = pathPoints[g];
            for (int row = 0; row < grid.m_height; row++)
            {
                Dictionary<string, int> counts = new Dictionary<string, int>();
                for (int col = 0; col < grid.m_width; col++)
                {
                    GridCellData cell;
                    if (!grid.m_gridCellDatasDictionary.TryGetValue(new Point(col, row), out cell))
                        continue;
                    for (int s = 0; s < cell.m_substanceDatas.Count; s++)
                    {
                        string key = cell.m_substanceDatas[s].m_type + "_" + cell.m_substanceDatas[s].m_id;
                        counts[key] = counts.ContainsKey(key) ? counts[key] + 1 : 1;
                    }
                }
                rows.Add(counts);
            }
        }
        Dictionary<string, int> window = new Dictionary<string, int>();
        for (int i = 0; i < rows.Count; i++)
        {
            foreach (KeyValuePair<string, int> pair in rows[i])
                window[pair.Key] = window.ContainsKey(pair.Key) ? window[pair.Key] + pair.Value : pair.Value;
            if (i >= BrushBufferScript.BufferedRowNum)
            {
                foreach (KeyValuePair<string, int> pair in rows[i - BrushBufferScript.BufferedRowNum])
                    window[pair.Key] -= pair.Value;
            }
            foreach (KeyValuePair<string, int> pair in window)
            {
                if (!bufferData.ContainsKey(pair.Key) || bufferData[pair.Key] < pair.Value)
                    bufferData[pair.Key] = pair.Value;
            }
        }
    }
}
