/*
 * Starts the game online and offline through TestGame and Shell, then checks which front screen
 * appears, the coin and diamond counters and the offline flag. Two further cases call the database
 * loader and the cloud-load path directly once the game has started. State lives in singletons
 * such as GamePlayData and LoadingOnces, and archive values written before a start show up when
 * that start is given the same data folder.
 */
using Xunit;

/// <summary>The start: Splash, data load, login or the offline prompt, then the lobby.</summary>
public class StartTests
{
    [Fact]
    public void StartReachesTheLobbyOnlineWithTheCountersAndOfflineAfterThePrompt()
    {
        // BootEngine's folder is reused for both starts, so the coin and diamond values archived
        // here are the ones the first lobby shows.
        string data = TestGame.BootEngine();
        ArchiveData.GetInstance().SetCurrentCoinNum(1234);
        ArchiveData.GetInstance().SetCurrentDiamonNum(56);
        var s = TestGame.Start(dataDir: data);
        s.Run("wait 6");
        Assert.Contains("GameLobby", s.Run("show UIRootFront"));
        Assert.Contains("Text_Num  [text=\"1234\"]", s.Run("show AssetItem_Coin"));
        Assert.Contains("Text_Num  [text=\"56\"]", s.Run("show AssetItem_Diamond"));
        Assert.False(GamePlayData.Instance.IsOffline);

        // Offline, the start stops at the prompt, and the lobby appears only after
        // Button_SureOffline.
        s = TestGame.Start(online: false, dataDir: data);
        s.Run("wait 6");
        Assert.Contains("Button_SureOffline", s.Run("show OffLineTipPlane"));
        Assert.Null(Shell.Find("GameLobby"));
        s.Run("click Button_SureOffline");
        s.Run("wait 3");
        Assert.True(GamePlayData.Instance.IsOffline);
        Assert.Contains("GameLobby", s.Run("show UIRootFront"));
        Assert.Contains("Offline", s.Run("show UIRootHelp"));
        Assert.Contains("Text_Num  [text=\"0\"]", s.Run("show AssetItem_Coin"));   // AssetItem keeps its "0" offline
        Assert.Contains("Image_OfflineBg", s.Run("show TopBar"));
    }

    [Fact]
    public void OfflinePlayEndsWhenTheNetworkIsBackAndTheLoginSucceeds()
    {
        var s = TestGame.Start(online: false);
        s.Run("wait 6");
        s.Run("click Button_SureOffline");
        s.Run("wait 3");
        s.Run("net on");
        // After the network comes back, logging in from the offline panel and confirming the
        // dialog clears the offline flag and marks. The lobby then shows 5000 coins and a guest
        // name.
        s.Run("click Offline/Button_GoogleLogin");
        s.Run("click CommonSecondLevelMenu/Button_Sure");
        s.Run("wait 8");
        Assert.False(GamePlayData.Instance.IsOffline);
        Assert.Contains("GameLobby", s.Run("show UIRootFront"));
        Assert.DoesNotContain("Offline", s.Run("show UIRootHelp"));
        Assert.DoesNotContain("Image_OfflineBg", s.Run("show TopBar"));
        Assert.Contains("Text_Num  [text=\"5000\"]", s.Run("show AssetItem_Coin"));
        Assert.Contains("Text_name  [text=\"Guest ", s.Run("show TopBar"));
    }

    [Fact]
    public void AFailedDatabaseReadStopsTheLoadingAndKeepsTheCopy()
    {
        string data = TestGame.NewDataDir();
        var s = TestGame.Start(dataDir: data);
        s.Run("wait 6");
        string copy = System.IO.Path.Combine(data, "SniperShootData.db");
        long size = new System.IO.FileInfo(copy).Length;
        // The copy in the data folder is measured before the streaming-assets file of the same
        // name is deleted, so the reload cannot read its database.
        System.IO.File.Delete(System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, "SniperShootData.db"));
        LoadingOnces.Instance.LoadingStep = 0;   // as Splash loads it
        LoadingOnces.Instance.dbManager.LoadGameData();
        s.Run("wait 0.1");
        // The failure sets LoadingDataWrong, leaves the step at 0 and leaves the copy's size
        // unchanged.
        Assert.True(LoadingOnces.Instance.LoadingDataWrong);
        Assert.Equal(0, LoadingOnces.Instance.LoadingStep);
        Assert.Equal(size, new System.IO.FileInfo(copy).Length);
    }

    [Fact]
    public void ACloudLoadThatCannotOpenTheSaveAnswersWithNoData()
    {
        var s = TestGame.Start();
        s.Run("wait 6");
        bool answered = false;
        GoogleManager.Instance.ConfigGameServices();
        // ConfigGameServices runs first; the callback records whether it was handed null.
        GoogleManager.Instance._loadFromCloudCallBack = saved => answered = saved == null;
        GoogleManager.Instance.LoadFromCloud();
        s.Run("wait 0.1");
        Assert.True(answered);
    }
}
