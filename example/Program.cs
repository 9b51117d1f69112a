// The start: builds the scene and runs it, reading typed commands (one a line) from standard input.
// Usage: dotnet run --project example [-- --prefs FILE]   (PlayerPrefs file, default player.prefs here)
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--prefs");
        string prefs = at >= 0 && at + 1 < args.Length ? args[at + 1] : Environment.GetEnvironmentVariable("GAME_PREFS") ?? "player.prefs";
        Host.Start(prefs);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                string output = Host.Run(line);
                if (output != null) Console.WriteLine(output);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Console.WriteLine("? " + e.Message);
            }
            if (Application.quitRequested) { Console.WriteLine("the game quit"); break; }
        }
        return 0;
    }
}
