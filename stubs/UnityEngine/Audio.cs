// Stand-in for the engine's audio: AudioClip read from a PCM WAV file (no sound is made) and AudioSource,
// whose play position advances with the frame loop while it plays, and stops or wraps at the clip's end.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float[] m_data = Array.Empty<float>();   // interleaved samples
        public int samples { get; private set; }        // per channel
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        // Copies samples starting at offsetSamples (per channel), wrapping round the end as the engine does.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || m_data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) data[i] = m_data[(start + i) % m_data.Length];
            return true;
        }

        /// <summary>
        /// Clips here come only from uncompressed WAV data (8-, 16-, 24- or 32-bit integer PCM, or
        /// 32-bit float), decoded whole into memory; the engine also imports compressed formats
        /// such as Ogg Vorbis and MP3.
        /// </summary>
        internal static AudioClip FromWav(string name, byte[] b)
        {
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                throw new FormatException("AudioClip " + name + ": not a RIFF/WAVE file");
            int format = 0, channels = 0, rate = 0, bits = 0, pos = 12;
            float[] data = null;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4), body = pos + 8;
                size = Math.Min(size, b.Length - body);
                if (id == "fmt ")
                {
                    format = BitConverter.ToUInt16(b, body);
                    channels = BitConverter.ToUInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToUInt16(b, body + 14);
                    if (format == 0xFFFE && size >= 26) format = BitConverter.ToUInt16(b, body + 24);
                }
                else if (id == "data")
                {
                    if (channels == 0) throw new FormatException("AudioClip " + name + ": data before fmt");
                    int bytesPer = bits / 8, n = size / bytesPer;
                    data = new float[n - n % channels];
                    for (int i = 0; i < data.Length; i++)
                    {
                        int o = body + i * bytesPer;
                        data[i] = format == 3 && bits == 32 ? BitConverter.ToSingle(b, o)
                            : bits == 8 ? (b[o] - 128) / 128f
                            : bits == 16 ? BitConverter.ToInt16(b, o) / 32768f
                            : bits == 24 ? ((b[o] | b[o + 1] << 8 | (sbyte)b[o + 2] << 16)) / 8388608f
                            : bits == 32 && format == 1 ? BitConverter.ToInt32(b, o) / 2147483648f
                            : throw new FormatException("AudioClip " + name + ": unsupported format " + format + "/" + bits + " bits");
                    }
                }
                pos = body + size + (size & 1);
            }
            if (data == null) throw new FormatException("AudioClip " + name + ": no data chunk");
            return new AudioClip { name = name, m_data = data, channels = channels, frequency = rate, samples = data.Length / channels };
        }
    }

    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> s_all = new List<AudioSource>();

        [SerializeField] private AudioClip m_clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1f;
        [NonSerialized] private float m_time;
        [NonSerialized] private bool m_playing, m_paused;
        [NonSerialized] private readonly List<float> m_oneShots = new List<float>(); // time left of each one-shot

        // A new clip stops the old one.
        public AudioClip clip
        {
            get => m_clip;
            set { if (value != m_clip) { m_clip = value; Stop(); } }
        }

        // Playing the clip, or a one-shot sound (paused sources are not playing).
        public bool isPlaying => m_playing && !m_paused || m_oneShots.Count > 0;
        public float time
        {
            get => m_time;
            set => m_time = clip == null ? 0f : Math.Max(0f, Math.Min(value, clip.length));
        }

        internal override void OnAttached() { s_all.Add(this); }

        // Enabling plays the clip if playOnAwake; disabling stops it, as in the engine.
        internal override void OnEngineActive(bool active)
        {
            if (active) { if (playOnAwake && clip != null) Play(); }
            else { Stop(); m_oneShots.Clear(); }
        }

        // Plays from the current time; a source that is already playing starts over.
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (m_playing && !m_paused) m_time = 0f;
            m_playing = true;
            m_paused = false;
        }

        public void Pause() { if (m_playing) m_paused = true; }
        public void UnPause() { m_paused = false; }
        public void Stop() { m_playing = m_paused = false; m_time = 0f; }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        /// <summary>
        /// volumeScale is ignored in this stub, where no sound is made; the engine scales the
        /// shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) m_oneShots.Add(clip.length);
        }

        internal static void AdvanceAll(float dt)
        {
            foreach (AudioSource s in s_all)
                if (!s.m_destroyed && s.isActiveAndEnabled) s.Advance(dt);
        }

        /// <summary>
        /// The play position here moves only by each frame's delta from the frame loop; the engine
        /// plays audio on its own mixer clock, apart from frame updates.
        /// </summary>
        private void Advance(float dt)
        {
            for (int i = m_oneShots.Count - 1; i >= 0; i--)
                if ((m_oneShots[i] -= dt) <= 0f) m_oneShots.RemoveAt(i);
            if (!m_playing || m_paused) return;
            if (clip == null || clip.length <= 0f) { Stop(); return; }
            m_time += dt;
            if (m_time < clip.length) return;
            if (loop) m_time %= clip.length;
            else Stop();
        }
    }
}
