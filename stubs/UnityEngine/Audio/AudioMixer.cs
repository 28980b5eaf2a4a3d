// Stand-in for the Unity engine's audio mixer (UnityEngine.Audio; no Unity code; written for this project's
// callers). Nothing is mixed: the mixer keeps which snapshot it was last sent to and how far that transition
// has run, on scaled or unscaled time as its update mode says.
namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode
    {
        Normal,
        UnscaledTime
    }

    public class AudioMixer : Object
    {
        [System.NonSerialized] private float m_transitionStart;
        [System.NonSerialized] private float m_transitionLength;

        public AudioMixer(string name) { this.name = name; }

        public AudioMixerUpdateMode updateMode { get; set; }

        /// <summary>The snapshot last transitioned to (null before the first transition).</summary>
        public AudioMixerSnapshot currentSnapshot { get; private set; }

        /// <summary>How far the transition to currentSnapshot has run, 0..1.</summary>
        public float transitionProgress01
        {
            get { return m_transitionLength > 0f ? Mathf.Clamp01((Now - m_transitionStart) / m_transitionLength) : 1f; }
        }

        private float Now { get { return updateMode == AudioMixerUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        internal void TransitionTo(AudioMixerSnapshot snapshot, float timeToReach)
        {
            currentSnapshot = snapshot;
            m_transitionStart = Now;
            m_transitionLength = timeToReach;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixerSnapshot(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; private set; }

        public void TransitionTo(float timeToReach) { audioMixer.TransitionTo(this, timeToReach); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
