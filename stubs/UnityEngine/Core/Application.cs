// Stand-in for UnityEngine.Screen, Application and Debug (the Unity engine can't be had here).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 400f;
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        // Set by Quit; the host reads it and stops.
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }
}
