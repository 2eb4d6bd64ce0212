using System;
using System.Collections.Generic;
using UnityEngine;

namespace User.TileMap
{
    /// <summary>
    /// How many copies of each brush a level keeps ready (see BrushBufferScript).
    /// </summary>
    public class BrushBufferScripTabel : ScriptableObject
    {
        public List<BrushBufferData> brushBufferDataList = new List<BrushBufferData>();
    }

    /// <summary>
    /// m_type is the TileObjectType as an int, m_id the brush id, m_size the number of copies.
    /// </summary>
    [Serializable]
    public class BrushBufferData
    {
        public int m_type;
        public int m_id;
        public int m_size;
    }
}
