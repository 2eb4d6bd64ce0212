/*
 * Keeps a fixed pool of tile objects per PrefabName and places pooled tiles on a ring around the z
 * axis. CreatePool instantiates each prefab's count once under a MapManager root that survives
 * scene loads. CreateTileByPrefabName moves a tile from the open list to the close list and
 * positions it; DestroyTile and DestroyAllTile move tiles back and park them. The direction
 * helpers split a full turn evenly over the Direction names, one for tile placement and one for
 * the matching turn of the moving parent. CreatePool must run before tiles are requested, since
 * the lookups index m_poolData directly.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
namespace User.Audio
{
    /// <summary>
    /// 地图管理类
    /// </summary>
    public class MapManager
    {
        /// <summary>
        /// 预制体数据对象
        /// </summary>
        public class PrefabData
        {
            public string m_path;
            /// <summary>
            /// Length given to each pooled tile at creation; OnCreateTile later overwrites it with
            /// the caller's value.
            /// </summary>
            public float m_occupied;
            public int m_count;
            public Type m_type;
            public PrefabData(string path, Type type, float occupied, int count)
            {
                m_path = path;
                m_type = type;
                m_count = count;
                m_occupied = occupied;
            }
        }
        /// <summary>
        /// 池结构
        /// </summary>
        public class PoolData
        {
            /// <summary>
            /// m_open holds free tiles and m_close tiles in use; the methods here move a pooled
            /// tile between them, so it is in one list at a time.
            /// </summary>
            public List<Tile> m_open = new List<Tile>();
            public List<Tile> m_close = new List<Tile>();
        }

        public Dictionary<PrefabName, PrefabData> m_poolDatas;
        public Dictionary<PrefabName, PoolData> m_poolData = new Dictionary<PrefabName, PoolData>();
        public GameObject m_mapManager;
        public MapManager()
        {
            // Each entry gives the resource path, the Tile subtype added as a component, a default
            // length and the pool size.
            m_poolDatas = new Dictionary<PrefabName, PrefabData> {
                { PrefabName.X1 , new PrefabData("Cube_1", typeof(SmallTile), 3.4f, 1000)},
                { PrefabName.X2 , new PrefabData("Cube_2", typeof(InTile), 7.4f, 1000)},
                { PrefabName.X3 , new PrefabData("Cube_3", typeof(BigTile), 12.4f, 2)},
            };
        }
        public void CreatePool()
        {
            // Later calls return early, so each instance builds its pool once.
            if (m_mapManager != null)
                return;
            m_mapManager = new GameObject("MapManager");
            GameObject.DontDestroyOnLoad(m_mapManager);
            int i = 0;
            foreach (var key in m_poolDatas)
            {
                GameObject ob = Resources.Load<GameObject>(key.Value.m_path);

                PoolData poolData = new PoolData();
                poolData.m_open.Clear();
                poolData.m_close.Clear();
                for (int z = 0; z < key.Value.m_count; z++)
                {
                    // Parked out of view in a grid: copy z at x 10000 + 3z, prefab row i at y
                    // 10000 + 3i. OnDestroyTile later returns tiles to these spots.
                    GameObject initObject = GameObject.Instantiate(ob, new Vector3(10000 + z * 3, 10000 + (i * 3), 0), Quaternion.identity) as GameObject;
                    Tile initTile = initObject.gameObject.AddComponent(key.Value.m_type) as Tile;
                    initTile.m_poolPosition = initObject.transform.position;
                    initTile.m_prefabName = key.Key;
                    initTile.transform.parent = m_mapManager.transform;
                    initTile.m_occupied = key.Value.m_occupied;
                    poolData.m_open.Add(initTile);
                }
                m_poolData.Add(key.Key, poolData);
                i++;
            }
        }

        public Tile CreateTileByPrefabName(PrefabName prefabName, Direction direction, TransformData transformData, float occupied, int index)
        {
            Tile currentTile = null;
            // Takes the first free tile. When none is free, it returns null and moves nothing; X3
            // has only 2 copies.
            if (m_poolData[prefabName].m_open.Count > 0)
            {
                currentTile = m_poolData[prefabName].m_open[0];
                m_poolData[prefabName].m_close.Add(currentTile);
                m_poolData[prefabName].m_open.RemoveAt(0);
                currentTile.OnCreateTile(direction, transformData, occupied, index);
            }
            return currentTile;
        }
        public void DestroyTile(Tile tile)
        {
            // Only tiles currently handed out are returned, so repeating the call for the same
            // tile does nothing.
            if (tile != null && m_poolData[tile.m_prefabName].m_close.Contains(tile))
            {
                m_poolData[tile.m_prefabName].m_close.Remove(tile);
                m_poolData[tile.m_prefabName].m_open.Add(tile);
                tile.transform.parent = m_mapManager.transform;
                tile.OnDestroyTile();
            }
        }
        public void DestroyAllTile()
        {
            foreach (var poolData in m_poolData)
            {
                for (int i = 0; i < poolData.Value.m_close.Count; i++)
                {
                    m_poolData[poolData.Key].m_open.Add(poolData.Value.m_close[i]);
                    poolData.Value.m_close[i].transform.parent = m_mapManager.transform;
                    poolData.Value.m_close[i].OnDestroyTile();
                }
                // The close list is emptied after the loop, so it is not changed while being
                // iterated.
                m_poolData[poolData.Key].m_close.Clear();
            }
        }
        public TransformData GetTransformDataByDirection(Transform parent, Direction direction, float radius, float length)
        {
            // Step of -360/n degrees for n Direction names. With 8 names, direction 2 sits at
            // -90°, and (0, radius, length) becomes (radius, 0, length). The z value, the
            // frontLength, is unchanged.
            float rotate = -360f / System.Enum.GetNames(typeof(Direction)).Length * 1f;
            Quaternion quaternion = Quaternion.Euler(new Vector3(0, 0, rotate * (int)direction));
            Vector3 vector3 = quaternion * new Vector3(0, radius, length);
            return new TransformData(parent, vector3, quaternion, true);
        }
        public Quaternion GetQuaternionByDirection(Direction direction)
        {
            float rotate = -360f / System.Enum.GetNames(typeof(Direction)).Length * 1f;
            // Together with a child placed at -360/n × d, this angle of 180 + 360/n × d leaves a
            // net 180°. That tile's (0, r) offset then ends at (0, -r), below the axis. With
            // MapController at y 3.75 and r 4.1, this is about y -0.35.
            Quaternion quaternion = Quaternion.Euler(new Vector3(0, 0, 180 - rotate * (int)direction));
            return quaternion;
        }
    }
}
