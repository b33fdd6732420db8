// Stand-in for the Unity engine: Resources, TextAsset, AssetBundle, AsyncOperation; art this repository lacks loads as blank placeholders.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public byte[] bytes { get { return mBytes; } }
        public string text
        {
            get
            {
                using StreamReader reader = new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }
        public override string ToString() { return text; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Reports done and full progress from the start; in Unity isDone stays false and progress
        /// stays below 1 until the work ends.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public static class Resources
    {
        static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

        // The file for a Resources path (given without extension), any extension.
        static string FindFile(string path)
        {
            string full = Path.Combine(Folder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            return Placeholder(systemTypeInstance, Path.GetFileName(path));
        }

        // A blank stand-in of the type asked for, for art that isn't in this repository; null for text and for types that can't be made.
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return GameObject.CreatePrefabPlaceholder(name);
            if (type == typeof(TextAsset) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(Texture)) type = typeof(Texture2D);
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string file = Path.Combine(Application.root, assetPath);
            if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            return Placeholder(type, Path.GetFileNameWithoutExtension(assetPath));
        }

        /// <summary>
        /// Does nothing in this stub; Unity frees the asset's loaded data from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // A bundle's bytes can't be read here: a text file comes back as a TextAsset, anything else as a placeholder.
    public class AssetBundle : Object
    {
        readonly byte[] mBytes;
        Object mMain;

        internal AssetBundle(string name, byte[] bytes) { this.name = name; mBytes = bytes; }
        internal AssetBundle(string name, Object placeholder) { this.name = name; mBytes = new byte[0]; mMain = placeholder; }

        public Object mainAsset
        {
            get
            {
                if (mMain != null) return mMain;
                bool text = mBytes.Length > 0 && Array.IndexOf(mBytes, (byte)0) < 0;
                return mMain = text ? new TextAsset(mBytes) { name = name } : GameObject.CreatePrefabPlaceholder(name);
            }
        }
        /// <summary>
        /// Gives only the main asset; Unity's LoadAll returns every asset in the bundle.
        /// </summary>
        public Object[] LoadAll() { return new[] { mainAsset }; }
        /// <summary>
        /// Does nothing; Unity frees the bundle and, given true, also destroys the objects loaded
        /// from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
