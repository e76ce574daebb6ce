// Stand-in for the rest of the Unity engine API that the scripts call: time, input, screen,
// scene loading, PlayerPrefs (kept in a file in the settings folder), logging, cameras,
// 2D colliders and WWW requests. Values that a device or the editor would give are set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static int frameCount;
        public static float time => frameCount * deltaTime;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches { get; set; } = new Touch[0];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool additive;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The settings folder, where PlayerPrefs and the stand-ins keep their files.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("RAW_SETTINGS") ?? "settings";

        // A plain load, like the engine's, happens at the end of the frame.
        public static void LoadLevel(string name) => Engine.loads.Add(new AsyncOperation { scene = name, progress = 0.75f });
        public static AsyncOperation LoadLevelAsync(string name) => Load(name, false);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => Load(name, true);
        public static void OpenURL(string url) => Debug.Log("[open url] " + url);

        static AsyncOperation Load(string name, bool additive)
        {
            var op = new AsyncOperation { scene = name, additive = additive };
            Engine.loads.Add(op);
            return op;
        }
    }

    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Read().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
        }

    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
    }

    /// <summary>An axis-aligned box of the given size around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
    }

    public class Collision2D { }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }

    /// <summary>
    /// A request answered in-process by a server that the host registered for the address's start;
    /// there is no network, so any other address fails as it would offline.
    /// </summary>
    public class WWW : YieldInstruction
    {
        public static readonly Dictionary<string, Func<Dictionary<string, string>, string>> servers =
            new Dictionary<string, Func<Dictionary<string, string>, string>>();

        public string url { get; }
        public string text { get; }
        public string error { get; }
        public bool isDone => true;

        public WWW(string url, WWWForm form = null)
        {
            this.url = url;
            Func<Dictionary<string, string>, string> server = servers.FirstOrDefault(s => url.StartsWith(s.Key)).Value;
            if (server == null) error = "Cannot resolve destination host";
            else text = server(form?.fields ?? new Dictionary<string, string>());
        }

        public override string ToString() => url;
    }
}
