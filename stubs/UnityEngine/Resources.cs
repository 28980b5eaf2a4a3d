// Stand-in for the Unity engine's Resources: reads the Resources/ folder beside the game assembly (no Unity code).
// A TextAsset comes from any file; a ScriptableObject from NAME.json through JsonUtility; a Texture2D (a blank
// placeholder of the image's size) from NAME.png.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Each load reads the file at once and is cached per path and type until the host's reset hook
    /// clears it.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();

        static Resources()
        {
            EngineHost.ResetHooks += s_loaded.Clear;
        }

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// With no type given, any file that is found loads as a TextAsset here, where Unity
        /// returns the asset of the file's own kind.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (s_loaded.TryGetValue((path, type), out Object cached) && cached)
            {
                return cached;
            }
            Object asset = Read(path, type);
            if (asset)
            {
                asset.name = Path.GetFileName(path);
                s_loaded[(path, type)] = asset;
            }
            return asset;
        }

        private static Object Read(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = null;
            foreach (string candidate in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(candidate) == Path.GetFileName(path))
                {
                    file = candidate;
                    break;
                }
            }
            if (file == null)
            {
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && file.EndsWith(".json"))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                return so;
            }
            if (type == typeof(Texture2D) && file.EndsWith(".png"))
            {
                // A PNG file's header holds its width and height, big-endian, at bytes 16 and 20.
                byte[] png = File.ReadAllBytes(file);
                return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file));
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest { asset = Load(path, type) };
            // The request is already done when it is returned, unlike Unity, where LoadAsync
            // completes on a later frame.
            request.Finish();
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here: cached assets stay until the host's reset clears them.
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}
