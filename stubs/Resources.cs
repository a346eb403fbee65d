// Stand-in for Unity's Resources and its assets: JSON data assets and prefabs, PNG sprites (100 pixels
// per unit) and folders of them as sprite atlases, WAV clips and fonts. Root: Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>A missing asset gives null; the same asset is handed back on each load.</summary>
        public static Object Load(string path, Type type)
        {
            if (s_Cache.TryGetValue((path, type), out Object cached)) return cached;
            string file = Path.Combine(Root, path);
            Object asset = null;
            if (File.Exists(file + ".json")) asset = LoadJson(path, file + ".json", type);
            else if (File.Exists(file + ".png")) asset = new Sprite(file + ".png");
            else if (File.Exists(file + ".wav")) asset = new AudioClip { name = Path.GetFileName(path) };
            else if (Directory.Exists(file) && type.IsAssignableFrom(typeof(SpriteAtlas))) asset = new SpriteAtlas(file);
            if (asset != null && !type.IsInstanceOfType(asset)) asset = null;
            return s_Cache[(path, type)] = asset;
        }

        /// <summary>The folder's assets sorted by file name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return found.ToArray();
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                T asset = Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file));
                if (asset != null) found.Add(asset);
            }
            return found.ToArray();
        }

        public static void UnloadUnusedAssets() { }

        static Object LoadJson(string path, string file, Type type)
        {
            JsonElement root = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            if (root.TryGetProperty("components", out _))
                return new GameObject(Path.GetFileName(path), root);
            if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            Prefab.SetFields(asset, root, null);
            return asset;
        }
    }

    public class Sprite : Object
    {
        public const float PixelsPerUnit = 100f;
        internal readonly Vector2 m_Size;

        /// <summary>The size comes from the PNG header.</summary>
        internal Sprite(string file)
        {
            name = Path.GetFileNameWithoutExtension(file);
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(header, 0, 24);
            m_Size = new Vector2(BigEndian(header, 16) / PixelsPerUnit, BigEndian(header, 20) / PixelsPerUnit);
        }

        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
    }

    public class AudioClip : Object { }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A folder of PNGs.</summary>
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        internal SpriteAtlas(string folder)
        {
            name = System.IO.Path.GetFileName(folder);
            foreach (string file in System.IO.Directory.GetFiles(folder, "*.png"))
            {
                var sprite = new Sprite(file);
                m_Sprites[sprite.name] = sprite;
            }
        }

        public int spriteCount => m_Sprites.Count;

        public Sprite GetSprite(string name) => m_Sprites.TryGetValue(name, out Sprite sprite) ? sprite : null;
    }
}
