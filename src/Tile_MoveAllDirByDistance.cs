/*
 * Moves the tile a set distance along one axis once the ball, heading in the trigger direction,
 * gets close enough. The move is timed to finish while the ball covers moveBallDistance.
 * UpdateElement runs a one-way state machine from Static to Move to End, and only Reset returns it
 * to Static. When the move ends, it records a landing height that TriggerEnter uses to end a
 * ball's jump if there is no "resetPoint" child.
 */
using System;
using UnityEngine;

public class Tile_MoveAllDirByDistance : BaseTile
{
    [Serializable]
    public struct TileMoveDirData
    {
        public TileDirection MoveDirection;         //该方块的移动方向
        public TurnDirection TriggerDirection;      //触发该方块移动的方向
        public float TileMoveDistance;              //该方块移动的距离
        public float BeginDistance;                 //方块开始移动时候的位置与小球需要达到的距离
        public float moveBallDistance;              //方块移动时候Ball需要移动多远
    }

    public enum Tile_MoveAllDirState
    {
        Static,     // static
        Move,       // move
        End,        //方块结束状态
    }

    public TileMoveDirData data;
    public Tile_MoveAllDirState _tileState;
    public float _ballDistance;     
    float m_allTime;
    float m_speed;
    float m_curDistance;
    public float _angle;
    public Transform resetPoint;

    public Tile_MoveAllDirByDistance()
    {

    }

    public override void Initialize()
    {
        m_model = transform.Find("model"); 
        resetPoint = transform.Find("resetPoint");

        base.Initialize();
        _tileState = Tile_MoveAllDirState.Static;              //设置初始的状态
    }

    public override void TriggerEnter(Ball ball)
    {
        if (ball)
        {
            // Only a jumping ball is affected: its jump ends at the reset point's height plus the
            // ball radius, or at m_resetY when there is no reset point.
            if (ball.IfJumpingDown || ball.IfJumpingUp)
            {
                if (resetPoint != null)
                {
                    ball.CallEndJump(resetPoint.position.y + Ball.roleRadius);
                }
                else
                {
                    ball.CallEndJump(m_resetY);
                }
                
            }
        }
    }

    public override void UpdateElement()
    {
        Vector3 ballPos = groupTransform.InverseTransformPoint(Ball.BallPosition);                //获取小球的位置
        Vector3 curPos = groupTransform.InverseTransformPoint(transform.position);                //获取方块的位置
        // Height is dropped here, so a difference in y never affects the trigger radius.
        _ballDistance = Vector3.Distance(new Vector3(curPos.x, 0, curPos.z), new Vector3(ballPos.x, 0, ballPos.z));          //获取Ball与世界坐标上方块的XZ平面距离
        bool haveArriveTar = false;
        // Checked only while Static, so a tile that is moving or finished ignores the ball.
        if(data.TriggerDirection == Ball.theBall.roleMoveDir && _tileState == Tile_MoveAllDirState.Static) {                //首先判定方向是否正确
            // A positive BeginDistance is a radius on the XZ plane, and a negative one is a signed
            // offset along the trigger axis; exactly zero matches neither branch, so the tile
            // never starts.
            if (data.BeginDistance > 0 && _ballDistance <= data.BeginDistance)
            {
                haveArriveTar = true;
            }
            if (data.BeginDistance < 0)
            {
                // For example, LEFT with BeginDistance -2 triggers once ballPos.x - curPos.x is -2
                // or less.
                if (data.TriggerDirection == TurnDirection.LEFT && ballPos.x - curPos.x <= data.BeginDistance)
                {
                    haveArriveTar = true;
                }
                if (data.TriggerDirection == TurnDirection.RIGHT && curPos.x - ballPos.x <= data.BeginDistance)
                {
                    haveArriveTar = true;
                }
                if (data.TriggerDirection == TurnDirection.BACK && ballPos.z - curPos.z <= data.BeginDistance)
                {
                    haveArriveTar = true;
                }
                if (data.TriggerDirection == TurnDirection.FRONT && curPos.z - ballPos.z <= data.BeginDistance)
                {
                    haveArriveTar = true;
                }
            }

            if (haveArriveTar)         //小球是否达到了触发该方块的距离
            {
                // This is the time the ball needs to cover moveBallDistance; for example, 6 units
                // at a ROLE_SPEED of 3 gives 2 s, so a TileMoveDistance of 4 moves 2 units per
                // second.
                m_allTime = data.moveBallDistance / GameController.ROLE_SPEED;
                _tileState = Tile_MoveAllDirState.Move;
            }
        }

        if (_tileState == Tile_MoveAllDirState.Move)
        {
            //计算出来每一帧移动的距离
            // Each frame's step comes from that frame's deltaTime.
            m_speed = (data.TileMoveDistance / m_allTime * Time.deltaTime);
            // A negative distance moves the other way; the distance covered still counts up.
            m_curDistance += Mathf.Abs(m_speed);
            //移动该方块
            if (data.MoveDirection == TileDirection.Down)
            {
                transform.localPosition += new Vector3(0f, -m_speed, 0f);
            }
            else if (data.MoveDirection == TileDirection.Up)
            {
                transform.localPosition += new Vector3(0f, m_speed, 0f);
            }
            else if (data.MoveDirection == TileDirection.Left)
            {
                transform.localPosition += new Vector3(-m_speed, 0f, 0f);
            }
            else if (data.MoveDirection == TileDirection.Right)
            {
                transform.localPosition += new Vector3(m_speed, 0f, 0f);
            }
            else if (data.MoveDirection == TileDirection.Forward)
            {
                transform.localPosition += new Vector3(0f, 0f, m_speed);
            }
            else if (data.MoveDirection == TileDirection.Backward)
            {
                transform.localPosition += new Vector3(0f, 0f, -m_speed);
            }
            // 移动的距离大于该方块的总距离后,结束移动
            if (m_curDistance >= Mathf.Abs(data.TileMoveDistance))
            {
                // The end test runs after the step, so the last frame can carry the tile past the
                // full distance by up to one step.
                _tileState = Tile_MoveAllDirState.End;
                // One unit above the tile's final world height, used by TriggerEnter when
                // resetPoint is missing.
                m_resetY = transform.position.y + 1;
            }
        }
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<TileMoveDirData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }

    public override void Reset()
    {
        // Clears the move timing and the distance counter so the next trigger starts a fresh move
        // from zero.
        base.Reset();
        _tileState = Tile_MoveAllDirState.Static;
        m_allTime = 0;                 //设置移动完成需要的总时长
        m_speed = 0;
        m_curDistance = 0;
    }
}
