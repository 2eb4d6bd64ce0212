/*
 * Works out how many instances of each brush, keyed by type and id, a tile map needs built in
 * advance, and then instantiates them. CreateBrushBufferData walks the grid tree from the first
 * grid by parent IDs and splits a path at every fork. It keeps, per key, the highest count any
 * finished path reports, then adds the highest per-key count found in the first rows of any grid
 * reached through a fork. BufferToMap takes the resulting type, id and size records from a table
 * and instantiates size copies of each prefab under a root. The search state lives in static lists
 * shared by all calls, so calls must not overlap.
 */
using UnityEngine;
using System.Collections.Generic;


public  class BrushBufferScript
{
    /// <summary>
    /// Paths whose last grid may still have children; GetPathByParentId extends, forks and removes
    /// entries here in place.
    /// </summary>
    static List<PathData> PathGroup = new List<PathData>();
    /// <summary>
    /// Paths that reached a grid with no children; CreateBrushBufferData merges their bufferData by
    /// maximum.
    /// </summary>
    static List<PathData> EndPathGroup = new List<PathData>();
    /// <summary>
    /// Each grid that is one of several children of the same parent; BranchBufferSize counts the
    /// substances in these grids.
    /// </summary>
    static List<User.TileMap.GridData> BranchGroup = new List<User.TileMap.GridData>();
    static List<User.TileMap.BrushBufferData> brushBufferDataList = new List<User.TileMap.BrushBufferData>();
    /// <summary>
    /// Needed count per "type_id" key; the key is split on '_' to rebuild type and id.
    /// </summary>
    static Dictionary<string, int> bufferData = new Dictionary<string, int>();
    /// <summary>
    /// BranchBufferSize counts only this many leading rows (the x index) of each branch grid.
    /// </summary>
    public static int BufferedRowNum = 70;
    public static List<User.TileMap.BrushBufferData> CreateBrushBufferData(User.TileMap.TileMapScripTable tileMapScripTable)
    {
        // Each table is counted afresh: the search lists and counts of an earlier call are dropped.
        PathGroup.Clear(); EndPathGroup.Clear(); BranchGroup.Clear(); bufferData.Clear();
        // The first grid in the table is taken as the root of the tree; an empty table fails here.
        User.TileMap.GridData rootGridData = tileMapScripTable.m_gridDatas[0];
        PathGroup.Add(new PathData(rootGridData));

        GetPathByParentId(tileMapScripTable);

        // Merge by maximum, not by sum: if one path reports "1_3"=4 and another "1_3"=6, the
        // result is 6.
        for(int i=0;i < EndPathGroup.Count;i++)
        {
            foreach(KeyValuePair<string, int> pair in EndPathGroup[i].bufferData)
            {
                if(bufferData.ContainsKey(pair.Key))
                {
                    if(bufferData[pair.Key] < pair.Value)
                    {
                        bufferData[pair.Key] = pair.Value;
                    }
                }
                else
                {
                    bufferData[pair.Key] = pair.Value;
                }
            }
        }
        // Must run after the merge above, because it adds its counts onto the merged values.
        BranchBufferSize();
        List<User.TileMap.BrushBufferData> brushBufferDataList = new List<User.TileMap.BrushBufferData>();
        foreach (KeyValuePair<string, int> pair in bufferData)
        {
            User.TileMap.BrushBufferData brushBufferData  = new User.TileMap.BrushBufferData();
            // For example, "2_17" gives type 2 and id 17.
            string[] keys = pair.Key.Split('_');
            brushBufferData.m_type = int.Parse(keys[0]);
            brushBufferData.m_id = int.Parse(keys[1]);
            brushBufferData.m_size = pair.Value;
            brushBufferDataList.Add(brushBufferData);
        }
       

        return brushBufferDataList;
    }
    /// <summary>
    /// Each pass visits every entry in PathGroup, including paths appended during the pass because
    /// Count is reread, and the method then recurses until no path is left. A path with no children
    /// is marked finished and moved to EndPathGroup, and i steps back so the entry that shifts into
    /// slot i is not skipped.
    /// </summary>
    static void GetPathByParentId(User.TileMap.TileMapScripTable tileMapScripTable )
    {
        for(int i =0;i < PathGroup.Count;i++)
        {
            if(PathGroup[i].isSearchFinished == false)
            {
                List<User.TileMap.GridData> childGrids = User.TileMap.TileMapScripTableExtended.GetGridDatasByParentID(tileMapScripTable.m_gridDatas, PathGroup[i].GetEndGridDataId());
                if(childGrids.Count == 0)
                {
                    PathGroup[i].EndSearchPath();
                    EndPathGroup.Add(PathGroup[i]);
                    PathGroup.RemoveAt(i);
                    i--;
                }
                // At a fork, the path's points are copied before the first child is appended, so
                // every later child starts a new path from the same prefix. For example, with path
                // [R, A] and A having children B and C, the path becomes [R, A, B] and a new path
                // [R, A, C] is added.
                List<User.TileMap.GridData> tempGridDatas=null;
                for(int j = 0;j < childGrids.Count;j++)
                {
                    // Only children of a fork are recorded as branch grids; a single child is not.
                    if(childGrids.Count > 1)
                    {
                        BranchGroup.Add(childGrids[j]);
                    }
                    if(j==0)
                    {
                        tempGridDatas = new List<User.TileMap.GridData>(PathGroup[i].pathPoints);
                        PathGroup[i].AddPathPoint(childGrids[j]);                      
                    }
                    else
                    {                       
                       PathGroup.Add( new PathData(tempGridDatas, childGrids[j]));             
                    }            
                }
            }
        }
        if (PathGroup.Count > 0)
        {
            GetPathByParentId(tileMapScripTable);
        }
       
    }
    /// <summary>
    /// For each branch grid, counts the substances of each type_id key in its first BufferedRowNum
    /// rows. It keeps the largest count per key over all branch grids and adds that to bufferData.
    /// For example, grids holding 3 and 5 of "1_4" give 5, and with 8 already counted from paths,
    /// bufferData becomes 13.
    /// </summary>
    static void BranchBufferSize()
    {
        Dictionary<string, int> dataDic = new Dictionary<string, int>();
        for(int i =0; i < BranchGroup.Count;i++)
        {
            Dictionary<string, int> tempDic = new Dictionary<string, int>();
            User.TileMap.GridData gridData = BranchGroup[i];
            // Rows past BufferedRowNum are ignored, so a 100-row grid is counted only in rows 0 to
            // 69.
            int tempHeight = gridData.m_height > BufferedRowNum ? BufferedRowNum : gridData.m_height;
            for(int x = 0; x < tempHeight;x++)
            {               
                for(int z=0;z < gridData.m_width;z++)
                {
                    // The Point is built as (column z, row x).
                    User.TileMap.Point key = new User.TileMap.Point(z, x);
                    if(gridData.m_gridCellDatasDictionary.ContainsKey(key))
                    {
                        User.TileMap.GridCellData cellData = gridData.m_gridCellDatasDictionary[key];
                        for(int d = 0; d < cellData.m_substanceDatas.Count;d++)
                        {
                            User.TileMap.SubstanceData substanceData = cellData.m_substanceDatas[d];
                            string bufkey = substanceData.m_type + "_" + substanceData.m_id;
                            if (tempDic.ContainsKey(bufkey))
                            {
                                tempDic[bufkey]++;
                            }
                            else
                            {
                                tempDic[bufkey] =1;
                            }                          
                        }
              
                    }
                
                }
            }
            foreach (KeyValuePair<string, int> pair in tempDic)
            {
                if (dataDic.ContainsKey(pair.Key))
                {
                    if (dataDic[pair.Key] < pair.Value)
                    {
                        dataDic[pair.Key] = pair.Value;
                    }
                }
                else
                {
                    dataDic[pair.Key] = pair.Value;
                }
            }
        }
        foreach (KeyValuePair<string, int> pair in dataDic)
        {
            if (bufferData.ContainsKey(pair.Key))
            {
                bufferData[pair.Key] += pair.Value;
            }
            else
            {
                bufferData[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>
    /// For each record, instantiates m_size copies of the prefab for its type and id under
    /// m_BufferedRoot. It returns them grouped by the same "type_id" keys that
    /// CreateBrushBufferData builds.
    /// </summary>
    public static Dictionary<string, List<GameObject>> BufferToMap(User.TileMap.BrushBufferScripTabel brushBufferScriptTable, GameObject m_BufferedRoot)
    {
        Dictionary<string, List<GameObject>> BufferedMapGoDic = new Dictionary<string, List<GameObject>>();
        List<User.TileMap.BrushBufferData> brushBufferDataList = brushBufferScriptTable.brushBufferDataList;
        for (int i = 0; i < brushBufferDataList.Count; i++)
        {
            User.TileMap.BrushBufferData brushBufferData = brushBufferDataList[i];
            for (int j = 0; j < brushBufferData.m_size;j++ )
            {
                GameObject brushPerfab = null;
                GameObject GO = null;
                string ResourcsPath = string.Empty;
                // Type 0 to 3 picks the tile, enemy, midground or trigger box brush table, which
                // is then indexed by m_id.
                switch (brushBufferData.m_type)
                {
                    case 0:
                        {
                            ResourcsPath = User.TileMap.BrushsManager.m_tileBrushs[brushBufferData.m_id].m_resourcesPath;
                        }
                        break;
                    case 1:
                        {
                            ResourcsPath = User.TileMap.BrushsManager.m_enemyBrushs[brushBufferData.m_id].m_resourcesPath;
                        }
                        break;
                    case 2:
                        {
                            ResourcsPath = User.TileMap.BrushsManager.m_midgroundBrushs[brushBufferData.m_id].m_resourcesPath;
                        }
                        break;
                    case 3:
                        {
                            ResourcsPath = User.TileMap.BrushsManager.m_triggerBoxBrushs[brushBufferData.m_id].m_resourcesPath;
                        }
                        break;
                    default:
                        break;
                }

                brushPerfab = Resources.Load<GameObject>(ResourcsPath);
                // A missing prefab skips only this copy, and the loop goes on with the remaining
                // copies and records.
                if (brushPerfab == null)
                {
                    Debug.LogWarning("Cannot Find Prefab :" + ResourcsPath);
                    continue;
                }
                else
                {
                    GO = GameObject.Instantiate(brushPerfab);
                    GO.transform.parent = m_BufferedRoot.transform;
                    GO.transform.localPosition = Vector3.zero;
                    // Expects the prefab to carry BaseElement; its child named "collider" is
                    // stored on that component before it is switched off.
                    BaseElement BE = GO.GetComponent<BaseElement>();
                    Transform TF = BE.transform.Find("collider");
                    if (TF)
                    {                       
                        BE.colider = TF.gameObject;
                        BE.colider.SetActive(false);  //非编辑状态下 碰撞机需要设置为空
                    }
                }
                if (GO != null)
                {
                    string key = brushBufferData.m_type.ToString() + "_" + brushBufferData.m_id;
                    if (BufferedMapGoDic.ContainsKey(key))
                    {
                        BufferedMapGoDic[key].Add(GO);
                    }
                    else
                    {
                        BufferedMapGoDic[key] = new List<GameObject>();
                        BufferedMapGoDic[key].Add(GO);
                    }

                }
            }
        }
        return BufferedMapGoDic;
    }
}
