/*
 * Gives static access to two scene AudioSources, found by object name on first use and then
 * cached. The one named AudioSource carries music clips loaded from Pack/Music, while the one
 * named MusicSource plays effects from Pack/audio as one-shots. Callers pick a clip by its
 * resource id, and the pause, stop and resume calls act only on the music source.
 */
using UnityEngine;

public class MusicController
{

    #region 属性
    private static AudioSource m_bgMusicSource;

    public static AudioSource BgMusicSource
    {
        get
        {
            // Unity's null check is also true once the cached source is destroyed, so the lookup
            // runs again after that; if no object has the name, Find yields null and GetComponent
            // throws.
            if (m_bgMusicSource == null)
            {
                m_bgMusicSource = GameObject.Find("MusicSource").GetComponent<AudioSource>();
            }

            return MusicController.m_bgMusicSource;
        }
        set
        {
            MusicController.m_bgMusicSource = value;
        }
    }

    private static AudioSource m_bgAudioSource;

    public static AudioSource BgAudioSource
    {
        get
        {
            if (m_bgAudioSource == null)
            {
                m_bgAudioSource = GameObject.Find("AudioSource").GetComponent<AudioSource>();
            }

            return MusicController.m_bgAudioSource;
        }
        set
        {
            MusicController.m_bgAudioSource = value;
        }
    }
    #endregion
    #region 播放背景音乐
    /// <summary>
    /// 根据ID播放背景音乐
    /// </summary>
    /// <param name="id">ID</param>
    public static void PlayMusic(string id)
    {
        AudioClip audioClip = ResourcesManager.Load<AudioClip>("Pack/Music/" + id);

        BgAudioSource.loop = false;
        BgAudioSource.clip = audioClip;
        BgAudioSource.Play();
    }
    /// <summary>
    /// 循环播放背景音乐
    /// </summary>
    /// <param name="id">背景音乐id</param>
    /// <param name="isLoop">循环标记</param>
    public static void PlayMusic(string id, bool isLoop)
    {
        AudioClip audioClip = ResourcesManager.Load<AudioClip>("Pack/Music/" + id);

        BgAudioSource.loop = isLoop;
        // The clip is replaced and restarted only when it differs, so asking again for the playing
        // id keeps its position while the loop flag still changes.
        if (BgAudioSource.clip != audioClip)
        {
            BgAudioSource.clip = audioClip;
            BgAudioSource.Play();
        }
    }
    #endregion

    #region 音效播放
    /// <summary>
    /// 音效播放
    /// </summary>
    /// <param name="id">音效id</param>
    public static void PlayAudio(string id)
    {
        AudioClip audioClip = ResourcesManager.Load<AudioClip>("Pack/audio/" + id);
        if (audioClip != null)
        {
            BgMusicSource.PlayOneShot(audioClip);
        }
    }
    #endregion
    #region 背景音乐控制
    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public static void PauseMusic()
    {
        BgAudioSource.Pause();
    }
    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public static void StopMusic()
    {
        BgAudioSource.Stop();
    }
    /// <summary>
    /// 继续播放
    /// </summary>
    public static void ContinuePlay()
    {
        BgAudioSource.Play();
    }
    #endregion
}
