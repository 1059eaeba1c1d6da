// Stand-in for Unity's Application, AsyncOperation, Resources, TextAsset and PlayerPrefs. Scenes and
// prefabs come from the host through Engine; text assets are files under the output's Resources/.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistentPath;

        /// <summary>Where saves go: set by the host, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                    persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameStandIn");
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set { persistentPath = value; }
        }

        /// <summary>Replaces the loaded objects (all but those kept by DontDestroyOnLoad) at the end of this frame.</summary>
        public static void LoadLevel(string name) { Engine.QueueLevel(name, false); }

        /// <summary>Adds a scene's objects at the end of this frame.</summary>
        public static void LoadLevelAdditive(string name) { Engine.QueueLevel(name, true); }

        /// <summary>Loads over the next frames; progress rises to 0.9, then the scene replaces the old one.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueAsync(name); }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".xml" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>A registered prefab, else a file under Resources/: text or .wav sound.</summary>
        public static Object Load(string path, Type type)
        {
            Object found = Engine.Prefab(path);
            if (found == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                foreach (var ext in TextExtensions)
                    if (File.Exists(file + ext)) found = new TextAsset(File.ReadAllText(file + ext));
                if (File.Exists(file + ".wav")) found = new AudioClip();
                if (found != null) found.name = Path.GetFileName(path);
            }
            return found != null && type.IsInstanceOfType(found) ? found : null;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    /// <summary>Kept in memory for the run of the program (Engine.Reset clears it).</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
    }
}
