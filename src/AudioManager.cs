/*
 * Keeps one current audio mixer snapshot and blends to a new one over _transitionDuration whenever
 * Snapshot is assigned. It starts on the menu snapshot and returns to it when the singleton is
 * destroyed.
 */
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : IndestructibleSingletonBehaviour<AudioManager>
{
    [SerializeField] private AudioMixer _mixer;
    [SerializeField] private AudioMixerSnapshot _gameSnapshot;
    [SerializeField] private AudioMixerSnapshot _menuSnapshot;
    [SerializeField] private AudioMixerSnapshot _pauseSnapshot;
    [SerializeField] private float _transitionDuration;

    private AudioMixerSnapshot _snapshot;

    public AudioMixerSnapshot GameSnapshot { get { return _gameSnapshot; } }
    public AudioMixerSnapshot MenuSnapshot { get { return _menuSnapshot; } }
    public AudioMixerSnapshot PauseSnapshot { get { return _pauseSnapshot; } }
    public AudioMixerSnapshot Snapshot
    {
        get { return _snapshot; }
        set
        {
            // Null or the snapshot already current is ignored, so assigning the same snapshot
            // again does not restart its transition.
            if (value != null && value != _snapshot)
            {
                _snapshot = value;
                _snapshot.TransitionTo(_transitionDuration);
            }
        }
    }

    private void Start()
    {
        // Unscaled time keeps snapshot blends running while Time.timeScale is zero, as
        // TimeManager.Pause sets it.
        _mixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
        Snapshot = _menuSnapshot;
	}

    protected override void OnSingletonDestroy()
    {
        Snapshot = _menuSnapshot;
    }
}
