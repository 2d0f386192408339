// Stand-in for the Unity engine API (Application, Debug, Time, Screen, Resources, LayerMask, settings): plain C#, no renderer, physics or window system.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

    /// <summary>Paths, platform and quitting (B29, B30).</summary>
    public static class Application
    {
        internal static bool quitting, cancelled;

        public static string dataPath { get { return EngineLoop.dataPath; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int levelCount { get { return 1; } }
        public static int loadedLevel { get { return 0; } }
        public static void LoadLevel(int index) { }

        /// <summary>OnApplicationQuit on every behaviour; the loop stops unless one of them called CancelQuit.</summary>
        public static void Quit()
        {
            if (quitting) return;
            quitting = true;
            cancelled = false;
            foreach (var g in EngineLoop.objects.ToArray())
                foreach (var c in g.components.ToArray())
                    if (c.awoken && !c.destroyed) EngineLoop.Call(c, "OnApplicationQuit");
            quitting = false;
            if (!cancelled) EngineLoop.running = false;
        }

        public static void CancelQuit() { cancelled = true; }
    }

    /// <summary>Thread-safe log to EngineLoop.log; errors are also kept in EngineLoop.errors.</summary>
    public static class Debug
    {
        internal static readonly object gate = new object();

        public static void Log(object message) { Write("", message, false); }
        public static void LogWarning(object message) { Write("Warning: ", message, false); }
        public static void LogError(object message) { Write("Error: ", message, true); }

        static void Write(string prefix, object message, bool error)
        {
            string s = message == null ? "Null" : message.ToString();
            lock (gate)
            {
                EngineLoop.log.WriteLine(prefix + s);
                EngineLoop.log.Flush();
                if (error) EngineLoop.errors.Add(s);
            }
        }
    }

    public static class Time
    {
        /// <summary>With a capture frame rate set, every frame advances game time by 1/rate, as the engine does.</summary>
        public static float deltaTime { get { return captureFramerate > 0 ? 1f / captureFramerate : EngineLoop.frameTime; } }
        public static float time { get { return (float)EngineLoop.time; } }
        public static int captureFramerate { get; set; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    /// <summary>The fixed size the start chose; SetResolution does nothing.</summary>
    public static class Screen
    {
        public static int width { get { return EngineLoop.screenWidth; } }
        public static int height { get { return EngineLoop.screenHeight; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Resources
    {
        /// <summary>The asset the start registered under that path, or null.</summary>
        public static Object Load(string path) { Object o; return EngineLoop.resources.TryGetValue(path, out o) ? o : null; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Import", 8 }, { "projector", 9 }, { "glow", 10 }, { "InfoDmx", 11 },
        };
        public static int NameToLayer(string layerName) { int l; return layers.TryGetValue(layerName, out l) ? l : -1; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    /// <summary>Fixed answers: there is no graphics device.</summary>
    public static class SystemInfo
    {
        public static string graphicsDeviceName { get { return "none (engine stand-in)"; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static bool supportsRenderTextures { get { return true; } }
    }
}
