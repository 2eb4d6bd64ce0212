/*
 * Moves the enemy only once per reset. UpdateElement arms the move while nothing has moved, then
 * each frame steps it toward the full distance, and Reset clears the progress. Read and Write
 * carry the data as JSON.
 */
using System;
using UnityEngine;

/// <summary>
/// An enemy (a stone trap) that starts moving MoveDistance in MoveDirection once the ball is within
/// BeginDistance of it (XZ, group space), taking as long as the ball needs for moveBallDistance.
/// </summary>
public class Enemy_MoveAllDirByDistance : BaseEnemy
{
    [Serializable]
    public struct EnemyMoveDirData
    {
        public EnemyDirection MoveDirection;
        public float MoveDistance;
        public float BeginDistance;
        public float moveBallDistance;
    }

    public EnemyMoveDirData data;
    private bool m_isMove;
    private float m_curDistance;

    public override void UpdateElement()
    {
        // The sign of MoveDistance is dropped, so a negative value still moves along MoveDirection
        // and never against it.
        float allDistance = Mathf.Abs(data.MoveDistance);
        // When a move ends, m_curDistance stays at the full distance, so this check never arms
        // again until Reset sets it back to zero.
        if (!m_isMove && m_curDistance == 0 && allDistance > 0)
        {
            Transform group = transform.parent != null ? transform.parent : transform;
            Vector3 ballPos = group.InverseTransformPoint(Ball.BallPosition);
            Vector3 curPos = group.InverseTransformPoint(transform.position);
            m_isMove = Vector3.Distance(new Vector3(ballPos.x, 0, ballPos.z), new Vector3(curPos.x, 0, curPos.z)) <= data.BeginDistance;
        }
        if (m_isMove)
        {
            // If ROLE_SPEED were 5, a moveBallDistance of 10 gives 2 seconds, so a 4-unit move
            // runs at 2 units a second; zero time moves it all in one frame.
            float allTime = data.moveBallDistance / GameController.ROLE_SPEED;
            float step = allTime > 0 ? allDistance / allTime * Time.deltaTime : allDistance;
            // Caps the last step so the total never passes the full distance.
            step = Mathf.Min(step, allDistance - m_curDistance);
            // EnemyDirection has TileDirection's member order.
            transform.localPosition += DirectionVector((TileDirection)(int)data.MoveDirection) * step;
            m_curDistance += step;
            if (m_curDistance >= allDistance)
            {
                m_isMove = false;
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        m_isMove = false;
        m_curDistance = 0;
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<EnemyMoveDirData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }
}
