/*
 * Turn tile that can bounce the ball into a new jump when it reaches the tile. Read restores the
 * model position and display distances from JSON, and Write stores the model position back.
 * m_turnDirection is not part of data, so Read and Write do not carry it. UpdateElement runs the
 * base update before the near/far display and model visibility handling.
 */
using User;
using UnityEngine;

public class Tile_TurnDirection : BaseTile
{
    [System.Serializable]
    public struct Tile_DirJumpData
    {
        public bool m_isJump;                                  //转向时是否有跳跃
        public float m_jumpDistance;                           //跳跃距离
        public float m_jumpY;                                  //跳跃方式
        public bool m_isCircleOperation;                       //是否转向操作                 
        public float m_circleRadius;                           //转向半径
        public float m_fDistanceValue;
        public float m_fHideDistanceValue;
        [HideInInspector]
        public Vector3 modelPos;
    }

    public Tile_DirJumpData data;
    public TurnDirection m_turnDirection;
    public bool isSelect;
    private float offsetX;
    private float offsetZ;
    private float offsetY;
    public float _turnDistance;
    private Vector3 orgin;
    public float ballOffsetX = 0.7f;
    public float ballOffsetZ = 1f;

    public Tile_TurnDirection()
    {

    }

    public override void Initialize()
    {
        base.Initialize();
        m_model = transform.Find("model");
        // The model is forced visible here, whereas NormalTile hides its model.
        if(m_model)
            m_model.gameObject.SetActive(true);
        isSelect = false;
        initModeStatus();
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Tile_DirJumpData>(info);
        if (m_model == null)
        {
            m_model = transform.Find("model");
        }
        m_model.position = data.modelPos;
        // Zero or negative saved values fall back to hide distance 6 and lighten distance 3.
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
        if (m_model == null)
        {
            m_model = transform.Find("model");
        }
        data.modelPos = m_model.position;
        return JsonUtility.ToJson(data);
    }

    public override void UpdateElement()
    {
        base.UpdateElement();
        nearOrFarHandle();
        hideOrShowMode();
    }

    public void BallJump(Ball ball)
    {
        if (ball)
        {
            if (data.m_isJump)
            {
                // A falling ball first has its current jump ended at m_resetY, then starts a new
                // jump from the tile's position, m_jumpDistance along its forward and with height
                // m_jumpY.
                if (ball.IfJumpingDown)               //小球处于跳跃下落的状态
                {
                    ball.CallEndJump(m_resetY);
                    ball.CallBeginJump(transform.position, transform.position + data.m_jumpDistance * ball.transform.forward, ball.transform.forward, data.m_jumpY, Ball.JumpType.Normal);   //小球紧接着跳跃起来
                }
                // A ball that is not jumping jumps the same way; a jumping ball that is not
                // falling is left alone.
                if (!ball.IfJumping)             
                {
                    ball.CallBeginJump(transform.position, transform.position + data.m_jumpDistance * ball.transform.forward, ball.transform.forward, data.m_jumpY, Ball.JumpType.Normal);   //小球紧接着跳跃起来
                }
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        isSelect = false;
    }
}
