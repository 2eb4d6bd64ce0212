/*
 * Launches the ball along a three-point jump from this tile, through an intermediate point, to a
 * placed end point. Read restores the "model", "endPos" and "interPos" children from JSON and sets
 * the display distances. Write copies their current world positions back into data. UpdateElement
 * only handles near/far display and model visibility. BallJump hands the ball's JumpToPoint a
 * start point fixed at Initialize and end and intermediate points rebuilt from data.
 */
using UnityEngine;

public class Tile_JumpToPoint : BaseTile
{
    //A方块向B方块的跳跃方式
    public UnityEngine.Transform m_endTrans;
    public UnityEngine.Transform m_intermediateTrans;

    [System.Serializable]
    public struct Tile_JumpToPointData
    {
        public float m_jumpY;                                  //跳跃方式
        public bool m_isCircleOperation;                       //是否转向操作                  
        public float m_circleRadius;                           //转向半径                
        public TurnDirection m_endDirection;                   //到达方块之后的转向方向   
        public float m_fDistanceValue;
        public float m_fHideDistanceValue;
        [HideInInspector]
        public Vector3 endPos;
        [HideInInspector]
        public Vector3 intermediatePos;
        [HideInInspector]
        public Vector3 modelPos;
    }

    public Tile_JumpToPointData data;

    private Vector3 m_beginPos;                            //方块力场角色的初始方向
    private float m_fXZDistance;                           //两者之间的水平距离
    bool isSelect;
    public float _turnDistance;

    public Tile_JumpToPoint()
    {

    }

    public override void Initialize()
    {
        base.Initialize();
        m_model = transform.Find("model");
        // Set only here: the start is 0.5 above the model's world position at Initialize, so a
        // later Read that moves the model leaves it unchanged.
        m_beginPos = transform.Find("model").position + new Vector3(0, 0.5f, 0);
        initModeStatus();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Tile_JumpToPointData>(info);
        if (m_endTrans == null)
        {
            m_endTrans = transform.Find("endPos");
        }
        if (m_intermediateTrans == null)
        {
            m_intermediateTrans = transform.Find("interPos");
        }
        if (m_model == null)
        {
            m_model = transform.Find("model");
        }
        m_model.position = data.modelPos;
        m_endTrans.position = data.endPos;
        m_intermediateTrans.position = data.intermediatePos;
        // Saved values of zero or below fall back to defaults, hide distance 6 and lighten
        // distance 3; for example, a saved 0 gives 6.
        if (data.m_fHideDistanceValue > 0)
        {
            m_fHideDistance = data.m_fHideDistanceValue;
        }
        else
        {
            m_fHideDistance = 6;
        }
        if (data.m_fDistanceValue > 0)
        {
            m_fLightenDiatance = data.m_fDistanceValue;
        }
        else
        {
            m_fLightenDiatance = 3;
        }
       
    }

    public override string Write()
    {
        if (m_endTrans == null)
        {
            m_endTrans = transform.Find("endPos");
        }
        if (m_intermediateTrans == null)
        {
            m_intermediateTrans = transform.Find("interPos");
        }
        data.endPos = m_endTrans.position;
        data.intermediatePos = m_intermediateTrans.position;
        if (m_model == null)
        {
            m_model = transform.Find("model");
        }
        data.modelPos = m_model.position;
        return JsonUtility.ToJson(data);
    }

    public override void UpdateElement()
    {
        nearOrFarHandle();
        hideOrShowMode();
    }

    public void BallJump(Ball ball)
    {
        if (ball)
        {
            // Both points are rebuilt each time from data plus 0.4, not from the transforms'
            // current positions, so repeated jumps do not keep raising them.
            m_endTrans.position = new Vector3(data.endPos.x, data.endPos.y + 0.4f, data.endPos.z);
            m_intermediateTrans.position = new Vector3(data.intermediatePos.x, data.intermediatePos.y + 0.4f, data.intermediatePos.z);
            bool offsetY;
            Vector3 endPosition = m_endTrans.position; //跳跃骰子的结束方块坐标
            // offsetY is true when the end is level with or above the start; for example, a model
            // at y 2 gives a start of 2.5, and an end saved at y 2 becomes 2.4, so offsetY is
            // false.
            if (m_beginPos.y > endPosition.y)
            {
                offsetY = false;
            }
            else
            {
                offsetY = true;
            }
            Vector3 intermediatePosition = m_intermediateTrans.position;
            Vector3 roleMoveDir = (endPosition - m_beginPos).normalized;
            ball.JumpToPoint(m_beginPos, intermediatePosition, endPosition, offsetY, data.m_jumpY, roleMoveDir, data.m_endDirection);
        }
    }
}
