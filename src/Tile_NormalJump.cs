/*
 * Jump tile that sends the ball forward a fixed distance in an arc, and can bob the tile itself up
 * and down by percent. Read restores the model position and display distances from JSON, and Write
 * stores the model position back. UpdateElement only handles near/far display and model
 * visibility. BallJump builds start, peak and end points from the ball's current transform and
 * passes them to the ball's JumpToPoint.
 */
using UnityEngine;

public class Tile_NormalJump : BaseTile
{
    [System.Serializable]
    public struct Tile_NormalJumpData
    {
        public float m_jumpDistance;                 //基础跳跃距离
        public float m_jumpY;                        //跳跃方式
        public bool m_isCircleOperation;             //是否转向操作
        public float m_circleRadius;                 //圆心的半径
        public bool m_isCameraFollowJump;            //跳跃时相机是否跟随   
        public float m_fDistanceValue;               //常态显示距离
        public float m_fHideDistanceValue;           //永久隐藏距离
        [HideInInspector]
        public Vector3 modelPos;
    }

    private float MoveSpeed;
    private Vector3 beginPos;
    private Vector3 endPos;
    private float collidePos;
    public bool isSelect;
    private float offsetX;
    private float offsetZ;
    private float offsetY;
    private float m_fXZDistance;
    public Tile_NormalJumpData data;
    public float _turnDistance;
    public float ballOffsetX = 1f;
    public float ballOffsetZ = 1f;
    public Tile_NormalJump()
    {

    }

    public override void Initialize()
    {
        base.Initialize();
        // Both rest points equal the start position, so PlayByPercent bobs around that position
        // and settles back on it.
        beginPos = endPos = StartLocalPos;
        m_model = transform.Find("model");
        initModeStatus();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Tile_NormalJumpData>(info);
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
        nearOrFarHandle();
        hideOrShowMode();
    }

    public override float GetPercent(float distance)
    {
        // Clamped to [0, 2], the full range of the bob in PlayByPercent.
        return Mathf.Min(2, Mathf.Max(0, distance));
    }

    public override void PlayByPercent(float percent)
    {
        if (percent > 0f && percent <= 1f)
        {
            // Height is MoveSpeed·(1 - (percent-1)²): 0 at percent 0 and 2, MoveSpeed at 1, and
            // 0.75·MoveSpeed at 0.5 or 1.5; both branches use this same parabola.
            float temp = MoveSpeed - MoveSpeed * (percent - 1f) * (percent - 1f);
            transform.localPosition = new Vector3(endPos.x, endPos.y + temp, endPos.z);
        }
        else if (percent > 1f && percent < 2f)
        {
            float temp = MoveSpeed - MoveSpeed * (percent - 1f) * (percent - 1f);
            transform.localPosition = new Vector3(endPos.x, endPos.y + temp, endPos.z);
        }
        else if (percent <= 0f || percent >= 2f)
        {
            transform.localPosition = endPos;
        }
    }
    public void BallJump(Ball ball)
    {
        if (ball)
        {
            bool offsetY;
            Vector3 beginPosition = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z);
            // The end lies m_jumpDistance along the ball's forward, so with a level forward it has
            // the same height and offsetY comes out true.
            Vector3 endPosition = beginPosition + data.m_jumpDistance * ball.transform.forward;//计算结束时的坐标
            if (ball.transform.position.y > endPosition.y)
            {
                offsetY = false;
            }
            else
            {
                offsetY = true;
            }
            Vector3 centerPosition = (ball.transform.position + endPosition) / 2;             //跳跃骰子计算中间跳跃点的坐标
            centerPosition.y = centerPosition.y + data.m_jumpY;
            Vector3 roleMoveDir = (endPosition - ball.transform.position).normalized;
            // The ball's own roleMoveDir is passed as the end direction, so the jump keeps the
            // ball's current heading.
            ball.JumpToPoint(beginPosition, centerPosition, endPosition, offsetY, data.m_jumpY, roleMoveDir, ball.roleMoveDir);
        }
    }
    
}
