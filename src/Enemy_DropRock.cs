using System;
using UnityEngine;

/// <summary>
/// A rock (reed, block, smoke...) held DropHeight above its place that falls onto it as the ball
/// comes: the fall starts when the ball is BeginDistance short of it along the group's z and ends
/// 1 / SpeedScaler later.
/// </summary>
public class Enemy_DropRock : BaseEnemy
{
    [Serializable]
    public struct DropRockData
    {
        public float DropHeight;
        public float BeginDistance;
        public float SpeedScaler;
    }

    public DropRockData data;
    private Transform m_model;
    private Vector3 m_modelEndPos;

    public override void Initialize()
    {
        base.Initialize();
        m_model = transform.Find("model");
        if (m_model == null)
        {
            m_model = transform;
        }
        m_modelEndPos = m_model.localPosition;
        if (data.SpeedScaler <= 0)
        {
            data.SpeedScaler = 1f;
        }
        PlayByPercent(0f);
    }

    public override void UpdateElement()
    {
        Transform group = transform.parent != null ? transform.parent : transform;
        float distance = group.InverseTransformPoint(Ball.BallPosition).z - group.InverseTransformPoint(transform.position).z + data.BeginDistance;
        PlayByPercent(GetPercent(distance));
    }

    public override float GetPercent(float distance)
    {
        return Mathf.Clamp01(distance * data.SpeedScaler);
    }

    public override void PlayByPercent(float percent)
    {
        // Falls with growing speed: the height left is (1 - p²) of DropHeight.
        m_model.localPosition = m_modelEndPos + new Vector3(0f, data.DropHeight * (1f - percent * percent), 0f);
    }

    public override void Reset()
    {
        base.Reset();
        if (m_model)
        {
            m_model.localPosition = m_modelEndPos;
        }
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<DropRockData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }
}
