using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Where the tests find the project and a fresh data folder for each start.</summary>
static class TestGame
{
    public static string Root => Shell.FindProjectRoot();

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "sniper-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the game as the start program does (scene "Splash"), online or not, on a fresh data folder or the one given, logging in from the country given (GAME_COUNTRY) or none.</summary>
    public static Shell Start(bool online = true, string dataDir = null, string country = null)
    {
        PlayFab.PlayFabSettings.LoginCountry = country;
        Engine.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Engine.SystemLanguage = SystemLanguage.English;
        return new Shell(Root, dataDir ?? NewDataDir());
    }

    /// <summary>The game started and waited into the lobby; the daily wheel that pops up on a fresh start is closed unless asked not to.</summary>
    public static Shell Lobby(string dataDir = null, bool closeWheel = true, string country = null)
    {
        var s = Start(dataDir: dataDir, country: country);
        s.Run("wait 6");
        if (closeWheel && UIMainController.GetInstance().GetCurrentHTTPUIType() == UIType.LuckDraw) s.Run("click LuckDraw/Button_Quit");
        return s;
    }

    /// <summary>The engine on an empty scene, with a fresh data folder, which it returns.</summary>
    public static string BootEngine()
    {
        string dataDir = NewDataDir();
        Engine.Boot(Root, dataDir);
        return dataDir;
    }
}
