using System;
using UnityEngine;

/// <summary>
/// A tile that swings left and right of its place, MoveDistance each way, once every CycleTime
/// seconds of play.
/// </summary>
public class Tile_CycleLR : BaseTile
{
    [Serializable]
    public struct TileCycleData
    {
        public float MoveDistance;
        public float CycleTime;
    }

    public TileCycleData data;
    private float m_time;

    public override void UpdateElement()
    {
        m_time += Time.deltaTime;
        PlayByPercent(GetPercent(m_time));
    }

    public override float GetPercent(float time)
    {
        // 0 → 1 → 0 over one cycle.
        return data.CycleTime > 0 ? Mathf.PingPong(time * 2f / data.CycleTime, 1f) : 0.5f;
    }

    public override void PlayByPercent(float percent)
    {
        transform.localPosition = StartLocalPos + new Vector3(Mathf.Lerp(-data.MoveDistance, data.MoveDistance, percent), 0f, 0f);
    }

    public override void Reset()
    {
        base.Reset();
        m_time = 0;
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<TileCycleData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }
}
