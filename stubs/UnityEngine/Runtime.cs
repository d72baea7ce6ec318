// Stand-in for UnityEngine's Time, Random, Debug, Input, Application, Screen and SystemInfo (Unity
// engine, not available here): simulated time, a seedable generator, logs to stderr, keys from Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realtime;
        static float _scale = 1;
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)realtime;
        public static float timeScale { get => _scale; set => _scale = Math.Max(0, value); }
        internal static void Reset() { timeD = realtime = 0; _scale = 1; deltaTime = 0; }
        internal static void Advance(float step)
        {
            deltaTime = step * _scale;
            realtime += step;
            timeD += deltaTime;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + rng.Next(0x1000001) / (float)0x1000000 * (max - min);
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        static readonly Logger logger = new Logger();
        public static ILogger unityLogger => logger;
        static void Write(string kind, object message) { if (logger.logEnabled) Console.Error.WriteLine(kind + message); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        // Exceptions thrown by the scripts are always shown, so that a broken run is not silent.
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public enum KeyCode { None = 0, Escape = 27, A = 97, C = 99, Q = 113, S = 115, W = 119 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static void Reset() { pending.Clear(); down.Clear(); }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
        internal static void EndFrame() => down.Clear();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static string streamingAssetsPath { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static NetworkReachability internetReachability => Engine.InternetReachability;
        public static SystemLanguage systemLanguage => Engine.SystemLanguage;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static string identifier => "com.sniper.shoot";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => PlayerPrefs.DeviceId();
    }
}
