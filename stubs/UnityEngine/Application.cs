// Stand-in for Unity's Application, Time, Debug, PlayerPrefs and Resources. The save folder comes from the setting
// GAME_DATA_PATH (default: ./save), the process culture gives the system language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        Russian,
        Unknown
    }

    public static class Application
    {
        public static event Action quitting;

        public static string loadedLevelName { get; internal set; }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return language == "ru" ? SystemLanguage.Russian : language == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// The scene is built at the end of this frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Load(SceneManager.Find(index), index.ToString(), 0.9f);
        }

        public static void LoadLevel(string name)
        {
            Load(SceneManager.Find(name), name, 0.9f);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Load(SceneManager.Find(name), name, 0);
        }

        static AsyncOperation Load(SceneManager.Entry scene, string name, float progress)
        {
            if (scene == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            Frames.sceneLoad = new AsyncOperation(scene, progress);
            return Frames.sceneLoad;
        }

        public static void Quit()
        {
            if (quitting != null)
                quitting();
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return Frames.deltaTime; }
        }

        public static float time
        {
            get { return Frames.time; }
        }
    }

    /// <summary>
    /// Messages go to Player.log in the save folder, errors to the standard error too.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine);
        }

        public static void LogError(object message)
        {
            Log(message);
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in the save folder, written at every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>
    /// Text assets are the files under Assets/Resources beside the build; prefabs are the ones the host registers;
    /// any image path gives a blank placeholder texture, since the art is missing.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (!assets.TryGetValue(path, out asset))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
                string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
                if (files.Length > 0)
                    asset = new TextAsset(File.ReadAllBytes(files[0]));
                else if (typeof(T).IsAssignableFrom(typeof(Texture2D)))
                    asset = new Texture2D(Texture2D.blankWidth, Texture2D.blankHeight);
                else
                    return null;
                asset.name = Path.GetFileName(path);
                assets[path] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Nothing is held but the loaded assets themselves, which stay; the garbage collector frees the rest.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            return new AsyncOperation(null, 1);
        }
    }
}
