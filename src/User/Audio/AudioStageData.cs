using System;
using System.Collections.Generic;
using LitJson;

namespace User.Audio
{
    /// <summary>
    /// A music chart: the clip length in milliseconds, its interleaved sample count and the sample
    /// indexes of the beats (m_indexsCount of them). Stored as JSON text:
    /// {"m_audioLength":10000,"m_maxIndex":441000,"m_indexs":[22050,44100],"m_indexsCount":2}
    /// </summary>
    [Serializable]
    public class AudioStageData
    {
        public int m_audioLength;
        public int m_maxIndex;
        public List<int> m_indexs = new List<int>();
        public int m_indexsCount;

        public static AudioStageData ReadTxt(string json)
        {
            AudioStageData data = JsonMapper.ToObject<AudioStageData>(json);
            if (data.m_indexs == null)
            {
                data.m_indexs = new List<int>();
            }
            return data;
        }

        public static string WriteTxt(AudioStageData audioStageData)
        {
            return JsonMapper.ToJson(audioStageData);
        }
    }
}
