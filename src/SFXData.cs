/*
 * Describes one sound effect: a set of clips, a pitch range, and flags for looping, game and voice
 * routing. Play picks a random clip and pitch and asks SFXPlayer for a source to play them on. It
 * keeps that source so that Stop and SetVolume01 later act on the same one. Nothing plays when
 * there are no clips or no SFXPlayer.
 */
using System;
using Lorrorio.Core;
using UnityEngine;

[Serializable]
public class SFXData
{
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private bool _game = true;
    [SerializeField] private bool _loop;
    [SerializeField] private bool _voice;
    [SerializeField] private float _minPitch = 1.0f;
    [SerializeField] private float _maxPitch = 1.0f;

    private AudioSource _sourceUsed;

    public void Play(float volume01 = 1f)
    {
        AudioClip clip = GetRandomClip();
        if (clip != null && SFXPlayer.Exists)
        {
            // Pitch is picked between _minPitch and _maxPitch; with both at the default 1.0 it is
            // always 1.
            float randomPitchMod = UnityEngine.Random.Range( _minPitch, _maxPitch );
            // A looping effect played again first gives back the source it still loops on.
            if (_loop)
            {
                Stop();
            }
            _sourceUsed = SFXPlayer.Instance.Play(clip, randomPitchMod, _loop, _game, _voice);
            // The volume goes to the source SFXPlayer returned, after playback has begun.
            SetVolume01(volume01);
        }
    }

    public void Stop()
    {
        if (SFXPlayer.Exists)
        {
            SFXPlayer.Instance.Stop(_sourceUsed);
            // Resets the remembered source to full volume for later reuse, then forgets it.
            SetVolume01(1f);
            _sourceUsed = null;
        }
    }

    /// <summary>
    /// Has no effect until Play has stored a source, or after Stop has cleared it.
    /// </summary>
    public void SetVolume01(float volume01)
    {
        if (_sourceUsed != null)
        {
            _sourceUsed.volume = volume01;
        }
    }

    private AudioClip GetRandomClip()
    {
        return (_clips != null && _clips.Length > 0) ? _clips[UnityEngine.Random.Range(0, _clips.Length)] : null;
    }
}
