/*
 * Scans an AudioClip's samples for onsets and stores their interleaved indices in an
 * AudioStageData. An onset is a sample that passes the audible test right after one that failed
 * it. The scan runs one 5000-value window per OnUpdate call through the queued m_onAsync delegate.
 * Wait records at most one onset per window, then jumps 13000 values past the normal next window.
 * The pass/fail state lives in m_start and m_loadStart across windows, so a silent stretch
 * spanning two windows counts once. Past the end, the onset count is stored and m_onfinished runs
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
namespace User.Audio
{
    /// <summary>
    /// 等待画线进度
    /// </summary>
    public class DrawStartAudioLine
    {
        private onAsync m_onAsync;
        //音乐采样数据
        public float[] m_samples;
        //音乐数据
        public AudioClip m_audioClip;

        public float m_currentIndex;
        /// <summary>
        /// 画线完成
        /// </summary>
        public onFinished m_onfinished;

        /// <summary>
        /// Whether the current sample passed; m_loadStart below is the state last acted on. Both
        /// persist across windows and only Refresh resets them.
        /// </summary>
        private bool m_start;
        private bool m_loadStart;
        public AudioStageData m_audioStageData;
        public List<Vector3> m_positions = new List<Vector3>();
        /// <summary>
        /// 异步初始化音频数据
        /// </summary>
        /// <param name="audioClip"></param>
        /// <param name="onFinished"></param>
        public void LoadAsync(AudioClip audioClip, onFinished onFinished)
        {

            Refresh();
            m_audioClip = audioClip;
            m_samples = new float[m_audioClip.samples * m_audioClip.channels];   // new一个音频长度的数组
            m_audioClip.GetData(m_samples, 0); // 读取音频数据
            m_audioStageData = new AudioStageData();
            // Clip length in whole milliseconds and the interleaved value count: the two scales
            // MapController.GetMinute uses to turn a stored index back into time.
            m_audioStageData.m_audioLength = (int)(m_audioClip.length * 1000);
            m_audioStageData.m_maxIndex = m_samples.Length;
            //完成回调
            m_onfinished = onFinished;
            // The first window is [0, min(5000, length)).
            m_onAsync = () =>
            {
                Wait(m_samples, 0, Mathf.Min(5000, m_samples.Length), 5000, m_samples.Length);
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
            m_start = false;
            m_loadStart = false;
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
        private void Wait(float[] samples, int start, int end, int clamp, int maxLength)
        {
            if (start < maxLength)
            {
                float yValue = 0;
                bool onset = false;
                for (int i = start; i < end; i += 40)
                {
                    // A sample passes when this value is not NaN. For raw values that means above
                    // e^-10; zero and all negatives fail.
                    yValue = Mathf.Abs(Mathf.Log(Mathf.Log(samples[i]) + 10f)); // 让音频数据归一化
                    if (float.IsNegativeInfinity(yValue) || float.IsNaN(yValue))
                    {
                        yValue = 0;
                        m_start = false;
                    }
                    else
                    {
                        m_start = true;
                    }
                    // Only a change of state acts. Fail→pass records an onset; pass→fail just
                    // updates m_loadStart. A run of passing samples records nothing after its
                    // first.
                    if (m_loadStart != m_start)
                    {
                        m_loadStart = m_start;
                        if (m_start)
                        {
                            // The onset point goes on the x axis (index × 0.001), unlike
                            // DrawAudioLine, which lays points along z.
                            m_positions.Add(new Vector3(i * 0.001f, yValue * 10, 0));
                            m_audioStageData.m_indexs.Add(i);
                            onset = true;
                            // The rest of this window is skipped once an onset is found.
                            break;
                        }
                    }
                }
                int _start = end;
                int _end = Mathf.Min(end + clamp, samples.Length); //clamp就是一次query多少查询次数，防止数组越界
                if (onset)
                {
                    // After an onset, the next window starts 13000 + clamp past the current start.
                    // An onset in window 0–5000 moves the scan to 18000–23000, so values
                    // 5000–18000 are never tested.
                    _start = Mathf.Min(start + 13000 + clamp, samples.Length);
                    _end = Mathf.Min(end + 13000 + clamp, samples.Length);
                }
                m_onAsync = () =>
                {
                    Wait(samples, _start, _end, clamp, maxLength);
                };
            }
            else if (m_onfinished != null)
            {
                // The count is stored just before the callback, so the handler can read it from
                // m_audioStageData. Because the callback is then cleared, later re-runs of the
                // final Wait do nothing.
                m_audioStageData.m_indexsCount = m_audioStageData.m_indexs.Count;
                m_onfinished();
                m_onfinished = null;
            }
        }
    }
}
