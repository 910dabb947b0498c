// Stand-in for the Unity engine, written for this project: the log, saved prefs, application,
// quality, audio mixer and UI components that the scripts of src/ use. Not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    // Held in memory; where the host names a file, Save writes them there and UseFile reads them back.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            ints.Clear();
            if (path != null && File.Exists(path))
                foreach (var pair in File.ReadAllLines(path).Select(l => l.Split('=', 2))) ints[pair[0]] = int.Parse(pair[1]);
        }

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, ints.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        // The host sees that Quit was called, and stops.
        public static bool quitCalled { get; internal set; }
        public static void Quit() => quitCalled = true;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }
}

namespace UnityEngine.Audio
{
    // Made with the names of its exposed parameters; setting another name fails.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed;

        public AudioMixer(params string[] exposedParameters) => exposed = exposedParameters.ToDictionary(p => p, p => 0f);

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public float fillAmount = 1; }
    public class Slider : Behaviour { public float value; }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text; }
    public class TMP_Dropdown : UnityEngine.Behaviour { public int value; }
}
