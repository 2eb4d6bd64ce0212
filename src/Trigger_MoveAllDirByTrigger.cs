/*
 * Entering the box starts a per-frame move of the "model" child. UpdateElement advances it until
 * m_curDistance reaches |MoveDistance|, at a speed that makes the trip last moveBallDistance /
 * GameController.ROLE_SPEED seconds. Reset puts the model back where Initialize found it and
 * zeroes the progress, which lets the box fire again.
 */
using System;
using UnityEngine;

/// <summary>
/// A trigger box whose "model" (the moving scenery) sets off when the ball enters: it moves
/// MoveDistance in MoveDirection, taking as long as the ball needs for moveBallDistance.
/// </summary>
public class Trigger_MoveAllDirByTrigger : BaseTriggerBox
{
    [Serializable]
    public struct MoveDirByTriggerData
    {
        public TileDirection MoveDirection;
        public float MoveDistance;
        public float moveBallDistance;
    }

    public MoveDirByTriggerData data;
    private Transform m_model;
    private Vector3 m_modelStartPos;
    private bool m_isMove;
    private float m_curDistance;

    public override void Initialize()
    {
        base.Initialize();
        m_model = transform.Find("model");
        if (m_model)
        {
            m_modelStartPos = m_model.localPosition;
        }
    }

    public override void TriggerEnter(Ball ball)
    {
        // A box that is already moving, or has finished, ignores the ball until Reset zeroes
        // m_curDistance.
        if (m_curDistance == 0)
        {
            m_isMove = true;
        }
    }

    public override void UpdateElement()
    {
        if (!m_isMove || m_model == null)
        {
            return;
        }
        // Only the size of MoveDistance counts, because the way the model moves comes from
        // MoveDirection alone.
        float allDistance = Mathf.Abs(data.MoveDistance);
        float allTime = data.moveBallDistance / GameController.ROLE_SPEED;
        // Min trims the last step to what remains. For example, 4 units over 2 s at deltaTime 0.02
        // gives steps of 0.04, and an allTime of zero or less moves the whole distance in one
        // frame.
        float step = Mathf.Min(allTime > 0 ? allDistance / allTime * Time.deltaTime : allDistance, allDistance - m_curDistance);
        m_model.localPosition += DirectionVector(data.MoveDirection) * step;
        m_curDistance += step;
        if (m_curDistance >= allDistance)
        {
            m_isMove = false;
        }
    }

    public override void Reset()
    {
        base.Reset();
        if (m_model)
        {
            m_model.localPosition = m_modelStartPos;
        }
        m_isMove = false;
        m_curDistance = 0;
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<MoveDirByTriggerData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }
}
