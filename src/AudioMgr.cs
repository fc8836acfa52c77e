using UnityEngine;

/// <summary>
/// Plays the background music of a screen and the effect sounds, with clips from Resources
/// ("Sound/BGM/&lt;type&gt;", "Sound/Effect/&lt;name&gt;").
/// </summary>
public class AudioMgr : ImmortalMonoBehaviourSingleton<AudioMgr>
{
    [SerializeField]
    private AudioSource _bgmSource;

    [SerializeField]
    private AudioSource _effectSource;

    public override void InitInAwake()
    {
        if (_initialized)
            return;

        _bgmSource.loop = true;
        _initialized = true;
    }

    /// <summary>
    /// The music that is playing keeps on when the same type is asked for again.
    /// </summary>
    public void BGMPlay(BGM_TYPE type)
    {
        AudioClip clip = Resources.Load<AudioClip>(Text.Str("Sound/BGM/", type));
        if (_bgmSource.isPlaying && _bgmSource.clip != null && clip != null && _bgmSource.clip.name == clip.name)
            return;

        _bgmSource.clip = clip;
        _bgmSource.Play();
    }

    public void BGMStop()
    {
        _bgmSource.Stop();
    }

    public void AwakeEFMPlay(string soundName, float volume)
    {
        AudioClip clip = Resources.Load<AudioClip>(Text.Str("Sound/Effect/", soundName));
        if (clip != null)
            _effectSource.PlayOneShot(clip, volume);
    }
}
