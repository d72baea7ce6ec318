/*
 * Plays background music and sound effects through three child AudioSources. Clips are looked up
 * by name in a dictionary that is filled once from ResourceManager during Awake. Callers go
 * through the static instance, so Awake must run before any play or volume call. The on/off
 * settings set each source's volume to 1 or 0, while the pause, stop and mute calls act on the
 * source's own mute flag, so the two controls are independent. One-shot effects share a repeat
 * filter that Update clears every half second.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

    private AudioSource _musicAudioSource;
    private AudioSource _soundAudioSource;
    private AudioSource _soundLoopAudioSource;
    /// <summary>
    /// Keyed by clip name, and lookups use the enum member's ToString, so every MusicType and
    /// SoundType name must match a clip name exactly.
    /// </summary>
    public Dictionary<string, AudioClip> allAudioClip = new Dictionary<string, AudioClip>();
    public List<AudioClip> clipList;
    private bool isLoad = true;

    public static AudioManager instance;

    private float currentACTime;
    private AudioClip _currnetAC;
    private float _targetMusicVolume = 0.1f;
    private bool _isSoundVolumeOn = true;
    public bool _isMusicVolumeOn = true;

    private const float _m_minVolume = 0.0f;
    public bool isMusicMute = false;
    public bool isSoundMute = false;

    public bool isSoundVolumeOn
    {
        get { return _isSoundVolumeOn; }
        set
        {
            _isSoundVolumeOn = value;
            SoundVolume();
        }
    }

    public bool isMusicVolumeOn
    {
        get { return _isMusicVolumeOn; }
        set
        {
            _isMusicVolumeOn = value;
            MusicVolume();
        }
    }

    public float GetSourcesVolume()
    {
        // Reads the stored setting and assigns it through isSoundVolumeOn, so the call also pushes
        // the new volume to both sound sources before returning 1 or 0.
        return  (isSoundVolumeOn = ArchiveData.GetInstance().GetSoundIsOn()) ? 1.0f : _m_minVolume;
    }

    public void MusicVolume()
    {
        float volume = _isMusicVolumeOn ? 1.0f : _m_minVolume;
        _musicAudioSource.volume = volume;
    }

    public void SoundVolume()
    {
        float volume = isSoundVolumeOn ? 1.0f : _m_minVolume;
        _soundAudioSource.volume = volume;
        _soundLoopAudioSource.volume = volume;
    }

    void Awake()
    {
        instance = this;
        LoadAllAudioClip();
        // Each child is found by its exact name, and a missing child makes Awake throw a
        // NullReferenceException at GetComponent.
        _musicAudioSource = transform.Find("AudioSource_Music").GetComponent<AudioSource>();
        _soundAudioSource = transform.Find("AudioSource_Sound").GetComponent<AudioSource>();
        _soundLoopAudioSource = transform.Find("AudioSource_Sound_Loop").GetComponent<AudioSource>();
    }

    private void LoadAllAudioClip()
    {
        if (isLoad)
        {
            clipList = ResourceManager.GetInstance().GetAllAudioClip();
            foreach (AudioClip clip in clipList)
            {
                // Dictionary.Add throws ArgumentException if two loaded clips share a name.
                allAudioClip.Add(clip.name, clip);
            }
            isLoad = false;
        }
    }

    public void PauseBackgroundMusic()
    {
        _musicAudioSource.Pause();
    }
    
    private AudioClip GetMusinAudioClip(MusicType musicType)
    {
        return allAudioClip[musicType.ToString()];
    }

    private AudioClip GetSoundAudioClip(SoundType soundType)
    {
        return allAudioClip[soundType.ToString()];
    }

    private AudioClip GetSoundAudioClip(string soundType)
    {
        return allAudioClip[soundType];
    }
    
    public void PlayBackGroundMusic(MusicType musicType, bool loop = true)
    {
        // Returns early when the requested clip is already playing, so calling this again does not
        // restart the track from the beginning.
        if (_musicAudioSource.clip == GetMusinAudioClip(musicType) && _musicAudioSource.isPlaying)
        {
            return;
        }
        _musicAudioSource.mute = false;
        _musicAudioSource.clip = GetMusinAudioClip(musicType);
        _musicAudioSource.Play();
        _musicAudioSource.loop = loop;
    }

    public void StopPlayGamingMusic()
    {
        _musicAudioSource.mute = true;
        _musicAudioSource.Stop();
        _musicAudioSource.loop = false;
    }
    
    public void PlayEffect(SoundType soundType)
    {
        var aclip = GetSoundAudioClip(soundType);
        // The clip is looked up before this check, so an unknown name throws even with sound off;
        // the source's mute flag is not checked, so a muted source still receives the clip.
        if (_soundAudioSource.volume == _m_minVolume)
        {
            return;
        }
        // A clip with the same name as the last one played is dropped until Update clears
        // _currnetAC.
        if (_currnetAC != null && aclip!=null && _currnetAC.name.Equals(aclip.name))
        {
            return;
        }
        _soundAudioSource.PlayOneShot(aclip, _soundAudioSource.volume);
        _currnetAC = aclip;
    }

    public void PlayEffect(string soundType)
    {

        var aclip = GetSoundAudioClip(soundType);
        if (_soundAudioSource.volume == _m_minVolume)
        {
            return;
        }
        if (_currnetAC != null && aclip!=null && _currnetAC.name.Equals(aclip.name))
        {
            return;
        }
        _soundAudioSource.PlayOneShot(aclip, _soundAudioSource.volume);
        _currnetAC = aclip;
    }

    public void PlayLoopEffect(SoundType soundType)
    {
        var aclip = GetSoundAudioClip(soundType);
        if (_soundLoopAudioSource.volume == _m_minVolume)
        {
            return;
        }
        _soundLoopAudioSource.clip = aclip;
        _soundLoopAudioSource.Play();
        _soundLoopAudioSource.loop = true;
        _soundLoopAudioSource.mute = false;
        // Also unmutes the music source, undoing a mute set by StopPlayGamingMusic or
        // ReduceVolume.
        _musicAudioSource.mute = false;
    }

    public void StopLoopEffect()
    {
        _soundLoopAudioSource.mute = true;
        _soundLoopAudioSource.Stop();
        _soundLoopAudioSource.loop = false;
    }

    public void SetMusicAndSoundVolume()
    {
        isMusicMute = !isMusicVolumeOn;
        isSoundMute = !isSoundVolumeOn;
    }

    public void ReduceVolume()
    {
        // Mutes music and one-shot effects only; the looping effect source stays audible.
        _musicAudioSource.mute = true;
        _soundAudioSource.mute = true;
    }

    public void RefusedVolume()
    {
        _musicAudioSource.mute = true;
        _soundAudioSource.mute = true;
    }

    public void ResumeVolume()
    {
        _musicAudioSource.mute = false;
        _soundAudioSource.mute = false;
    }

    void Update()
    {
        // The window runs on a fixed half-second cycle counted from startup, not from each play,
        // so a repeat is blocked for up to 0.5 s. Example: cleared at 1.0 s, a clip plays at 1.3
        // s, a repeat at 1.4 s is dropped and one at 1.6 s plays.
        currentACTime += Time.deltaTime;
        if (currentACTime >= 0.5f)
        {
            _currnetAC = null;
            currentACTime = 0.0f;
        }
    }
}
