using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace User.TileMap
{
    /// <summary>
    /// One level's tile map: a tree of grids (groups). The first grid is the root; every other grid
    /// names its parent by m_parentId, and a grid with several children is a branch.
    /// </summary>
    public class TileMapScripTable : ScriptableObject
    {
        public List<GridData> m_gridDatas = new List<GridData>();

        /// <summary>
        /// Reads the level file's JSON text (format in RevertMap). A substance's "m_info" may be a
        /// JSON object or a string; either way the element's Read gets it as JSON text.
        /// </summary>
        public static TileMapScripTable ReadTxt(string json)
        {
            TileMapScripTable table = ScriptableObject.CreateInstance<TileMapScripTable>();
            JsonData root = JsonMapper.ToObject(json);
            JsonData grids = Get(root, "m_gridDatas");
            for (int i = 0; grids != null && i < grids.Count; i++)
            {
                JsonData g = grids[i];
                GridData gridData = new GridData();
                gridData.m_id = ToInt(Get(g, "m_id"), i);
                gridData.m_parentId = ToInt(Get(g, "m_parentId"), -1);
                gridData.m_width = ToInt(Get(g, "m_width"), 0);
                gridData.m_height = ToInt(Get(g, "m_height"), 0);
                gridData.m_position = ToVector3(Get(g, "m_position"));
                gridData.m_rotation = ToVector3(Get(g, "m_rotation"));
                JsonData cells = Get(g, "m_gridCellDatas");
                for (int c = 0; cells != null && c < cells.Count; c++)
                {
                    JsonData point = Get(cells[c], "m_point");
                    GridCellData cellData = new GridCellData();
                    cellData.m_point = new Point(ToInt(point[0], 0), ToInt(point[1], 0));
                    JsonData subs = Get(cells[c], "m_substanceDatas");
                    for (int s = 0; subs != null && s < subs.Count; s++)
                    {
                        SubstanceData sub = new SubstanceData();
                        sub.m_type = ToInt(Get(subs[s], "m_type"), 0);
                        sub.m_id = ToInt(Get(subs[s], "m_id"), 0);
                        sub.m_offset = ToVector3(Get(subs[s], "m_offset"));
                        sub.m_rotation = ToVector3(Get(subs[s], "m_rotation"));
                        JsonData info = Get(subs[s], "m_info");
                        sub.m_info = info == null ? string.Empty : (info.IsString ? (string)info : info.ToJson());
                        cellData.m_substanceDatas.Add(sub);
                    }
                    gridData.m_gridCellDatas.Add(cellData);
                }
                table.m_gridDatas.Add(gridData);
            }
            return table;
        }

        static JsonData Get(JsonData data, string key)
        {
            return data != null && data.IsObject && data.ContainsKey(key) ? data[key] : null;
        }

        static int ToInt(JsonData data, int fallback)
        {
            if (data == null) return fallback;
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (int)(long)data;
            if (data.IsDouble) return (int)(double)data;
            return fallback;
        }

        static float ToFloat(JsonData data)
        {
            if (data == null) return 0f;
            if (data.IsDouble) return (float)(double)data;
            return ToInt(data, 0);
        }

        /// <summary>
        /// A vector is [x, y, z] (or {"x":..,"y":..,"z":..}); missing means zero.
        /// </summary>
        static Vector3 ToVector3(JsonData data)
        {
            if (data == null) return Vector3.zero;
            if (data.IsArray)
                return new Vector3(ToFloat(data.Count > 0 ? data[0] : null), ToFloat(data.Count > 1 ? data[1] : null), ToFloat(data.Count > 2 ? data[2] : null));
            return new Vector3(ToFloat(Get(data, "x")), ToFloat(Get(data, "y")), ToFloat(Get(data, "z")));
        }
    }

    /// <summary>
    /// One group of the map: m_width columns by m_height rows of cells, placed in the world at
    /// m_position / m_rotation (euler). Rows run along the group's local z, columns along x.
    /// </summary>
    [Serializable]
    public class GridData
    {
        public int m_id;
        public int m_parentId = -1;
        public int m_width;
        public int m_height;
        public Vector3 m_position;
        public Vector3 m_rotation;
        public List<GridCellData> m_gridCellDatas = new List<GridCellData>();

        [NonSerialized]
        private Dictionary<Point, GridCellData> m_cellDictionary;

        /// <summary>
        /// The cells keyed by their (column, row) point, built from m_gridCellDatas on first use.
        /// </summary>
        public Dictionary<Point, GridCellData> m_gridCellDatasDictionary
        {
            get
            {
                if (m_cellDictionary == null)
                {
                    m_cellDictionary = new Dictionary<Point, GridCellData>();
                    for (int i = 0; i < m_gridCellDatas.Count; i++)
                    {
                        m_cellDictionary[m_gridCellDatas[i].m_point] = m_gridCellDatas[i];
                    }
                }
                return m_cellDictionary;
            }
        }
    }

    [Serializable]
    public class GridCellData
    {
        public Point m_point;
        public List<SubstanceData> m_substanceDatas = new List<SubstanceData>();
    }

    /// <summary>
    /// One object in a cell: m_type is the TileObjectType as an int (0 tile, 1 enemy, 2 midground,
    /// 3 trigger, 4 midi), m_id the brush id in that catalogue table, m_info the element's saved data
    /// for its Read, m_offset / m_rotation its local placement from the cell.
    /// </summary>
    [Serializable]
    public class SubstanceData
    {
        public int m_type;
        public int m_id;
        public Vector3 m_offset;
        public Vector3 m_rotation;
        public string m_info = string.Empty;
    }

    /// <summary>
    /// A cell's place in its grid: x is the column, y the row.
    /// </summary>
    [Serializable]
    public struct Point : IEquatable<Point>
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Point other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is Point && Equals((Point)obj);
        }

        public override int GetHashCode()
        {
            return x * 73856093 ^ y * 19349663;
        }

        public override string ToString()
        {
            return "(" + x + "," + y + ")";
        }
    }

    public static class TileMapScripTableExtended
    {
        /// <summary>
        /// The grids whose parent is parentID, in table order: the children of that grid.
        /// </summary>
        public static List<GridData> GetGridDatasByParentID(this List<GridData> gridDatas, int parentID)
        {
            List<GridData> children = new List<GridData>();
            for (int i = 0; i < gridDatas.Count; i++)
            {
                if (gridDatas[i].m_parentId == parentID && gridDatas[i].m_id != parentID)
                {
                    children.Add(gridDatas[i]);
                }
            }
            return children;
        }
    }
}
