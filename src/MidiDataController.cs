/*
 * Places marker objects at the ball's position in time with the music and gathers them into a
 * MidiMapScripTable. Setting the ball moving reads a chart of timings from a text file. While the
 * game runs, the music time is compared with the next timing, and a marker is placed once that
 * timing is reached. After the last timing, or on an ExportMidiTable event, the markers become the
 * table. Koreographer events on classicaltrack place markers too, and all state is static and
 * shared across instances.
 */
using UnityEngine;
using User.TileMap;
using User.Audio;
using System.Collections.Generic;
using System.IO;
using SonicBloom.Koreo;

[RequireComponent(typeof(AudioSource))]
public class MidiDataController : MonoBehaviour
{

    private static AudioStageData _audioStageData=null;
    private static int m_time = 0;
    private static int m_index = 0;
    private static string m_midiPath = "/Resources/Pack/Midi/";
    private static string m_midiName = "midiaudioStageData";
    private static List<MidiData> m_AllMidiDatas = new List<MidiData>();
    /// <summary>
    /// The table built last (after the chart's last timing, or on ExportMidiTable).
    /// </summary>
    public static MidiMapScripTable m_midiMapScripTable;

    private static bool m_isFinish = false;
    //加载谱面数据
    public static void LoadMap()
    {
        if (GameLauncher._gameLancher.midiTxtName != string.Empty)
        {
            // The file is read straight from the project folder under Application.dataPath, not
            // through Resources.Load, and File.ReadAllText throws if it is missing; an empty name
            // leaves the previous chart and index in place.
            string fileRoadDire = Application.dataPath + m_midiPath + GameLauncher._gameLancher.midiTxtName + ".txt";
            Debug.Log(fileRoadDire);

            string fileContent = File.ReadAllText(fileRoadDire);

            _audioStageData = AudioStageData.ReadTxt(fileContent);

            m_isFinish = false;
            m_index = 0;
        }


    }

    public static void Update()
    {
        if (_audioStageData.m_indexs.Count > m_index&&m_isFinish==false)
        {
            // Seconds are scaled by 100000 to match the chart's units, so 1.5 s becomes 150000; at
            // most one timing is consumed per call.
            m_time = (int)(MusicController.BgAudioSource.time*1f*1000*100);
            if (m_time>= _audioStageData.m_indexs[m_index])
            {
                CreateMidiData();
                m_index++;

                // Reaching the end builds the table once per loaded chart.
                if (_audioStageData.m_indexs.Count==m_index)
                {
                    CreateMidiScripTable();
                    m_isFinish = true;
                }
            }
        }
      
    }
    private static void CreateMidiData()
    {
        BrushData _brushData = BrushsManager.GetBrushDataByTypeAddBrushID(TileObjectType.Midi, 1);
        
        // The prefab path comes from the Midi brush list indexed by the returned brush's id, and
        // each marker is both spawned in the scene and recorded with its position and brush.
        GameObject _midiBrushPrefab = Resources.Load<GameObject>(BrushsManager.m_midiBrushs[_brushData.m_id].m_resourcesPath);
        GameObject _musicItem = GameObject.Instantiate(_midiBrushPrefab);
        _musicItem.transform.position = Ball.theBall.transform.position;

        MidiData _midiData = new MidiData();
        _midiData.m_position = Ball.theBall.transform.position;
        _midiData.m_brushData = _brushData;

        m_AllMidiDatas.Add(_midiData);

    }

    private static void CreateMidiScripTable()
    {
        
                MidiMapScripTable _mapScripTable = ScriptableObject.CreateInstance<MidiMapScripTable>();
                _mapScripTable.m_gridDatas = m_AllMidiDatas;
                m_midiMapScripTable = _mapScripTable;
                Debug.Log("MidiMapScripTable: " + m_AllMidiDatas.Count + " markers");

    }

    void Start()
    {      
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.ExportMidiTable, ExportMidiTableHandler);
        Koreographer.Instance.RegisterForEvents("classicaltrack", FireEventDebugLog);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.SwtichBallState, BeginGame);
    }

    void FireEventDebugLog(KoreographyEvent koreoEvent)
    {
        CreateMidiData();
    }
    void KoreographyEventCallback(KoreographyEvent koreoEvent)
    {
        Debug.Log("====koreoevent====");
    }

    void ExportMidiTableHandler(object obj)
    {
        CreateMidiScripTable();
    }

    void BeginGame(object obj)
    {
        // The AudioSource on this object starts on every ball state switch, not only when the ball
        // moves.
        GetComponent<AudioSource>().Play();
        // A run starts when the ball is set moving: the chart is read again and recording starts over.
        if (obj is BallState && (BallState)obj == BallState.Move)
        {
            LoadMap();
        }
    }

    // The chart's timings are checked once a frame while the level is played.
    void LateUpdate()
    {
        if (_audioStageData != null && GameController.m_gameControl != null && GameController.m_gameControl.CurState == GameState.GAME)
        {
            Update();
        }
    }
}
