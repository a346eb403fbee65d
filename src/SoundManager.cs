/*
 * Plays background music and sound effects from clips loaded from Resources, using the enum value
 * as the array index. Looping BGM and one-shot SE each play on their own AudioSource, with
 * starting volumes read from PlayerStatus. The OnVolumeChanged methods only preview a volume;
 * SetVolume commits it and persists it through PlayerStatus, and ResetVolume reverts the preview
 * to the last committed values.
 */
using UnityEngine;
using DG.Tweening;

public class SoundManager : Singleton<SoundManager>
{
    private const string BGM_PATH = "Sound/BGM";
    private const string SE_PATH = "Sound/SE";
    /// <summary>
    /// BGM is played quieter than its stored volume; a stored 1.0 plays at 0.6.
    /// </summary>
    private const float BGM_ADJUST = 0.6f;

    private AudioClip[] m_BgmClips;
    private AudioClip[] m_SeClips;

    private AudioSource m_BgmSource;
    private AudioSource m_SeSource;

    private float m_BGMVolume;
    private float m_SEVolume;
    private float m_BackupSEVolume;


    protected override void Init()
    {
        m_SeSource = gameObject.AddComponent<AudioSource>();
        m_BgmSource = gameObject.AddComponent<AudioSource>();

        m_BGMVolume = Singleton<PlayerStatus>.I.GetBGMVolume();
        m_BackupSEVolume = m_SEVolume = Singleton<PlayerStatus>.I.GetSEVolume();

        m_BgmSource.loop = true;
        m_BgmSource.volume = m_BGMVolume * BGM_ADJUST;

        // PlaySE and PlayBGM treat enum values as indexes into these arrays, and an index outside
        // the array is ignored.
        m_BgmClips = Resources.LoadAll<AudioClip>(BGM_PATH);
        m_SeClips = Resources.LoadAll<AudioClip>(SE_PATH);
    }

    public void PlaySE(SE seEnum)
    {
        int index = (int)seEnum;
        if(index < 0 || index >= m_SeClips.Length)
        {
            return;
        }
        AudioClip clip = m_SeClips[index];
        if(clip == null)
        {
            return;
        }
        // PlayOneShot lets effects overlap on the single SE source.
        m_SeSource.PlayOneShot(clip, m_SEVolume);
    }

    public void PlayBGM(BGM bgmEnum)
    {
        int index = (int)bgmEnum;
        if (index < 0 || index >= m_BgmClips.Length)
        {
            return;
        }
        AudioClip clip = m_BgmClips[index];
        // Requesting the clip already assigned keeps it playing without a restart.
        if (clip == null || clip == m_BgmSource.clip)
        {
            return;
        }
        m_BgmSource.Stop();
        m_BgmSource.clip = clip;
        m_BgmSource.Play();
    }

    public void StopSESource()
    {
        m_SeSource.Stop();
    }


    #region BGM&SE

    public void OnBgmVolumeChanged(float volume)
    {
        volume = Mathf.Clamp(volume, 0.0f, 1.0f);
        m_BgmSource.volume = volume * BGM_ADJUST;
    }

    /// <summary>
    /// This preview is not saved; ResetVolume restores m_BackupSEVolume.
    /// </summary>
    public void OnSeVolumeChanged(float volume)
    {
        volume = Mathf.Clamp(volume, 0.0f, 1.0f);
        m_SEVolume = volume;
    }

    public void SetVolume(float bgmVolume, float seVolume)
    {
        m_BGMVolume = Mathf.Clamp(bgmVolume, 0.0f, 1.0f);
        m_BackupSEVolume = m_SEVolume = Mathf.Clamp(seVolume, 0.0f, 1.0f);
        m_BgmSource.volume = m_BGMVolume * BGM_ADJUST;
        Singleton<PlayerStatus>.I.SetVolume(m_BGMVolume, m_SEVolume);
    }

    public void ResetVolume()
    {
        m_BgmSource.volume = m_BGMVolume * BGM_ADJUST;
        m_SEVolume = m_BackupSEVolume;
    }
    #endregion
}
