/*
 * Lays out an editable straight version of a saved map in the scene and writes edits back to a map
 * file. Load reads the file and builds one BOTTOM-facing X1 record per gap between onsets. It
 * instantiates a fresh tile for each under this object, then starts a DrawAudioLine at the same
 * speed, so waveform z matches tile z. Draw advances that waveform one window per call. Save
 * reverses the placement, turning each tile's local z after the first back into an interleaved
 * sample index. KoreographerManager holds static helpers for Koreography tracks and
 * sample-to-millisecond conversion.
 */
using SonicBloom.Koreo;
using System.Collections.Generic;
using UnityEngine;

namespace User.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public class MapEditor : MonoBehaviour
    {
        public string m_mapPath = string.Empty;
        public AudioClip m_mapAudio;
        public float m_speed = 9;
        public bool m_isShowPositionHandle;
        public List<MapController.TileData> m_tilesData = new List<MapController.TileData>();
        public List<Tile> m_tiles = new List<Tile>();
        public DrawAudioLine m_drawAudioLine;
        private AudioSource m_audioSource;
        private MapManager GetMapManager
        {
            get
            {
                return Singleton<MapManager>.GetSingleton();
            }
        }
        /// <summary>
        /// Caches the AudioSource found by GetComponent on first use.
        /// </summary>
        public AudioSource GetAudioSource
        {
            get
            {
                if (m_audioSource == null)
                {
                    m_audioSource = gameObject.GetComponent<AudioSource>();
                    if (m_audioSource == null)
                    {
                        gameObject.AddComponent<AudioSource>();
                    }
                }
                return m_audioSource;
            }
        }
        private int m_updateIndex;
        public void Draw()
        {
            // The counter is tested after incrementing and then reset to 0, so every call advances
            // the line by one window.
            m_updateIndex++;
            if (m_updateIndex >= 1)
            {
                if (m_drawAudioLine != null)
                {
                    m_drawAudioLine.OnUpdate();
                }
                m_updateIndex = 0;
            }

        }
        public void Load(string mapPath)
        {
            // Order is records, then tiles, then the waveform. m_mapAudio must be set, since
            // LoadAsync reads its samples. Neither list is cleared here; only Refresh clears them.
            LoadMap(mapPath);
            CreateMap();
            m_drawAudioLine = new DrawAudioLine();
            m_drawAudioLine.LoadAsync(m_mapAudio, () =>
            {
                Debug.Log("m_line over");
            }, new MapController.MoveSpeed(m_speed));
        }
        public void Save(string savePath)
        {
            // Nothing is written without tiles or a clip, since the clip supplies the length and
            // value count for the conversion.
            if (m_tiles.Count > 0 && m_mapAudio != null)
            {
                AudioStageData audioStageData = GetAudioStageDataByScene();
                string json = AudioStageData.WriteTxt(audioStageData);
                System.IO.File.WriteAllText(savePath, json);
            }
        }
        public void Refresh()
        {
            m_tilesData.Clear();
            // Children are destroyed from the last index down, because each DestroyImmediate
            // shrinks childCount at once.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }
            m_tiles.Clear();
        }
        private void LoadMap(string mapPath)
        {
            string json = System.IO.File.ReadAllText(mapPath);
            AudioStageData audioStageData = AudioStageData.ReadTxt(json);
            MapController.MoveSpeed moveSpeed = new MapController.MoveSpeed(m_speed);
            if (audioStageData.m_indexsCount > 0)
            {
                float frontLength = MapController.GetTileLength(moveSpeed.GetMinuteSpeed(), 0, MapController.GetMinute(audioStageData.m_indexs[0], audioStageData.m_maxIndex, audioStageData.m_audioLength));
                // The lead-in record uses the five-argument constructor, unlike MapController. It
                // starts at z 0 and its length is the distance to the first onset, so record 1
                // still starts at that onset.
                MapController.TileData tileData = new MapController.TileData(PrefabName.X1, Direction.BOTTOM, frontLength, 0, 0);
                m_tilesData.Add(tileData);
                for (int i = 1; i <= audioStageData.m_indexsCount; i++)
                {
                    float minutestart = MapController.GetMinute(audioStageData.m_indexs[i - 1], audioStageData.m_maxIndex, audioStageData.m_audioLength);
                    float minuteend = 0;
                    if (i >= audioStageData.m_indexsCount)
                    {
                        minuteend = audioStageData.m_audioLength;
                    }
                    else
                    {
                        minuteend = MapController.GetMinute(audioStageData.m_indexs[i], audioStageData.m_maxIndex, audioStageData.m_audioLength);
                    }
                    float occupied = MapController.GetTileLength(moveSpeed.GetMinuteSpeed(), minutestart, minuteend);
                    MapController.TileData lastdata = m_tilesData[i - 1];
                    MapController.TileData data = MathfTileData(lastdata, occupied, i);
                    m_tilesData.Add(data);
                }
            }
        }
        private void CreateMap()
        {
            MapManager mapManager = GetMapManager;
            for (int i = 0; i < m_tilesData.Count; i++)
            {
                TransformData transformData = mapManager.GetTransformDataByDirection(transform, m_tilesData[i].m_direction, 4.1f, m_tilesData[i].m_frontLength);
                Tile tile = CreateTileByPrefabName(m_tilesData[i].m_prefabName, m_tilesData[i].m_direction, transformData, m_tilesData[i].m_occupied, m_tilesData[i].m_index);
                // Object names follow list order.
                tile.gameObject.name = "tile" + i;
                m_tiles.Add(tile);
            }
        }
        private Tile CreateTileByPrefabName(PrefabName prefabName, Direction direction, TransformData transformData, float occupied, int index)
        {
            // Tiles here are instantiated from the prefab path in MapManager's table rather than
            // taken from the pool, so CreatePool is not required. The recorded pool position is
            // this object's position.
            GameObject ob = Resources.Load<GameObject>(GetMapManager.m_poolDatas[prefabName].m_path);
            GameObject initObject = GameObject.Instantiate(ob, new Vector3(10000, 10000, 0), Quaternion.identity) as GameObject;
            Tile initTile = initObject.gameObject.AddComponent(GetMapManager.m_poolDatas[prefabName].m_type) as Tile;

            initTile.m_poolPosition = transform.position;
            initTile.m_prefabName = prefabName;
            initTile.transform.parent = transform;
            initTile.m_occupied = occupied;
            // Each tile gets a new material with a random colour on child 0's renderer.
            Material material = new Material(Shader.Find("Legacy Shaders/Diffuse"));
            material.color = RandomColor();
            initTile.transform.GetChild(0).gameObject.GetComponent<Renderer>().material = material;
            initTile.OnCreateTile(direction, transformData, occupied,index);
            return initTile;
        }
        private MapController.TileData MathfTileData(MapController.TileData lastdata, float occupied, int index)
        {
            Direction direction = Direction.BOTTOM;
            float frontLength = lastdata.m_frontLength + lastdata.m_occupied;
            // Every later record is X1 facing BOTTOM and starts where the previous one ends.
            return new MapController.TileData(PrefabName.X1, direction, occupied, frontLength,index);
        }
        private AudioStageData GetAudioStageDataByScene()
        {
            AudioStageData audioStageData = new AudioStageData();
            audioStageData.m_audioLength = (int)(m_mapAudio.length * 1000);
            audioStageData.m_maxIndex = m_mapAudio.samples * m_mapAudio.channels;
            audioStageData.m_indexsCount = 0;
            MapController.MoveSpeed moveSpeed = new MapController.MoveSpeed(m_speed);
            // Full road length is speed/1000 × clip milliseconds, e.g. 0.009 × 60000 = 540 for a
            // 60 s clip at speed 9.
            float length = MapController.GetRoadLength(moveSpeed.GetMinuteSpeed(), audioStageData.m_audioLength);
            Debug.Log("m_tiles------>" + m_tiles.Count);
            // Starts at 1 because tile 0 is the lead-in, whose start at z 0 is not an onset; tile
            // i starts at onset i-1.
            for (int i = 1; i < m_tiles.Count; i++)
            {
                if (m_tiles[i] != null)
                {
                    // Local z equals frontLength for any direction, since the direction rotation
                    // is about z. Tiles moved behind the origin are dropped.
                    if (m_tiles[i].transform.localPosition.z >= 0)
                    {
                        // Fraction of the road times the value count: z 270 on a 540 road with
                        // 2,646,000 values gives index 1,323,000.
                        float percentage = m_tiles[i].transform.localPosition.z / length;
                        int index = (int)(percentage * audioStageData.m_maxIndex);
                        audioStageData.m_indexs.Add(index);
                        audioStageData.m_indexsCount++;
                    }
                }
            }
            return audioStageData;
        }
        private Color RandomColor()
        {
            float r = Random.Range(0f, 1f);
            float g = Random.Range(0f, 1f);
            float b = Random.Range(0f, 1f);
            Color color = new Color(r, g, b);
            return color;
        }
        public float GetPointByTime(float pross)
        {
            // Seconds to road distance: (s × 1000 / clip ms) × road length reduces to s × speed,
            // so 10 s at speed 9 gives 90.
            MapController.MoveSpeed moveSpeed = new MapController.MoveSpeed(m_speed);
            float length = MapController.GetRoadLength(moveSpeed.GetMinuteSpeed(), m_mapAudio.length * 1000);
            return (pross * 1000) / (m_mapAudio.length * 1000) * length;
        }
    }
}
public class KoreographerManager
{
    /// <summary>
    /// 通过魔术师得到所有节奏点
    /// </summary>
    /// <param name="koreographyTrack"></param>
    /// <returns></returns>
    public static List<KoreographyEvent> GetEventsByKoreographyTrack(KoreographyTrack koreographyTrack)
    {
        return koreographyTrack.GetAllEvents();
    }
    /// <summary>
    /// 获取时间
    /// </summary>
    /// <param name="sample"></param>
    /// <param name="audioClip"></param>
    /// <returns></returns>
    public static float GetTimeByAudioClip(int sample, AudioClip audioClip)
    {
        // Here sample counts frames per channel (audioClip.samples), unlike the interleaved
        // indices the other classes store. Frame 22050 of a 44100-frame, 1 s clip gives 500 ms.
        float time = (sample * 1.0f / audioClip.samples) * audioClip.length * 1000;
        return time;
    }
}
