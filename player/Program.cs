// The start program: reads the settings from the environment, starts the game through Shell and feeds
// it the commands typed on standard input, one a line, until `quit`, the end of input or the game quits.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        if (Environment.GetEnvironmentVariable("GAME_INTERNET") == "off") Engine.InternetReachability = NetworkReachability.NotReachable;
        PlayFab.PlayFabSettings.LoginCountry = Environment.GetEnvironmentVariable("GAME_COUNTRY");
        string lang = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
        if (!string.IsNullOrEmpty(lang)) Engine.SystemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang, true);
        string data = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? ".data");
        var shell = new Shell(Shell.FindProjectRoot(), data);
        Console.Write(shell.Output);
        string line;
        while (!shell.Finished && (line = Console.ReadLine()) != null)
            Console.Write(shell.Run(line));
        return 0;
    }
}
