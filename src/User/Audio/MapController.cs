/*
 * Builds and runs a scrolling tile track. LoadMap reads onset sample indices from a map text asset
 * and turns each gap between onsets into a tile record; its start and length are milliseconds
 * times speed/1000. CreateBeginningTiles takes the first 20 records from the MapManager pool as
 * children of this object, and each SetCurrentTile call spawns one more. OnUpdate, active only
 * while m_isListen is set, slides the object toward negative z at the same rate used for layout.
 * While rotating, it also turns the object about z toward the next tile's direction. LoadMap must
 * precede OnUpdate, which uses its MoveSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
namespace User.Audio
{
    /// <summary>
    /// 地图控制器
    /// </summary>
    public class MapController : MonoBehaviour
    {
        /// <summary>
        /// 地图类
        /// </summary>
        public class TileData
        {
            public PrefabName m_prefabName;
            public Direction m_direction;
            /// <summary>
            /// m_frontLength is the z distance from the track origin to the tile's start,
            /// m_occupied its length along z, and m_index the number shown on the tile.
            /// </summary>
            public float m_frontLength;
            public float m_occupied;
            public int m_index;
            /// <summary>
            /// This form leaves m_occupied at 0; LoadMap uses it for the lead-in record.
            /// </summary>
            public TileData(PrefabName prefabName, Direction direction, float frontLength,int index)
            {
                m_prefabName = prefabName;
                m_direction = direction;
                m_frontLength = frontLength;
                m_index = index;
            }
            /// <summary>
            /// Here occupied comes before frontLength, the reverse of their order in the fields
            /// above.
            /// </summary>
            public TileData(PrefabName prefabName, Direction direction, float occupied, float frontLength, int index)
            {
                m_prefabName = prefabName;
                m_direction = direction;
                m_frontLength = frontLength;
                m_occupied = occupied;
                m_index = index;
            }
        }
        public Tile m_currentTile;
        public Tile m_nextTile;
        /// <summary>
        /// Index of the last record placed as a tile; SetCurrentTile increments it before spawning.
        /// </summary>
        public int m_createIndex;
        public Direction m_direction;
        public List<TileData> m_tilesData = new List<TileData>();
        public List<Tile> m_tiles = new List<Tile>();
        public float m_speed = 9;//速度
        /// <summary>
        /// OnUpdate moves the track only while this is true. In this class only Refresh writes it,
        /// setting it false.
        /// </summary>
        public bool m_isListen;
        private bool m_rotation;
        private MoveSpeed m_moveSpeed;
        private System.Random m_random = new System.Random();
        private MapManager GetMapManager
        {
            get
            {
                return Singleton<MapManager>.GetSingleton();
            }
        }

        public static MapController Builder()
        {
            GameObject mapController = new GameObject("MapController");
            return mapController.AddComponent<MapController>();
        }

        private void OnEnable()
        {
            // Track start pose, restored by Refresh.
            transform.position = new Vector3(0, 3.75f, 0);
            transform.rotation = Quaternion.identity;
        }

        public void LoadMap(string mapName)
        {
            m_tilesData.Clear();
            TextAsset textAsset = Resources.Load<TextAsset>("Maps/" + mapName);
            AudioStageData audioStageData = AudioStageData.ReadTxt(textAsset.text);
            // OnUpdate reads this MoveSpeed, so LoadMap must run before the track moves.
            m_moveSpeed = new MoveSpeed(m_speed);
            if (audioStageData.m_indexsCount>0)
            {
                // Lead-in record. With the first onset at 2000 ms and speed 9, frontLength is
                // 0.009 × 2000 = 18. Its m_occupied stays 0, so record 1 also starts at 18.
                float frontLength = GetTileLength(m_moveSpeed.GetMinuteSpeed(), 0, GetMinute(audioStageData.m_indexs[0], audioStageData.m_maxIndex, audioStageData.m_audioLength));
                TileData tileData = new TileData(PrefabName.X3, Direction.BOTTOM, frontLength, 0);
                m_tilesData.Add(tileData);
                // Runs m_indexsCount times, giving count + 1 records; record i spans onset i-1 to
                // onset i. For onsets at 2000 and 3000 ms, record 1 starts at 18 with length 9.
                for (int i = 1; i <= audioStageData.m_indexsCount; i++)
                {
                    float minutestart = GetMinute(audioStageData.m_indexs[i - 1], audioStageData.m_maxIndex, audioStageData.m_audioLength);
                    float minuteend = 0;
                    // The last tile runs from the last onset to the clip length in milliseconds.
                    if (i >= audioStageData.m_indexsCount)
                    {
                        minuteend = audioStageData.m_audioLength;
                    }
                    else
                    {
                        minuteend = GetMinute(audioStageData.m_indexs[i], audioStageData.m_maxIndex, audioStageData.m_audioLength);
                    }
                    float occupied = GetTileLength(m_moveSpeed.GetMinuteSpeed(), minutestart, minuteend);
                    TileData lastdata = m_tilesData[i - 1];
                    TileData data = RandomTileData(lastdata, occupied, i);
                    m_tilesData.Add(data);
                }
            }

            Debug.Log("_audioStageData.indexs :" + audioStageData.m_indexsCount + " ,m_tilesData .count :" + m_tilesData.Count);
        }
        public void CreateBeginningTiles()
        {
            // Up to 20 tile records are placed; the rest are spawned one by one from SetCurrentTile.
            for (int i = 0; i < 20 && i < m_tilesData.Count; i++)
            {
                // Placed at radius 4.1 around this object's z axis with z = frontLength. As
                // children, the tiles move with the object.
                TransformData transformData = GetMapManager.GetTransformDataByDirection(transform, m_tilesData[i].m_direction, 4.1f, m_tilesData[i].m_frontLength);
                // The pool returns null when that prefab has no free tile, and the null is added
                // as it stands.
                m_tiles.Add(GetMapManager.CreateTileByPrefabName(m_tilesData[i].m_prefabName, m_tilesData[i].m_direction, transformData, m_tilesData[i].m_occupied, m_tilesData[i].m_index));
                m_createIndex = i;
            }
            // Assumes m_tiles holds at least one entry.
            m_currentTile = m_tiles[0];
        }
        public void Refresh()
        {
            // Every handed-out tile goes back to the pool before the lists are cleared.
            Singleton<MapManager>.GetSingleton().DestroyAllTile();
            m_tiles.Clear();
            m_tilesData.Clear();
            m_currentTile = null;
            m_nextTile = null;
            m_createIndex = 0;
            m_isListen = false;
            m_rotation = false;
            // Resets the pose through OnEnable; m_moveSpeed is kept.
            OnEnable();
        }

        public void OnUpdate()
        {
            if (m_isListen == false)
                return;
            // World-space step of m_speed × deltaTime, i.e. 9 units a second at speed 9, matching
            // the 0.009 units per millisecond used for layout. After t seconds the object has
            // moved 9t, which is the frontLength of a tile whose start time is t. If motion began
            // at z 0, that tile's start then sits at world z 0.
            transform.position += new Vector3(0, 0, -m_moveSpeed.GetMoveSpeed());
            if (m_currentTile != null && m_nextTile != null && m_rotation)
            {
                Quaternion quaternion = GetMapManager.GetQuaternionByDirection(m_direction);
                // Turns at up to 190 degrees a second toward the angle from
                // GetQuaternionByDirection, which brings a tile of m_direction to the underside of
                // the track.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, quaternion, Time.smoothDeltaTime * 190f);
            }
        }
        public void SetCurrentTile(Tile tile)
        {
            // m_currentTile ends as the tile after the given one, and m_nextTile equals it; after
            // the last tile both become null. A tile not in m_tiles gives IndexOf -1, so
            // m_tiles[0] is chosen.
            m_currentTile = tile;
            if (m_currentTile != null)
            {
                int index = m_tiles.IndexOf(m_currentTile);


                int nextIndex = index + 1;
                m_nextTile = null;
                if (nextIndex < m_tiles.Count)
                {
                    m_nextTile = m_tiles[nextIndex];
                }

                m_currentTile = m_nextTile;
                // Each call spawns the next unplaced record. Once m_createIndex reaches the record
                // count, nothing more is spawned.
                m_createIndex++;
                if (m_createIndex < m_tilesData.Count)
                {
                    MapManager mapManager = Singleton<MapManager>.GetSingleton();
                    TransformData transformData = mapManager.GetTransformDataByDirection(transform, m_tilesData[m_createIndex].m_direction, 4.1f, m_tilesData[m_createIndex].m_frontLength);
                    m_tiles.Add(mapManager.CreateTileByPrefabName(m_tilesData[m_createIndex].m_prefabName, m_tilesData[m_createIndex].m_direction, transformData, m_tilesData[m_createIndex].m_occupied, m_tilesData[m_createIndex].m_index));
                }
            }
        }
        public void StartRotate()
        {
            if (m_nextTile != null)
            {
                // The target comes from m_nextTile; OnUpdate turns toward it until StopRotate
                // clears the flag.
                m_direction = m_nextTile.m_direction;
                m_rotation = true;
            }
        }
        public void StopRotate()
        {
            m_rotation = false;
        }
        private TileData RandomTileData(TileData lastdata, float occupied, int index)
        {
            PrefabName[] prefabNames = { PrefabName.X1,
                                        PrefabName.X2 };
            int random = m_random.Next(0, prefabNames.Length);
            // The drawn 0 or 1 is cast straight to PrefabName, so the result is whichever members
            // have those numeric values; the array only sets the range.
            PrefabName prefabName = (PrefabName)random;

            List<string> directions = System.Enum.GetNames(typeof(Direction)).ToList<string>();
            List<int> listint = new List<int>();
            // Neighbouring directions in enum order, wrapping: with n names, 0 may go to n-1 or 1,
            // and n-1 to n-2 or 0. The members are taken to be numbered 0 to n-1.
            int leng = (int)lastdata.m_direction;
            if (leng == directions.Count - 1)
            {
                listint.Add(leng - 1);
                listint.Add(0);
            }
            else if (leng == 0)
            {
                listint.Add(directions.Count - 1);
                listint.Add(leng + 1);
            }
            else
            {
                listint.Add(leng - 1);
                listint.Add(leng + 1);
            }
            int direction = m_random.Next(0, listint.Count);
            Direction direction1 = (Direction)listint[direction];
            // Each record starts where the previous one ends.
            float frontLength = lastdata.m_frontLength + lastdata.m_occupied;
            return new TileData(prefabName, direction1, occupied, frontLength, index);

        }
        /// <summary>
        /// 计算自定义的长度 
        /// </summary>
        /// <param name="minuteSpeed"></param>
        /// <param name="minute"></param>
        /// <returns></returns>
        public static float GetRoadLength(float minuteSpeed, float minute)
        {
            return minuteSpeed * minute;
        }
        public static float GetTileLength(float minuteSpeed, float minuteStart, float minuteEnd)
        {
            return minuteSpeed * (minuteEnd - minuteStart);
        }
        /// <summary>
        /// 获取音频时间
        /// </summary>
        /// <param name="index"></param>
        /// <param name="maxIndex"></param>
        /// <param name="maxMinute"></param>
        /// <returns>分</returns>
        public static float GetMinute(int index, int maxIndex, float maxMinute)
        {
            // Linear map from index to time: index 22050 of 44100 on a 1000 ms clip gives 500.
            // Callers pass milliseconds, so the result is milliseconds.
            return (index * 1.0f / maxIndex) * maxMinute;
        }
        /// <summary>
        /// 获取1分钟的运动速度
        /// </summary>
        public class MinuteSpeed
        {
            //得到1分钟速度 (1毫秒的速度) * 1000
            private float m_minuteSpeed;
            public MinuteSpeed(float speed)
            {
                // Captures speed × deltaTime at construction time.
                this.m_minuteSpeed = speed * Time.deltaTime;
            }
            public float GetMinutesSpeed()
            {
                return m_minuteSpeed;
            }
            public float GetMoveSpeed()
            {
                return GetSpeedFromMinutesSpeed(m_minuteSpeed);
            }
            private float GetSpeedFromMinutesSpeed(float minutesSpeed)
            {
                // 1000 / (1/deltaTime) is 1000 × deltaTime. Speed 9 built and read at 0.02 s
                // frames gives 0.18 × 20 = 3.6. A zero deltaTime here gives 1000 / infinity, so 0.
                return 1000 / (1 / Time.deltaTime) * minutesSpeed;
            }
        }
        /// <summary>
        /// 获取每帧移动速度
        /// </summary>
        public class MoveSpeed
        {
            private float m_speed;
            public MoveSpeed(float speed)
            {
                this.m_speed = speed;
            }
            public float GetMinuteSpeed()
            {
                // m_speed / 1000: at speed 9 it is 0.009 units per millisecond, whatever the frame
                // time (also when it is zero).
                return GetMinuteSpeedFromSpeed(m_speed);
            }
            public float GetMoveSpeed()
            {
                // Per-frame distance, e.g. 9 × 0.016 = 0.144.
                return m_speed * Time.deltaTime;
            }
            private float GetMinuteSpeedFromSpeed(float speed)
            {
                return speed / 1000;
            }
        }
    }
}
