using System;
using System.Collections.Generic;
using UnityEngine;

namespace User.TileMap
{
    /// <summary>
    /// The chart markers recorded during a run (MidiDataController).
    /// </summary>
    public class MidiMapScripTable : ScriptableObject
    {
        public List<MidiData> m_gridDatas = new List<MidiData>();
    }

    /// <summary>
    /// One marker: where the ball was when the beat came, and the midi brush placed there.
    /// </summary>
    [Serializable]
    public class MidiData
    {
        public Vector3 m_position;
        public BrushData m_brushData;
    }
}
