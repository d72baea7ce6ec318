/*
 * Drives the lobby through the TestGame shell. Each test boots a game, usually through Lobby, and
 * issues text commands such as click, wait, show, key and pause. It then asserts on the rendered
 * tree text or on GamePlayData, ArchiveData and UIMainController state. Several tests reuse one
 * data folder across successive starts, so stored settings, language and rating are read back as
 * after a restart. ConsoleOf captures standard output, which is where the opened URLs appear in
 * these runs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>The lobby jobs: hub, profile, settings, language, rate us, leaderboard, dialogs, back key, pause.</summary>
public class LobbyTests
{
    static GamePlayData Data => GamePlayData.Instance;
    static ArchiveData Archive => ArchiveData.GetInstance();
    static UIMainController UI => UIMainController.GetInstance();
    /// <summary>
    /// The current time as the integer ConvertDateTimeInt returns. The heart and pause tests
    /// subtract seconds from it, so one unit is treated as a second.
    /// </summary>
    static int Now => GameUtility.ConvertDateTimeInt(DateTime.Now);

    // The lobby online, with the daily wheel that pops over it on a fresh start closed.
    // A data folder whose player has spun today's wheel, so the lobby offers the rating instead.
    static string DrawnToday()
    {
        string data = TestGame.BootEngine();
        // Stamps the last wheel date with the present moment. On the folder returned, the delayed
        // lobby popup is then RatePlane rather than LuckDraw, as the rating test relies on.
        Archive.SetLuckDrawServerCoinConvertDate();
        return data;
    }

    /// <summary>
    /// Reads the anchored position of the toggle's Image_IsOn child. The settings test treats (40,
    /// 0) as on and (0, 0) as off.
    /// </summary>
    static Vector2 Knob(string toggle) => Shell.Find(toggle + "/Image_IsOn").GetComponent<RectTransform>().anchoredPosition;

    /// <summary>
    /// Swaps Console.Out for a StringWriter while act runs and returns what was written, or an
    /// empty string if nothing was.
    /// </summary>
    static string ConsoleOf(Action act)
    {
        var was = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the previous writer even if act throws, so later tests do not write
        // into this capture.
        try { act(); } finally { Console.SetOut(was); }
        return output.ToString();
    }

    /// <summary>
    /// Checks the lobby hub: the Fight tab is selected, the tip line shows a configured tip and
    /// later rotates, and each hub button opens its window on the expected layer.
    /// </summary>
    [Fact]
    public void HubButtonsOpenTheirWindows()
    {
        var s = Lobby();
        // After the selected Button_Fight line, two lines follow. Image_Left is on the third, and
        // Image_Right sits directly below it.
        Assert.Matches("Button_Fight  \\[button\\] \\[sprite=Selected\\]\\n(.*\\n){2}.*Image_Left\\n.*Image_Right", s.Run("show BottomBar"));
        string tips = s.Run("show LittleTip");
        // The first tip shown must be the englishTips text of some entry in littleTipsList.
        Assert.Contains(Data.littleTipsList, t => tips.Contains("[text=\"" + t.englishTips + "\"]"));
        s.Run("wait 3.5");
        Assert.NotEqual(tips, s.Run("show LittleTip"));   // the tips move on every 3 s
        // These buttons open popups on the UIRootHelp layer. HttpPop closes each one before the
        // next click, so every check starts from the bare lobby.
        foreach (var (button, type) in new[] { ("Button_Set", UIType.Set), ("Button_Self", UIType.SelfInfo), ("Button_LuckDraw", UIType.SignIn),
            ("Button_LuckDraw2", UIType.LuckDraw), ("Button_FreeCoin", UIType.FreeReward), ("Button_GiftBox", UIType.GiftBox) })
        {
            s.Run("click " + button);
            Assert.Contains(type + "Panel", s.Run("show UIRootHelp"));
            UI.HttpPop();
        }
        // These buttons replace the lobby on UIRootFront, and each window's Button_Back must bring
        // GameLobbyPanel back. The coin Add button and the energy button reuse the Shop and
        // Package windows.
        foreach (var (button, type) in new[] { ("Button_SingleFightMode", UIType.SingeGameLevel), ("Button_SingleNetMode", UIType.ClassicLevelChoose),
            ("Button_Rank", UIType.LeaderBoard), ("Button_Gift", UIType.EmailPlane), ("Button_Package", UIType.Package), ("Button_Shop", UIType.ShopPlane),
            ("AssetItem_Coin/Button_Add", UIType.ShopPlane), ("Button_AddEnergy", UIType.Package) })
        {
            s.Run("click " + button);
            Assert.Contains(type + "Panel", s.Run("show UIRootFront"));
            s.Run("click Button_Back");
            Assert.Contains("GameLobbyPanel", s.Run("show UIRootFront"));
        }
    }

    /// <summary>
    /// Shows the popup chosen about six seconds after start across three starts. A fresh player
    /// gets the wheel, a player who spun today gets the rating, and a player who has rated gets
    /// nothing, even after eight seconds.
    /// </summary>
    [Fact]
    public void AfterTheDelayTheLobbyPopsTheWheelThenTheRatingUntilRated()
    {
        TestGame.Start().Run("wait 6");
        Assert.Equal(UIType.LuckDraw, UI.GetCurrentHTTPUIType());

        string data = DrawnToday();
        TestGame.Start(dataDir: data).Run("wait 6");
        Assert.Equal(UIType.RatePlane, UI.GetCurrentHTTPUIType());

        Archive.SetRateUs();
        TestGame.Start(dataDir: data).Run("wait 8");
        Assert.Equal(UIType.UnKnown, UI.GetCurrentHTTPUIType());
    }

    [Fact]
    public void HeartsCounterPollsTheHeartsRegained()
    {
        var s = Lobby();
        // Three hearts, with the last loss stamped 310 s ago. That covers one 300 s regain period,
        // so the counter should read 4.
        Archive.SetRedHeartNum(3);
        Archive.SetRedHeartLoseTime((Now - 310).ToString());   // one heart's 300 s have gone by
        // The 1.1 s wait gives the top bar a chance to recheck the stored time. No heart action
        // happens, so the rise comes from elapsed time alone.
        s.Run("wait 1.1");
        Assert.Contains("Text_EnergyNum  [text=\"4\"]", s.Run("show TopBar"));
    }

    [Fact]
    public void ProfileShowsNameIdCoinsDuelsProgressAndRank()
    {
        var s = Lobby();
        s.Run("click Button_Self");
        var me = Data.GetSelfPlayFabInfo();
        string p = s.Run("show SelfInfo");
        Assert.Contains($"Text_name  [text=\"{me.displayName}\"]", p);
        Assert.Contains($"Text_Id  [text=\"ID: {me.playFabId}\"]", p);
        // A fresh lobby shows 5,000 coins, formatted with a thousands separator.
        Assert.Contains("Text_Num  [text=\"5,000\"]", p);
        // With no duels played, the record reads 0/0 at 0% rather than failing on the zero count.
        Assert.Contains("Text_Classic  [text=\"0/0( 0% )\"]", p);
        int levels = Data.TotalSingleLevel;
        // One level of TotalSingleLevel is counted as done. With 20 levels, for example, this
        // expects "1/20( 5% )", since 100/20 rounded to no decimals is 5.
        Assert.Contains($"Text_SingleLocal  [text=\"1/{levels}( {100f / levels:f0}% )\"]", p);

        // The window is closed and reopened so it rereads the changed archive and rank values.
        s.Run("click SelfInfo/Button_Quit");
        Archive.SetNetworkWinNum(3);
        Archive.SetNetworkPlayNum(4);
        Data.SelfGlobalRank = 2;
        s.Run("click Button_Self");
        p = s.Run("show SelfInfo");
        // Three wins of four plays gives 75%.
        Assert.Contains("Text_Classic  [text=\"3/4( 75% )\"]", p);
        // Rank 2 is shown as a word, while rank 15 below is shown as "Rank 15".
        Assert.Contains("Text_Rank  [text=\"Second\"]", p);

        s.Run("click SelfInfo/Button_Quit");
        Data.SelfGlobalRank = 15;
        s.Run("click Button_Self");
        Assert.Contains("Text_Rank  [text=\"Rank 15\"]", s.Run("show SelfInfo"));
    }

    [Fact]
    public void SettingsTogglesAreStoredAndSurviveARestart()
    {
        // A fresh data folder is used twice: once now and once at the second Lobby call, which
        // stands for a restart.
        string data = TestGame.NewDataDir();
        var s = Lobby(data);
        s.Run("click Button_Set");
        var toggles = new[] { "Button_MusicAndParticle", "Button_GameMusic", "Button_LobbyMusic", "Button_Shock", "Button_LoginTips" };
        foreach (var t in toggles)
        {
            // Every toggle starts on and moves its knob to zero when clicked.
            Assert.Equal(new Vector2(40, 0), Knob(t));
            s.Run("click " + t);
            Assert.Equal(Vector2.zero, Knob(t));
        }
        Assert.False(Archive.GetMusicAndParticle() || Archive.GetMusicIsOn() || Archive.GetLobbyMusic() || Archive.GetShock() || Archive.GetLoginTips());
        // Switching the shock toggle off also clears the stored permission to vibrate.
        Assert.False(Archive.GetIsAppCanVibrate());
        Assert.False(AudioManager.instance.isMusicVolumeOn);   // the lobby follows the lobby-music switch at once

        s = Lobby(data);
        s.Run("click Button_Set");
        foreach (var t in toggles) Assert.Equal(Vector2.zero, Knob(t));
        // One click after the restart turns game music back on, both in the archive and on the
        // knob.
        s.Run("click Button_GameMusic");
        Assert.True(Archive.GetMusicIsOn());
        Assert.Equal(new Vector2(40, 0), Knob("Button_GameMusic"));
    }

    /// <summary>
    /// With no working sign-in in the run, the Google button shows a "Linked Failed" notice. Sure
    /// returns to the Set popup, and the button still offers Login.
    /// </summary>
    [Fact]
    public void GoogleButtonTriesTheSignInAndTellsTheUserItFailed()
    {
        var s = Lobby();
        s.Run("click Button_Set");
        s.Run("click Button_GooglePlus");
        s.Run("wait 0.2");
        Assert.Contains("Linked Failed", s.Run("show CommonSecondLevelMenu"));
        Assert.False(GoogleManager.Instance.IsLoginGoogleIn);
        s.Run("click Button_Sure");
        Assert.Equal(UIType.Set, UI.GetCurrentHTTPUIType());
        Assert.Contains("[text=\"Login\"]", s.Run("show Button_GooglePlus"));
    }

    [Fact]
    public void TheGoogleSignInCallbackSeesThePlayerSignedIn()
    {
        var s = Lobby();
        // The test hook makes the platform sign-in succeed. ConfigGameServices is called before
        // Login, and the callback must report success with Authenticated already true within 0.1
        // s.
        GooglePlayGames.PlayGamesPlatform.SignInForTest();
        GoogleManager.Instance.ConfigGameServices();
        bool signedIn = false;
        GoogleManager.Instance.Login(false, ok => signedIn = ok && GoogleManager.Instance.Authenticated);
        s.Run("wait 0.1");
        Assert.True(signedIn);
    }

    [Fact]
    public void ChoosingChineseAsksThenStoresItAndRelocalizesTheOpenWindows()
    {
        string data = TestGame.NewDataDir();
        var s = Lobby(data);
        s.Run("click Button_Set");
        s.Run("click Button_Langeage");
        s.Run("click Language_English");   // the active language: nothing happens
        Assert.Equal(UIType.Set, UI.GetCurrentHTTPUIType());

        // Choosing another language first asks for confirmation, and Quit leaves both the active
        // language and the stored value unchanged.
        s.Run("click Language_Chinese");
        Assert.Contains("Text_Content  [text=\"Change the language?\"]", s.Run("show CommonSecondLevelMenu"));
        // With two buttons in the dialog, Sure sits at x = 120. The offline notice, which has Sure
        // alone, centres it at 0.
        Assert.Equal(120, Shell.Find("Button_Sure").GetComponent<RectTransform>().anchoredPosition.x);
        s.Run("click CommonSecondLevelMenu/Button_Quit");
        Assert.Equal(GameLanguage.English, Data.gameLanguage);
        // The literal "null" is what the archive holds while no language has been chosen.
        Assert.Equal("null", Archive.GetSystemLanguage());

        s.Run("click Language_Chinese");
        s.Run("click Button_Sure");
        Assert.Equal("Chinese", Archive.GetSystemLanguage());
        Assert.Equal(GameLanguage.Chinese, Data.gameLanguage);
        // Confirming closes the language chooser, and the Set window and the lobby below it are
        // relabelled at once.
        Assert.Null(Shell.Find("Image_lnaguageContent"));
        Assert.Contains("Text_Title  [text=\"设置\"]", s.Run("show Set"));
        Assert.Contains("[text=\"单人模式\"]", s.Run("show GameLobby"));

        s = Lobby(data);
        Assert.Equal(GameLanguage.Chinese, Data.gameLanguage);
        Assert.Contains("[text=\"单人模式\"]", s.Run("show GameLobby"));
        // After the restart, the first tip must contain no Latin letters, so it comes from the
        // Chinese tip text.
        Assert.Matches("Text_FirstTip  \\[text=\"[^A-Za-z\"]+\"\\]", s.Run("show LittleTip"));
    }

    /// <summary>
    /// Each round uses a folder whose player spun the wheel today, so RatePlane pops after six
    /// seconds.
    /// </summary>
    [Fact]
    public void RatingLightsTheStarsAndOnlyFiveStarsOpenTheStore()
    {
        string data = DrawnToday();
        var s = TestGame.Start(dataDir: data);
        s.Run("wait 6");
        s.Run("click Star5");
        s.Run("click Star3");
        // Clicking five stars and then three leaves exactly three lit, so the last click sets the
        // count.
        Assert.Equal(3, Regex.Matches(s.Run("show RatePlane"), "sprite=Star").Count);
        Assert.Contains("Button_SendEmail", s.Run("show RatePlane"));
        // With fewer than five stars, Rate Us writes nothing to the console, closes the popup and
        // does not store the player as rated.
        Assert.Equal("", ConsoleOf(() => s.Run("click Button_RateUs")));
        Assert.Equal(UIType.UnKnown, UI.GetCurrentHTTPUIType());
        Assert.False(Archive.GetIsRateUs());

        s = TestGame.Start(dataDir: data);
        s.Run("wait 6");
        // Stars are not kept between starts, and the popup opens with none lit.
        Assert.DoesNotContain("sprite=Star", s.Run("show RatePlane"));
        s.Run("click Star2");
        // Send Email opens a mailto address and also leaves the player unrated, so the popup
        // returns on the next start.
        Assert.Contains("OpenURL: mailto:", ConsoleOf(() => s.Run("click Button_SendEmail")));
        Assert.Equal(UIType.UnKnown, UI.GetCurrentHTTPUIType());
        Assert.False(Archive.GetIsRateUs());

        s = TestGame.Start(dataDir: data);
        s.Run("wait 6");
        s.Run("click Star5");
        // Five stars hide Send Email. Rate Us then opens the store page and stores the player as
        // rated, which ends the popups.
        Assert.DoesNotContain("Button_SendEmail", s.Run("show RatePlane"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", ConsoleOf(() => s.Run("click Button_RateUs")));
        Assert.True(Archive.GetIsRateUs());
        Assert.Equal(UIType.UnKnown, UI.GetCurrentHTTPUIType());
    }

    [Fact]
    public void LeaderBoardListsTheCoinStatisticWithThePlayersOwnRow()
    {
        var s = Lobby();
        // Fetching the global coin board directly fills SelfGlobalRank before the window opens.
        PlayFabManager.instance.GetLeaderboardForUserCharacters("GlobalCoinLeaderBoard");
        s.Run("wait 0.1");
        Assert.True(Data.SelfGlobalRank > 0);   // the login put the player's coins on the board
        Data.AddCoinNum(100000000);   // far above every other account of the run
        s.Run("click Button_Rank");
        s.Run("wait 0.5");
        string name = Data.GetSelfPlayFabInfo().displayName, coins = Data.CurrentCoinNum.ToString();
        string top = s.Run("show Top1");
        Assert.Contains($"Text_DisplayName  [text=\"{name}\"]", top);
        Assert.Contains($"Text_RankItemCount  [text=\"{coins}\"]", top);
        string self = s.Run("show SelfRankItem");
        Assert.Contains("Text_LeaderBoardCount_Self  [text=\"1\"]", self);
        Assert.Contains($"Text_RankItemCount_Self  [text=\"{coins}\"]", self);

        // Without a login country the Country tab is drawn with the UIGray material. Clicking it
        // keeps Global selected and the same list.
        Assert.Equal("UIGray", Shell.Find("Tab_Country").GetComponent<Image>().material.name);
        s.Run("click Button_Country");
        Assert.Contains("Button_Global  [button] [sprite=TabSelected]", s.Run("show LeaderBoard"));
        Assert.Contains($"[text=\"{name}\"]", s.Run("show Top1"));
    }

    [Fact]
    public void CountryTabListsThePlayersOfTheLoginCountryUnderItsStatistic()
    {
        // A login country of US shows its flag in the top bar and enables the Country tab. The
        // player then tops that list with the US flag, and SelfCountryRank becomes 1.
        var s = Lobby(country: "US");
        Assert.Contains("Image_CountryImg  [sprite=US]", s.Run("show TopBar"));
        s.Run("click Button_Rank");
        s.Run("click Button_Country");
        s.Run("wait 0.5");
        Assert.Contains("Button_Country  [button] [sprite=TabSelected]", s.Run("show LeaderBoard"));
        string top = s.Run("show Top1");
        Assert.Contains($"Text_DisplayName  [text=\"{Data.GetSelfPlayFabInfo().displayName}\"]", top);
        Assert.Contains($"Text_RankItemCount  [text=\"{Data.CurrentCoinNum}\"]", top);
        Assert.Contains("Image_Country  [sprite=US]", top);
        Assert.Contains("Text_LeaderBoardCount_Self  [text=\"1\"]", s.Run("show SelfRankItem"));
        Assert.Equal(1, Data.SelfCountryRank);
    }

    [Fact]
    public void OfflineTheDuelButtonGivesANoticeWithOnlyItsSureButton()
    {
        // An offline start first shows a notice closed with Button_SureOffline. After that, the
        // duel button gives a disconnect notice with Sure alone.
        var s = TestGame.Start(online: false);
        s.Run("wait 6");
        s.Run("click Button_SureOffline");
        s.Run("wait 3");
        s.Run("click Button_SingleNetMode");
        string notice = s.Run("show CommonSecondLevelMenu");
        Assert.Contains("Disconnect. Please check the network.", notice);
        Assert.DoesNotContain("Button_Quit", notice);
        Assert.Equal(0, Shell.Find("Button_Sure").GetComponent<RectTransform>().anchoredPosition.x);
        s.Run("click Button_Sure");
        // Closing the notice leaves the Offline popup on the HTTP layer while the lobby stays the
        // front window.
        Assert.Equal(UIType.Offline, UI.GetCurrentHTTPUIType());
        Assert.Equal(UIType.GameLobby, UI.GetCurrentUIType());
    }

    [Fact]
    public void BackKeyTwiceWithinHalfASecondQuits()
    {
        var s = Lobby();
        // The second press comes 0.6 s after the first, past the half second, so it does not quit.
        // The third press follows at once, and it does.
        s.Run("key escape");
        s.Run("wait 0.6");
        s.Run("key escape");
        Assert.False(s.Finished);
        s.Run("key escape");
        Assert.True(s.Finished);
    }

    [Fact]
    public void PauseAndResumeRecordTheTimeSpentInTheBackground()
    {
        Lobby();
        Engine.Pause(true);
        // Pausing stores the current time under GameRunInBackGround; the range allows up to two
        // seconds of clock drift.
        int paused = PlayerPrefs.GetInt("GameRunInBackGround", 0);
        Assert.InRange(paused, Now - 2, Now);
        PlayerPrefs.SetInt("GameRunInBackGround", paused - 90);   // as if 90 s went by
        Engine.Pause(false);
        // Resuming takes the stored time from now, about 90 s here, or up to 92 if the clock ticks
        // meanwhile. It then resets the key to 0.
        Assert.InRange(LoadingOnces.Instance._runInBackGroundTime, 90, 92);
        Assert.Equal(0, PlayerPrefs.GetInt("GameRunInBackGround", -1));
        Engine.Pause(false);   // a resume with no pause recorded
        Assert.Equal(0, LoadingOnces.Instance._runInBackGroundTime);
    }
}
