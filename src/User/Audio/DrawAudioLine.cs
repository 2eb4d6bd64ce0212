/*
 * Turns an AudioClip's raw samples into a list of line points, one 5000-value window per OnUpdate
 * call, so the work is spread over frames. LoadAsync reads the whole clip and queues the first
 * window in m_onAsync. Each Wait call appends points for its window and queues the next one. When
 * a window's start reaches the sample count, m_onfinished runs. With a MoveSpeed, a point's z
 * follows clip time at that speed; without one, z is the sample index times 0.001. OnDraw joins
 * the points with red debug segments.
 */
using System.Collections.Generic;
using UnityEngine;
namespace User.Audio
{
    /// <summary>
    /// 画线
    /// </summary>
    public class DrawAudioLine
    {
        /// <summary>
        /// Holds the next step of the load. OnUpdate invokes it and Wait replaces it with the
        /// following window. It is not cleared when the load ends, so each later OnUpdate re-runs
        /// the final Wait, which only reaches its else branch.
        /// </summary>
        private onAsync m_onAsync;
        //音乐采样数据
        public float[] m_samples;
        //音乐数据
        public AudioClip m_audioClip;

        /// <summary>
        /// End index of the last processed window, counted in interleaved sample values.
        /// </summary>
        public float m_currentIndex;
        /// <summary>
        /// 画线数据
        /// </summary>
        public List<Vector3> m_positions = new List<Vector3>();
        /// <summary>
        /// 画线完成
        /// </summary>
        public onFinished m_onfinished;
        /// <summary>
        /// 异步初始化音频数据
        /// </summary>
        /// <param name="audioClip"></param>
        /// <param name="onFinished"></param>
        public void LoadAsync(AudioClip audioClip, onFinished onFinished, MapController.MoveSpeed speed = null)
        {

            Refresh();
            m_audioClip = audioClip;
            // Interleaved data, one value per channel per frame: a 44100-frame stereo clip gives
            // 88200 values, and every index below counts these values.
            m_samples = new float[m_audioClip.samples * m_audioClip.channels];   // new一个音频长度的数组
            m_audioClip.GetData(m_samples, 0); // 读取音频数据
            Debug.Log(m_samples.Length);
            //完成回调
            m_onfinished = onFinished;
            // Only point building is deferred; the first window covers [0, min(5000, length)).
            m_onAsync = () =>
            {
                Wait(m_samples, 0, Mathf.Min(5000, m_samples.Length), 5000, m_samples.Length, speed);
            };
        }
        /// <summary>
        /// 异步反射
        /// </summary>
        public void OnUpdate()
        {
            if (m_onAsync != null)
            {
                m_onAsync();
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        public void Refresh()
        {
            m_positions.Clear();
            m_samples = null;
            m_currentIndex = 0;
        }
        /// <summary>
        /// 画线
        /// </summary>
        public void OnDraw()
        {
            for (int i = 1; i < m_positions.Count; i++)
            {
                Debug.DrawLine(m_positions[i - 1], m_positions[i], Color.red);
            }
        }
        /// <summary>
        /// 等待写完数据
        /// </summary>
        /// <param name="samples">音频数据</param>
        /// <param name="start">本次读取的起始位置</param>
        /// <param name="end">本次读取的结束位置</param>
        /// <param name="clamp">每次读取的数据数量</param>
        /// <param name="maxLength">音频数据最大长度</param>
        private void Wait(float[] samples, int start, int end, int clamp,int maxLength, MapController.MoveSpeed speed = null)
        {
            if (start < maxLength)
            {
                float yValue = 0;
                // Point step is every 500th value with a speed and every 40th without. A
                // 5000-value window is a multiple of both, so the sampling grid stays aligned from
                // one window to the next.
                int count = speed != null ? 500 : 40;
                for (int i = start; i < end; i+= count)
                {
                    // Natural logs: a sample of 1.0 gives |ln(0 + 10)| ≈ 2.30, and 0.5 gives
                    // |ln(9.31)| ≈ 2.23. Any sample below e^-10 (about 4.5e-5), including zero and
                    // every negative value, gives NaN and is set to 0 below.
                    yValue = Mathf.Abs(Mathf.Log(Mathf.Log(samples[i]) + 10f)); // 让音频数据归一化
                    if (float.IsNegativeInfinity(yValue) || float.IsNaN(yValue))
                        yValue = 0;
                    if (speed != null)
                    {
                        // z = speed/1000 × (i / maxLength × clip milliseconds). At speed 9 on a 60
                        // s clip, the middle index gives 0.009 × 30000 = 270, the same distance
                        // MapController uses to place tiles.
                        m_positions.Add(new Vector3(0, yValue, MapController.GetRoadLength(speed.GetMinuteSpeed(), MapController.GetMinute(i, maxLength, m_audioClip.length * 1000))));
                    }
                    else
                    {
                        // Without a speed, height is scaled by 10 and z is i × 0.001, so index
                        // 2000 lands at z 2.
                        m_positions.Add(new Vector3(0, yValue * 10, i * 0.001f));
                    }
                }
                // Next window end, capped at the array length. With 12000 values the windows are
                // 0–5000, 5000–10000 and 10000–12000; then start 12000 fails the check and the
                // load finishes.
                int _end = Mathf.Min(end + clamp, samples.Length); //clamp就是一次query多少查询次数，防止数组越界
                m_currentIndex = end;
                m_onAsync = () =>
                {
                    Wait(samples, end, _end, clamp, maxLength, speed);
                };
            }
            else
            {
                // Runs when a window's start reaches maxLength; the finished callback is cleared so
                // it fires at most once.
                m_currentIndex = end;
                if (m_onfinished != null)
                {
                    m_onfinished();
                    m_onfinished = null;
                }
            }
        }
    }
}
