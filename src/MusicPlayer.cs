/*
 * Plays looping background music from a random clip on an AudioSource that it adds to its own
 * GameObject, routed to a mixer group. Play and Stop run PlayCR, which fades the current clip out
 * before switching, starts the new clip when needed and fades to the target volume. The
 * _settingVolume01 flag queues fades so that only one runs at a time, and the music setting
 * overrides any unmute request.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using Lorrorio.Core;

public class MusicPlayer : IndestructibleSingletonBehaviour<MusicPlayer>
{
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private AudioMixerGroup _musicGroup;

    private AudioSource _source;
    private float _volume01;
    private bool _settingVolume01;

    private void Start()
    {
        _source = gameObject.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = _musicGroup;
        _source.loop = true;
        _volume01 = 1.0f;

        SetMute(!LocalSettings.UseMusic);
    }

    public void SetMute(bool mute)
    {
        // Stays muted whenever the music setting is off, whatever the caller asks; the remembered
        // volume is then reapplied.
        _source.mute = mute || !LocalSettings.UseMusic;
        SetVolume01(_volume01);
    }

    public void Play(float volume01 = 1.0f, float fadeDuration = 0.5f)
    {
        // A pending stop or fade is dropped, so it cannot halt the clip this call plays.
        StopAllCoroutines();
        _settingVolume01 = false;
		StartCoroutine(PlayCR(GetRandomClip(), volume01, fadeDuration));
    }

    public void Stop(float fadeDuration = 0.5f)
    {
        // Stop plays no clip: it fades out and stops a playing source, then runs a fade to zero.
        // It does not cancel a PlayCR already running.
        StartCoroutine(PlayCR(null, 0, fadeDuration));
    }

    public void SetVolume01(float volume01)
    {
        _volume01 = volume01;

        // While muted, the volume is only remembered; SetMute applies it on unmute.
        if (!_source.mute)
        {
            _source.volume = _volume01;
        }
    }

    private IEnumerator SetVolume01CR(float volume01, float duration)
    {
        // Waits for any running fade to finish, so overlapping fades run one after another. Play
        // clears the flag after stopping coroutines, so a fade it killed cannot leave the flag
        // stuck.
        while (_settingVolume01)
        {
            yield return null;
        }

        _settingVolume01 = true;

        Duration delay = new Duration(duration, false);
        // The start volume is read after the wait, so the fade begins where the previous fade
        // ended.
        float from = _source.volume;
        float to = volume01;

        while (!delay.IsDone())
        {
            SetVolume01(Mathf.Lerp(from, to, delay.GetProgress01()));
            yield return null;
        }

        SetVolume01(to);
        _settingVolume01 = false;
    }

    private IEnumerator PlayCR(AudioClip clip, float volume01, float fadeDuration)
    {
        // A source already playing the same clip is neither faded out nor restarted; only the
        // volume fade below runs.
        if (_source.isPlaying && _source.clip != clip)
        {
            yield return StartCoroutine(SetVolume01CR(0, fadeDuration));
            _source.Stop();
        }

        if (clip != null && !_source.isPlaying)
        {
            _source.clip = clip;
            _source.Play();
        }

		// For a new clip this fades up from the zero left by the fade-out; for a freshly added
		// source the fade starts from the source's current volume.
		yield return StartCoroutine(SetVolume01CR(volume01, fadeDuration));
    }

    private AudioClip GetRandomClip()
    {
        // Returns null when no clips are set, in which case PlayCR only fades out.
        return (_clips != null && _clips.Length > 0) ? _clips[Random.Range(0, _clips.Length)] : null;
    }
}
