using System.Collections.Generic;
using UnityEngine;
using User.TileMap;

/// <summary>
/// Builds a level's map from its tile map file and runs it.
///
/// The file is the text asset Resources/Maps/TileMap/&lt;TileMapName&gt;.json:
/// { "m_gridDatas": [ { "m_id": 0, "m_parentId": -1, "m_width": 3, "m_height": 40,
///     "m_position": [x,y,z], "m_rotation": [x,y,z],
///     "m_gridCellDatas": [ { "m_point": [column, row], "m_substanceDatas": [
///         { "m_type": 0, "m_id": 1, "m_offset": [x,y,z], "m_rotation": [x,y,z], "m_info": { ... } } ] } ] } ] }
/// Each grid is a group object at m_position / m_rotation (world); a substance is the brush m_id of
/// BrushsManager's table for m_type (0 tile, 1 enemy, 2 midground, 3 trigger box, 4 midi), placed at
/// local (column, 0, row) * CellSize + m_offset. m_info is the element's saved data, given to its Read
/// as JSON text; without it Read is not called. Optional fields default to zero / empty.
/// </summary>
public static class RevertMap
{
    public const string TileMapPath = "Maps/TileMap/";
    public const float CellSize = 1f;

    public static List<BaseElement> AllElementList = new List<BaseElement>();

    private static TileMapScripTable m_tileMapScripTable;
    private static GameObject m_mapRoot;

    /// <summary>
    /// Loads the named tile map and builds it, replacing any map already built.
    /// </summary>
    public static void OutputTileMapScripTable(string tileMapName)
    {
        DeleteMap();
        m_tileMapScripTable = null;
        TextAsset textAsset = ResourcesManager.Load<TextAsset>(TileMapPath + tileMapName);
        if (textAsset == null)
        {
            Debug.LogError("Cannot Find TileMap :" + TileMapPath + tileMapName);
            return;
        }
        m_tileMapScripTable = TileMapScripTable.ReadTxt(textAsset.text);
        CreateMap(m_tileMapScripTable);
    }

    /// <summary>
    /// Builds the last loaded map again from its data, fresh as at the level start.
    /// </summary>
    public static void ResetMap()
    {
        DeleteMap();
        if (m_tileMapScripTable != null)
        {
            CreateMap(m_tileMapScripTable);
        }
    }

    /// <summary>
    /// One playing frame of every active element.
    /// </summary>
    public static void UpdateMap()
    {
        for (int i = 0; i < AllElementList.Count; i++)
        {
            BaseElement element = AllElementList[i];
            if (element && element.gameObject.activeInHierarchy)
            {
                element.UpdateElement();
            }
        }
    }

    /// <summary>
    /// Resets (drops listeners) and destroys every element and the map's root.
    /// </summary>
    public static void DeleteMap()
    {
        for (int i = 0; i < AllElementList.Count; i++)
        {
            BaseElement element = AllElementList[i];
            if (element)
            {
                element.Reset();
                Object.Destroy(element.gameObject);
            }
        }
        AllElementList.Clear();
        if (m_mapRoot)
        {
            Object.Destroy(m_mapRoot);
        }
        m_mapRoot = null;
    }

    static void CreateMap(TileMapScripTable tileMapScripTable)
    {
        m_mapRoot = new GameObject("TileMap");
        for (int i = 0; i < tileMapScripTable.m_gridDatas.Count; i++)
        {
            GridData gridData = tileMapScripTable.m_gridDatas[i];
            GameObject group = new GameObject("Group_" + gridData.m_id);
            group.transform.parent = m_mapRoot.transform;
            group.transform.position = gridData.m_position;
            group.transform.rotation = Quaternion.Euler(gridData.m_rotation);
            for (int c = 0; c < gridData.m_gridCellDatas.Count; c++)
            {
                GridCellData cellData = gridData.m_gridCellDatas[c];
                for (int s = 0; s < cellData.m_substanceDatas.Count; s++)
                {
                    CreateElement(cellData.m_substanceDatas[s], cellData.m_point, group.transform);
                }
            }
        }
    }

    static BaseElement CreateElement(SubstanceData substanceData, Point point, Transform group)
    {
        TileObjectType type = (TileObjectType)substanceData.m_type;
        // GetBrushDatasByType has no case for trigger boxes.
        Dictionary<int, BrushData> brushs = type == TileObjectType.Trigger ? BrushsManager.m_triggerBoxBrushs : BrushsManager.GetBrushDatasByType(type);
        BrushData brushData;
        if (!brushs.TryGetValue(substanceData.m_id, out brushData))
        {
            Debug.LogWarning("Cannot Find Brush :" + type + " " + substanceData.m_id);
            return null;
        }
        GameObject brushPrefab = ResourcesManager.Load<GameObject>(brushData.m_resourcesPath);
        if (brushPrefab == null)
        {
            Debug.LogWarning("Cannot Find Prefab :" + brushData.m_resourcesPath);
            return null;
        }
        GameObject go = Object.Instantiate(brushPrefab);
        go.transform.parent = group;
        go.transform.localPosition = new Vector3(point.x * CellSize, 0f, point.y * CellSize) + substanceData.m_offset;
        go.transform.localRotation = Quaternion.Euler(substanceData.m_rotation);
        BaseElement element = go.GetComponent(brushData.m_typeClass) as BaseElement;
        // A brush prefab that carries its own element, on its root or on a child, keeps it (brush
        // 64 is listed as Tile_MoveAllDir, its prefab holds Tile_JumpToPoint; the long-press path's
        // element is its child "RootPath"); the listed type is added otherwise.
        if (element == null)
        {
            element = go.GetComponentInChildren<BaseElement>();
        }
        if (element == null)
        {
            element = go.AddComponent(brushData.m_typeClass) as BaseElement;
        }
        Transform colliderTrans = go.transform.Find("collider");
        if (colliderTrans)
        {
            element.colider = colliderTrans.gameObject;
            element.colider.SetActive(false);  //非编辑状态下 碰撞机需要设置为空
        }
        if (!string.IsNullOrEmpty(substanceData.m_info))
        {
            element.Read(substanceData.m_info);
        }
        element.Initialize();
        AllElementList.Add(element);
        return element;
    }
}
