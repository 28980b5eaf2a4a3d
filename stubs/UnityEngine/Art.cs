// Stand-in for the Unity engine's art components (no Unity code; written for this project's callers). Art is a
// blank placeholder: nothing is drawn; an Animation plays its named clips for their length (a clip that is not
// there finishes at once), an Animator keeps its parameters and is never mid-transition (a trigger given a
// placeholder state runs it for its length), a particle system is alive for its duration plus its particles'
// lifetime.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        /// <summary>
        /// Settable here so the host can give a placeholder clip a length, whereas Unity's
        /// AnimationClip.length is read-only and comes from the clip's curves.
        /// </summary>
        public float length { get; set; }

        /// <summary>Puts the object in the pose of this clip at time: a placeholder clip holds no curves.</summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private AnimationClip m_Clip;
        [NonSerialized] private AnimationClip m_playing;
        [NonSerialized] private float m_endTime;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public bool isPlaying { get { return m_playing != null && Time.time < m_endTime; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            // This renames the clip object itself, so one clip added under two names ends up twice
            // in the list under the last name and no longer matches the first one, whereas Unity
            // leaves the clip's name alone and registers a state under newName.
            clip.name = newName;
            m_Clips.RemoveAll(c => c.name == newName);
            m_Clips.Add(clip);
        }

        public AnimationClip GetClip(string name) { return m_Clips.Find(c => c != null && c.name == name); }

        public bool Play() { return m_Clip != null && Play(m_Clip.name); }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            m_playing = c;
            m_endTime = Time.time + (c != null ? c.length : 0f);
            return c != null;
        }

        public void Stop() { m_playing = null; }

        public void Stop(string name)
        {
            if (m_playing != null && m_playing.name == name)
            {
                m_playing = null;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public bool loop { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();
        [NonSerialized] private readonly Dictionary<int, float> m_stateLengths = new Dictionary<int, float>();
        [NonSerialized] private AnimatorStateInfo m_state = new AnimatorStateInfo { normalizedTime = 1f };
        [NonSerialized] private float m_stateStart;

        /// <summary>
        /// Only stored here: the state timing in GetCurrentAnimatorStateInfo ignores it, whereas in
        /// Unity the speed scales playback.
        /// </summary>
        public float speed { get; set; } = 1f;

        /// <summary>A stable hash of the name (FNV-1a), the same in every run.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(name))
                {
                    hash = (hash ^ b) * 16777619;
                }
                return (int)hash;
            }
        }

        /// <summary>Host: a placeholder controller state that the trigger starts, running for length seconds of game time.</summary>
        public void AddState(string trigger, float length) { m_stateLengths[StringToHash(trigger)] = length; }

        public void SetTrigger(int id)
        {
            m_parameters[id] = true;
            if (m_stateLengths.TryGetValue(id, out float length))
            {
                m_state = new AnimatorStateInfo { length = length };
                m_stateStart = Time.time;
            }
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetInteger(int id, int value) { m_parameters[id] = value; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }

        public void SetFloat(int id, float value) { m_parameters[id] = value; }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        public float GetFloat(int id) { return m_parameters.TryGetValue(id, out object v) && v is float f ? f : 0f; }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>The state the last trigger started, played for its length; with none, a state played to its end.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = m_state;
            info.normalizedTime = info.length > 0f ? (Time.time - m_stateStart) / info.length : 1f;
            return info;
        }
    }

    public enum GradientMode
    {
        Blend,
        Fixed
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode { get; set; }

        public Color Evaluate(float time)
        {
            Color c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, Color.Lerp, time, Color.white);
            c.a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => m_AlphaKeys[i].alpha, Mathf.Lerp, time, 1f);
            return c;
        }

        /// <summary>The value at time between the keys around it (the next key's, in Fixed mode).</summary>
        private T Sample<T>(int count, Func<int, float> keyTime, Func<int, T> keyValue, Func<T, T, float, T> lerp, float time, T none)
        {
            T value = count > 0 ? keyValue(0) : none;
            for (int i = 1; i < count; ++i)
            {
                float from = keyTime(i - 1), to = keyTime(i);
                if (time >= to)
                {
                    value = keyValue(i);
                }
                else if (time > from)
                {
                    return mode == GradientMode.Fixed ? keyValue(i) : lerp(keyValue(i - 1), keyValue(i), (time - from) / (to - from));
                }
            }
            return value;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            /// <summary>
            /// This keeps only the gradient's colour at time 0, so a gradient start colour acts as
            /// a single colour here, whereas Unity keeps the whole gradient.
            /// </summary>
            public MinMaxGradient(Gradient gradient)
            {
                color = gradient != null ? gradient.Evaluate(0f) : Color.white;
            }

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }
        }

        /// <summary>Writes through to its particle system, as the engine's module does.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem system) { m_system = system; }

            public MinMaxGradient startColor { get { return m_system.m_startColor; } set { m_system.m_startColor = value; } }
            public float duration { get { return m_system.m_duration; } set { m_system.m_duration = value; } }
            public bool loop { get { return m_system.m_loop; } set { m_system.m_loop = value; } }
            public float startLifetime { get { return m_system.m_startLifetime; } set { m_system.m_startLifetime = value; } }
        }

        private MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        private float m_duration = 1f;
        private bool m_loop;
        private float m_startLifetime = 1f;
        private bool m_playOnAwake = true;
        [NonSerialized] private bool m_playing;
        [NonSerialized] private bool m_emitting;
        [NonSerialized] private float m_startTime;
        [NonSerialized] private float m_stopTime;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return m_playing && IsAlive(false); } }

        public bool isEmitting { get { return m_emitting && Time.time < EmissionEnd; } }

        public float time
        {
            get { return m_playing ? Mathf.Min(Time.time - m_startTime, m_loop ? float.MaxValue : m_duration) : 0f; }
            set { m_startTime = Time.time - value; }
        }

        private void OnEnable()
        {
            if (m_playOnAwake)
            {
                Play(false);
            }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.isEmitting)
                {
                    ps.m_playing = true;
                    ps.m_emitting = true;
                    ps.m_startTime = Time.time;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_emitting)
                {
                    ps.m_emitting = false;
                    ps.m_stopTime = Time.time;
                }
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_emitting)
                {
                    ps.m_playing = false;
                }
            }
        }

        /// <summary>When the last particle is emitted: the end of the duration, or the stop.</summary>
        private float EmissionEnd
        {
            get
            {
                float end = m_loop ? float.MaxValue : m_startTime + m_duration;
                return m_emitting ? end : Mathf.Min(end, m_stopTime);
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_playing && Time.time < ps.EmissionEnd + ps.m_startLifetime)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// A plain property that stays null until it is set, whereas Unity's Renderer.material
        /// getter hands back a per-renderer copy of the shared material.
        /// </summary>
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        public Gradient colorGradient { get; set; } = new Gradient();

        /// <summary>
        /// Does nothing here, whereas Unity removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
        public int fontSize { get; set; }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        /// <summary>
        /// Gives a new shader for any name, a fresh one on every call, whereas Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static int PropertyToID(string name)
        {
            if (!s_ids.TryGetValue(name, out int id))
            {
                id = s_ids.Count + 1;
                s_ids[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        [NonSerialized] private readonly Dictionary<int, object> m_values = new Dictionary<int, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            foreach (KeyValuePair<int, object> pair in source.m_values)
            {
                m_values[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        /// <summary>
        /// Always true whatever the shader, whereas Unity answers from the shader's properties.
        /// </summary>
        public bool HasProperty(string name) { return true; }

        public bool HasProperty(int id) { return true; }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public void SetFloat(int id, float value) { m_values[id] = value; }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

        public float GetFloat(int id) { return m_values.TryGetValue(id, out object v) && v is float f ? f : 0f; }

        public void SetColor(string name, Color value) { m_values[Shader.PropertyToID(name)] = value; }

        public Color GetColor(string name) { return m_values.TryGetValue(Shader.PropertyToID(name), out object v) && v is Color c ? c : Color.white; }
    }
}
