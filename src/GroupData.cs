/*
 * Holds one grid's data together with a creation row and a world row, all set once by the
 * constructor.
 */
using UnityEngine;
using User.TileMap;

public class GroupData
{
    //组数据
    public GridData m_gridData;
    //创建第几行
    public int m_createRowNum;
    //世界第几行
    public int m_worldRowNum;

    public GroupData(GridData _gridData, int _createRowNum, int _worldRowNum)
    {
        m_gridData = _gridData;
        m_createRowNum = _createRowNum;
        m_worldRowNum = _worldRowNum;
    }
}
