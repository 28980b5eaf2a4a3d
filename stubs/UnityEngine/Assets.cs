// Stand-in for the Unity engine's asset types (no Unity code; written for this project's callers).
// Art is a blank placeholder: a sprite or texture is a name and a size.
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(so);
            Messages.SendTo(so, "Awake");
            Messages.SendTo(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

        public byte[] bytes { get { return m_bytes; } }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        /// <summary>
        /// Width and height here are plain properties that start at 1 and accept any value; on
        /// Unity's Texture and Texture2D, setting them throws instead.
        /// </summary>
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }
}
