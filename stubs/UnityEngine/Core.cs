// Stand-in for Unity's core services: Debug, Application, PlayerPrefs, Resources, JsonUtility,
// QualitySettings, SystemInfo, UnityException and the inspector attributes. Logs go to standard
// output; PlayerPrefs are kept in a file under persistentDataPath, as on the phone.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Editor only in Unity, so nothing is drawn here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public enum RuntimePlatform
    {
        Android,
    }

    public static class Application
    {
        /// <summary>
        /// This is an Android app, so the platform is always Android.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string dataPath { get; set; } = AppContext.BaseDirectory;

        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>
        /// Nothing is rendered, so the file is a blank 1x1 image.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg==");
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blank);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        /// <summary>
        /// Read from persistentDataPath on first use, and again when the host points it elsewhere.
        /// </summary>
        private static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (file != loadedFrom)
            {
                loadedFrom = file;
                values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
            return values;
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values));
        }

        public static string GetString(string key)
        {
            lock (typeof(PlayerPrefs))
            {
                string value;
                return Values().TryGetValue(key, out value) ? value : "";
            }
        }

        public static void SetString(string key, string value)
        {
            lock (typeof(PlayerPrefs))
            {
                Values()[key] = value;
                Save();
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (typeof(PlayerPrefs))
            {
                string value;
                return Values().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void DeleteKey(string key)
        {
            lock (typeof(PlayerPrefs))
            {
                Values().Remove(key);
                Save();
            }
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// The file dataPath/Resources/path.* : a Material for .mat, else a TextAsset; null when
        /// there is none.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance = null)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (found.Length == 0)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(found[0]);
            if (found[0].EndsWith(".mat"))
            {
                return new Material { name = name };
            }
            return new TextAsset { name = name, text = File.ReadAllText(found[0]) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The host or a test may set it; the default names no listed phone.
        /// </summary>
        public static string deviceModel = "Stand-in device";
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
