// Stand-in for the Unity engine's audio sources, clips and listener (no Unity code; written for this project's
// callers). Nothing is heard: a source plays its clip for the clip's length (divided by the pitch), on real
// time, and AudioListener.pause holds every source where it is.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed class AudioListener : Behaviour
    {
        private static bool s_pause;
        private static float s_pausedSince;
        private static float s_pausedTotal;

        static AudioListener()
        {
            EngineHost.ResetHooks += () =>
            {
                s_pause = false;
                s_pausedTotal = 0f;
                volume = 1f;
            };
        }

        public static float volume { get; set; } = 1f;

        public static bool pause
        {
            get { return s_pause; }
            set
            {
                if (value == s_pause)
                {
                    return;
                }
                s_pause = value;
                if (value)
                {
                    s_pausedSince = Time.realtimeSinceStartup;
                }
                else
                {
                    s_pausedTotal += Time.realtimeSinceStartup - s_pausedSince;
                }
            }
        }

        /// <summary>Real time that has run while the listener was not paused: the clock every source plays on.</summary>
        internal static float Clock
        {
            get { return (s_pause ? s_pausedSince : Time.realtimeSinceStartup) - s_pausedTotal; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private float m_volume = 1f;
        [NonSerialized] private bool m_playing;
        [NonSerialized] private float m_startClock;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        /// <summary>Playing from Play until Stop; a clip that does not loop ends after its length over the pitch.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_playing || clip == null)
                {
                    return false;
                }
                if (loop || pitch <= 0f)
                {
                    return true;
                }
                return AudioListener.Clock - m_startClock < clip.length / pitch;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_playing = clip != null;
            m_startClock = AudioListener.Clock;
        }

        public void Stop() { m_playing = false; }

        private void OnDisable() { m_playing = false; }
    }
}
