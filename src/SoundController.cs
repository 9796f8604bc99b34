/*
 * Plays clips through a pool of AudioSource components on this object. Awake adds five sources and
 * reads the mute flags from PlayerPrefs. Play takes the first source whose clip is null, adding
 * one up to fifteen if none is free, and a coroutine clears the clip after it ends, freeing the
 * source. Clips whose names contain "music" use the music mute flag and all others use the sound
 * flag. Update steps queued volume fades, and sources above the five-source baseline are destroyed
 * when released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : Singleton<SoundController>
{
    public const string PP_KEY_MUSIC = "ppKeyCoinRulerMusic";
    public const int PP_DEFAULT_MUSIC = 1;
    public const string PP_KEY_SOUND = "ppKeyCoinRulerSound";
    public const int PP_DEFAULT_SOUND = 1;
    private const string PREFIX_MUSIC = "music";
    private const string PREFIX_SOUND = "sound";
    private const int DEFAULT_AUDIO_SOURCE = 5;
    private const int MAX_AUDIO_SOURCE = 15;
    private const bool AUTO_REMOVE_AUDIO_SOURCE = true;

    private List<AudioSource> _sources;
    private List<AudioSourceFadingInfo> _fadingInfo;
    private bool _isMusicMuted;
    private bool _isSoundMuted;

    private void Awake()
    {
        _sources = new List<AudioSource>();
        for (int i = 0; i < DEFAULT_AUDIO_SOURCE; i++)
            AddAudioSource();
        _fadingInfo = new List<AudioSourceFadingInfo>();
        // A stored 0 means muted, so the default of 1 starts unmuted.
        _isMusicMuted = PlayerPrefs.GetInt(PP_KEY_MUSIC, PP_DEFAULT_MUSIC) == 0;
        _isSoundMuted = PlayerPrefs.GetInt(PP_KEY_SOUND, PP_DEFAULT_SOUND) == 0;
    }

    private void Update()
    {
        if (_fadingInfo.Count > 0)
        {
            for (int i = 0; i < _fadingInfo.Count; i++)
            {
                AudioSourceFadingInfo info = _fadingInfo[i];
                // fadeSpeed is applied once per frame, not per second: from volume 1 to 0.2 at
                // speed 0.05, way is -1 and the fade takes about 16 frames.
                float way = info.fadeTo - info.source.volume < 0 ? -1 : 1;
                if (info.source.volume != info.fadeTo)
                {
                    info.source.volume += way * info.fadeSpeed;
                    // On reaching or passing the target, the volume snaps to it and the entry is
                    // dropped; i-- keeps the loop from skipping the next entry.
                    if ((way < 0 && info.source.volume <= info.fadeTo) || (way >= 0 && info.source.volume >= info.fadeTo))
                    {
                        info.source.volume = info.fadeTo;
                        _fadingInfo.Remove(info);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only clips[0] plays now; later clips matter only for non-looping music, which chains them
    /// through EndMusic.
    /// </summary>
    public void PlaySound(List<AudioClip> clips, float volume = 1f, bool loop = false)
    {
        Play(clips, 1f, volume, loop);
    }

    public void PlaySoundWithPitch(List<AudioClip> clips, float pitch = 1f, float volume = 1f, bool loop = false)
    {
        Play(clips, pitch, volume, loop);
    }

    public void PlaySoundWithPitch(List<AudioClip> clips, float pitchMin, float pitchMax, float volume = 1f, bool loop = false)
    {
        // The pitch is picked at random between pitchMin and pitchMax on each call.
        Play(clips, Random.Range(pitchMin, pitchMax), volume, loop);
    }

    public void FadeSound(AudioClip clip, float fadeTo, float fadeSpeed)
    {
        foreach (AudioSource p in _sources)
        {
            // Only the first source with this clip and a different volume is queued, so one call
            // starts at most one fade.
            if (p.clip == clip && p.volume != fadeTo)
            {
                _fadingInfo.Add(new AudioSourceFadingInfo() { source = p, fadeTo = fadeTo, fadeSpeed = fadeSpeed });
                break;
            }
        }
    }

    public void StopSound(AudioClip clip)
    {
        foreach (AudioSource p in _sources)
        {
            if (p.clip == clip)
            {
                // Only the first source holding this clip is stopped; clearing its clip frees it
                // for reuse.
                p.Stop();
                p.clip = null;
                RemoveAudioSource(p);
                break;
            }
        }
    }

    public void MuteMusics(bool isMuted)
    {
        _isMusicMuted = isMuted;
        PlayerPrefs.SetInt(PP_KEY_MUSIC, _isMusicMuted ? 0 : 1);
        foreach (AudioSource p in _sources)
        {
            // Only sources with a clip assigned change here; later plays read the flag in Play.
            if (p.clip != null && p.clip.name.Contains(PREFIX_MUSIC))
                p.mute = _isMusicMuted;
        }
    }

    public void MuteSounds(bool isMuted)
    {
        _isSoundMuted = isMuted;
        PlayerPrefs.SetInt(PP_KEY_SOUND, _isSoundMuted ? 0 : 1);
        foreach (AudioSource p in _sources)
        {
            if (p.clip != null && p.clip.name.Contains(PREFIX_SOUND))
                p.mute = _isSoundMuted;
        }
    }

    public bool IsPlaying(AudioClip clip)
    {
        foreach (AudioSource p in _sources)
        {
            if (p.isPlaying && p.clip == clip)
                return true;
        }
        return false;
    }

    public void StopAllStartedCoroutines()
    {
        // Halts the pending EndSound/EndMusic waits, so their sources keep their clips and stay
        // busy.
        base.StopAllCoroutines();
    }

    private void Play(List<AudioClip> clips, float pitch, float volume, bool loop)
    {
        // If all sources are busy and fifteen already exist, none is added, the loop finds no null
        // clip, and nothing plays.
        if (!IsFreeAudioSource())
            AddAudioSource();

        foreach (AudioSource p in _sources)
        {
            if (p.clip == null)
            {
                // An empty clips list throws here.
                p.clip = clips[0];
                p.volume = volume;
                p.pitch = pitch;
                p.loop = loop;
                p.Play();
                if (p.clip.name.Contains(PREFIX_MUSIC))
                {
                    p.mute = _isMusicMuted;
                    // Looping music gets no end coroutine, so its source stays busy until
                    // StopSound clears it.
                    if (loop)
                        break;
                    // Passed a copy so EndMusic can consume clips without altering the caller's
                    // list.
                    StartCoroutine(EndMusic(p, new List<AudioClip>(clips)));
                    return;
                }
                else
                {
                    p.mute = _isSoundMuted;
                    StartCoroutine(EndSound(p));
                    return;
                }
            }
        }
    }

    private void AddAudioSource()
    {
        if (_sources.Count < MAX_AUDIO_SOURCE)
        {
            AudioSource addedAudioSource = gameObject.AddComponent<AudioSource>();
            _sources.Add(addedAudioSource);
        }
    }

    private void RemoveAudioSource(AudioSource source)
    {
        // At five sources or fewer, the source is kept for reuse. Above that, it is destroyed and
        // its fades are dropped so Update never touches it.
        if (_sources.Count > DEFAULT_AUDIO_SOURCE)
        {
            _sources.Remove(source);
            _fadingInfo.RemoveAll(info => info.source == source);
            Destroy(source);
        }
    }

    private bool IsFreeAudioSource()
    {
        foreach (AudioSource p in _sources)
        {
            if (p.clip == null)
                return true;
        }
        return false;
    }

    private IEnumerator EndSound(AudioSource source)
    {
        if (source != null)
        {
            AudioClip clip = source.clip;
            // Waits the clip's length in scaled time, ignoring pitch.
            yield return new WaitForSeconds(clip.length);
            // The source may have been destroyed, or stopped and given a new clip, during the wait.
            if (source != null && source.clip == clip)
            {
                source.clip = null;
                RemoveAudioSource(source);
            }
        }
    }

    private IEnumerator EndMusic(AudioSource source, List<AudioClip> clips)
    {
        if (source != null)
        {
            yield return new WaitForSeconds(source.clip.length);
            // This removes from Play's copy of the list. The next clip plays looping, so no later
            // EndMusic is scheduled.
            clips.RemoveAt(0);
            if (clips.Count > 0)
                PlaySound(clips, source.volume, true);
            source.clip = null;
            RemoveAudioSource(source);
        }
    }

    /// <summary>
    /// A struct, so Remove in Update matches entries by their field values.
    /// </summary>
    private struct AudioSourceFadingInfo
    {
        public AudioSource source;
        public float fadeTo;
        public float fadeSpeed;

     }

}
