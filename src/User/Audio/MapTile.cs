/*
 * Placement record read by Tile.OnCreateTile: local under m_parent when m_local is set, world
 * space otherwise. The empty subclasses serve as component types in MapManager's prefab table.
 */
using UnityEngine;

namespace User.Audio
{
    [System.Serializable]
    public class TransformData
    {
        public Transform m_parent;
        public Vector3 m_position;
        public Quaternion m_rotation;
        public bool m_local;
        public TransformData(Transform parent, Vector3 position, Quaternion rotation, bool local)
        {
            this.m_position = position;
            this.m_rotation = rotation;
            this.m_parent = parent;
            this.m_local = local;
        }
    }


    public class BigTile : Tile
    {
    }

    public class InTile : Tile
    {
    }

    public class SmallTile : Tile
    {
    }
}
