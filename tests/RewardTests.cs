/*
 * Exercises the lobby's reward screens through the TestGame shell, comparing coin, diamond and
 * stamina counts in GamePlayData before and after each claim. Time-gated rewards are moved by
 * rewriting stored dates in ArchiveData or PlayerPrefs instead of waiting. Examples are a sign-in
 * date on another day of the week, or a free-coin time 3601 s back. Purchases and social sign-in
 * go through test hooks that let the next purchase succeed or supply canned request lists.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>The reward jobs from the lobby: daily sign-in, lucky wheel, free coins, mail.</summary>
public class RewardTests
{
    static GamePlayData Data => GamePlayData.Instance;

    // The lobby, with the daily wheel that pops over it closed (or left open).
    // A day of this week other than today: how tests move the stored sign-in date "a day back".
    static DateTime OtherDayThisWeek() => DateTime.Now.AddDays(DateTime.Now.DayOfWeek == DayOfWeek.Monday ? 1 : -1);

    static void OpenSignIn(Shell s)
    {
        // Button_LuckDraw opens the sign-in window, as the hub test's button list shows. The
        // one-second wait lets it finish opening.
        s.Run("click Button_LuckDraw");
        s.Run("wait 1");
    }

    [Fact]
    public void SignInGrantsTodaysItemOnceThenTheNextDayTheNext()
    {
        var s = Lobby();
        OpenSignIn(s);
        // The SignIn2 sprite marks the day that can be claimed now.
        Assert.Contains("Day1  [sprite=SignIn2]", s.Run("show Content"));
        int coins = Data.CurrentCoinNum;
        s.Run("click Button_Recieve");
        s.Run("wait 1");
        Assert.Contains("Text_Content  [text=\"500\"]", s.Run("show RecieveRewardPlane"));
        s.Run("click Button_Sure");
        // Coins change only after the reward popup's Sure, not on the claim click itself.
        Assert.Equal(coins + 500, Data.CurrentCoinNum);
        Assert.Contains("[text=\"Claimed\"]", s.Run("show Button_Recieve"));
        Assert.NotNull(Shell.Find("Button_Recieve").GetComponent<Image>().material);
        Assert.DoesNotContain("SignIn2", s.Run("show Content"));
        Assert.Contains("[text=\"1\"]", s.Run("show Image_Tips"));   // the "Daily Gift" mail is no longer due

        // A second claim on the same day opens no popup and adds nothing.
        s.Run("click Button_Recieve");
        s.Run("wait 1");
        Assert.Null(Shell.Find("RecieveRewardPlane"));
        Assert.Equal(coins + 500, Data.CurrentCoinNum);

        // Moving the stored date to another day of the week makes Day2 due once the window is
        // closed and reopened.
        ArchiveData.GetInstance().SetSignInDateTime(OtherDayThisWeek().ToString());
        s.Run("click Button_Close");
        OpenSignIn(s);
        Assert.Contains("Day2  [sprite=SignIn2]", s.Run("show Content"));
        Assert.Contains("[text=\"Claim\"]", s.Run("show Button_Recieve"));
    }

    [Fact]
    public void FlaggedDayAddsItsExtraRewardsAndANewWeekStartsOver()
    {
        var s = Lobby();
        // Six days claimed and a previous day stamped make Day7 due. It grants extra rewards, each
        // in its own popup.
        ArchiveData.GetInstance().SetSignInDayNum(6);
        ArchiveData.GetInstance().SetSignInDateTime(OtherDayThisWeek().ToString());
        int coins = Data.CurrentCoinNum, diamonds = Data.CurrentDiamondNum, stamina = Data.StaminPropNum;
        OpenSignIn(s);
        Assert.Contains("Day7  [sprite=SignIn2]", s.Run("show Content"));
        s.Run("click Button_Recieve");
        var shown = Enumerable.Range(0, 3).Select(_ =>
        {
            s.Run("wait 1");
            string popup = s.Run("show Image_MiddleContent");
            s.Run("click Button_Sure");
            // Pulls the sprite name and the number on the following line from each popup. Three
            // popups are read and closed in turn, giving the order Diamond, Coin, Prop_Stamina.
            return Regex.Match(popup, "sprite=(\\w+)[^\\n]*\\n.*text=\"(\\d+)\"").Groups.Cast<Group>().Skip(1).Select(g => g.Value);
        }).Select(p => string.Join(" ", p)).ToArray();
        Assert.Equal(new[] { "Diamond 10", "Coin 5000", "Prop_Stamina 20" }, shown);
        Assert.Equal((coins + 5000, diamonds + 10, stamina + 20), (Data.CurrentCoinNum, Data.CurrentDiamondNum, Data.StaminPropNum));

        // Seven days back always falls in an earlier week, so the run restarts at Day1 with a
        // count of 0.
        ArchiveData.GetInstance().SetSignInDateTime(DateTime.Now.AddDays(-7).ToString());
        s.Run("click Button_Close");
        OpenSignIn(s);
        Assert.Contains("Day1  [sprite=SignIn2]", s.Run("show Content"));
        Assert.Equal(0, SignInManager.GetInstance().GetSignInNum());
    }

    [Fact]
    public void TheSignInWeekStartsOnMonday()
    {
        TestGame.BootEngine();
        // (DayOfWeek + 6) % 7 counts the days since Monday. Sunday (0) gives 6, Monday (1) gives 0
        // and Wednesday (3) gives 2, so this is this week's Monday at midnight.
        DateTime monday = DateTime.Now.Date.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7));
        var archive = ArchiveData.GetInstance();
        var signIn = SignInManager.GetInstance();
        archive.SetSignInDayNum(3);
        archive.SetSignInDateTime(monday.ToString());
        signIn.CheckIsNeedCleanSignData();
        Assert.Equal(3, signIn.GetSignInNum());
        // One minute before Monday midnight is last week, so the stored count of 3 is cleared.
        archive.SetSignInDateTime(monday.AddMinutes(-1).ToString());
        signIn.CheckIsNeedCleanSignData();
        Assert.Equal(0, signIn.GetSignInNum());
    }

    [Fact]
    public void DailyWheelSpinsOnceLockedWhileSpinningThenAnAdGivesAnother()
    {
        var s = Lobby(closeWheel: false);
        // The daily wheel is left open from the start, with its free spin on offer.
        Assert.Contains("One free spin every day!", s.Run("show DailyLuckDraw/LuckDrawResult"));
        s.Run("click DailyLuckDraw/Button_LuckDraw");
        s.Run("wait 0.5");
        // While the wheel spins, Quit is hidden, and the tab switch to the paid wheel is refused.
        Assert.Null(Shell.Find("LuckDraw/Button_Quit"));
        s.Run("click Button_LittleSpent");
        Assert.NotNull(Shell.Find("LuckDraw/DailyLuckDraw"));
        s.Run("wait 10");

        var won = Regex.Match(s.Run("show Text_RewardNum"), "You won ([\\d,]+) (Coins|Diamonds)!");
        int num = int.Parse(won.Groups[1].Value, NumberStyles.AllowThousands);
        bool coin = won.Groups[2].Value == "Coins";
        // The wheel's z rotation over 45° gives the sector of the eight. For example, 135° gives
        // sector 3, whose configured num must match the prize text.
        int index = (int)Math.Round(Shell.Find("DailyLuckDraw/LuckDrawItemParent").transform.localEulerAngles.z / 45f) % 8;
        Assert.Equal(num, Data._luckDrawDailyInfoList[index].num);   // the wheel stopped on the prize
        int before = coin ? Data.CurrentCoinNum : Data.CurrentDiamondNum;
        s.Run("click Button_Recieve");
        s.Run("wait 1");
        s.Run("click Button_Sure");
        // The prize goes to coins or diamonds as the text says. Quit returns, and the daily spin
        // is no longer due.
        Assert.Equal(before + num, coin ? Data.CurrentCoinNum : Data.CurrentDiamondNum);
        Assert.NotNull(Shell.Find("LuckDraw/Button_Quit"));
        Assert.False(GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw());

        s.Run("click Button_Daily");
        s.Run("wait 1");
        // A second free spin is refused, and the wheel stays idle with Quit shown. Watching the ad
        // starts a spin.
        s.Run("click DailyLuckDraw/Button_LuckDraw");
        Assert.NotNull(Shell.Find("LuckDraw/Button_Quit"));   // no second free spin today
        s.Run("click Button_WatchVideo");
        s.Run("wait 0.5");
        Assert.Null(Shell.Find("LuckDraw/Button_Quit"));
        s.Run("wait 10");
        Assert.Contains("You won", s.Run("show Text_RewardNum"));
    }

    [Fact]
    public void PaidWheelSpinsOnlyOncePaid()
    {
        var s = Lobby(closeWheel: false);
        // The first paid spin fails its purchase, shows "Buy Failed!" and does not spin. The hook
        // then lets the next purchase succeed, and the spin runs.
        s.Run("click Button_LittleSpent");
        s.Run("wait 0.5");
        s.Run("click LowerSpentLuckDraw/Button_LuckDraw");
        s.Run("wait 1");
        Assert.Contains("Buy Failed!", s.Run("show CommonSecondLevelMenu"));
        Assert.NotNull(Shell.Find("LuckDraw/Button_Quit"));
        s.Run("click CommonSecondLevelMenu/Button_Sure");

        StandardPurchasingModule.LetNextPurchaseSucceedForTest();
        s.Run("click LowerSpentLuckDraw/Button_LuckDraw");
        s.Run("wait 1");
        Assert.Null(Shell.Find("LuckDraw/Button_Quit"));
        s.Run("wait 10");
        Assert.Contains("You won", s.Run("show LowerSpentLuckDraw/LuckDrawResult"));
    }

    [Fact]
    public void WheelPicksByWeightAndTheDailySpinReturnsOnANewDayAfterSix()
    {
        Lobby(closeWheel: false);
        var wheel = Shell.Find("DailyLuckDraw").GetComponent<LuckDrawTypePlane>();
        // Only sectors 1 and 7 carry weight, so 100 random picks must return both of them and
        // nothing else.
        var weights = Enumerable.Range(0, 8).Select(i => new LuckDrawInfo { weight = i == 1 || i == 7 ? 1 : 0 }).ToList();
        Assert.Equal(new[] { 1, 7 }, Enumerable.Range(0, 100).Select(_ => wheel.GetLuckDrawInfoByRandom(weights)).Distinct().OrderBy(i => i));

        ArchiveData.GetInstance().SetLuckDrawServerCoinConvertDate();
        Assert.False(GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw());
        // Spun a month ago (same day of the month) or at five this morning: due again from six o'clock.
        foreach (DateTime last in new[] { DateTime.Now.AddMonths(-1), DateTime.Now.Date.AddHours(5) })
        {
            // Whether the last spin was a month ago or at five this morning, the spin is due
            // exactly when the current hour is six or later.
            PlayerPrefs.SetInt("LuckDrawServerCoinConvertDate", GameUtility.ConvertDateTimeInt(last));
            Assert.Equal(DateTime.Now.Hour >= 6, GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw());
        }
    }

    [Fact]
    public void FreeCoinsOnceAnHourWithACountdownAndAnAdGivesMore()
    {
        var s = Lobby();
        s.Run("click Button_FreeCoin");
        s.Run("wait 1");
        // One claim gives 500 coins and starts an hour's countdown, shown as 01:00:00 or 00:5x:xx.
        // A second click during it adds nothing.
        Assert.Contains("Free coins are ready!", s.Run("show FreeReward"));
        int coins = Data.CurrentCoinNum;
        s.Run("click FreeReward/Button_FreeCoin");
        s.Run("wait 1");
        s.Run("click Button_Sure");
        Assert.Equal(coins + 500, Data.CurrentCoinNum);
        string view = s.Run("show FreeReward");
        Assert.Contains("Next free coins in", view);
        Assert.Matches("text=\"(01:00:00|00:5\\d:\\d\\d)\"", view);
        s.Run("click FreeReward/Button_FreeCoin");
        s.Run("wait 1");
        Assert.Equal(coins + 500, Data.CurrentCoinNum);

        // Watching the ad grants another 500 even while the countdown runs.
        s.Run("click Button_WatchVideo");
        s.Run("wait 1");
        s.Run("click Button_Sure");
        Assert.Equal(coins + 1000, Data.CurrentCoinNum);

        // Stamping the last claim 3601 s back makes the coins ready again at the next recheck of
        // the panel.
        PlayerPrefs.SetInt("LastRecieveFreeCoinTimeDate", GameUtility.ConvertDateTimeInt(DateTime.Now) - 3601);
        s.Run("wait 1.1");
        Assert.Contains("Free coins are ready!", s.Run("show FreeReward"));
    }

    [Fact]
    public void MailListsTheDueOffersOpensEachAndTheBadgeCountsThem()
    {
        var s = Lobby();
        // The badge counts the two due offers. No social gifts are listed because no one is signed
        // in.
        Assert.Contains("[text=\"2\"]", s.Run("show Image_Tips"));
        s.Run("click Button_Gift");
        s.Run("wait 1");
        string mail = s.Run("show EmailItemContent");
        Assert.Equal(2, Regex.Matches(mail, "EmailItem\\(Clone\\)").Count);   // no Facebook gifts: nobody is signed in
        Assert.Contains("Daily Gift", mail);
        Assert.Contains("Special Gift Box", mail);
        Assert.False(FaceBookManage.Get().IsLoggedIn);

        // The path matches the row drawn last, which is the gift box. Opening it drops the badge
        // to 1 and removes that row.
        s.Run("click EmailItem(Clone)/Button_RecieveGift");   // the row drawn last: the gift box
        s.Run("wait 1");
        Assert.NotNull(Shell.Find("GiftBox"));
        Assert.Contains("[text=\"1\"]", s.Run("show Image_Tips"));
        Assert.DoesNotContain("Special Gift Box", s.Run("show EmailItemContent"));
        s.Run("click GiftBox/Content/Button_Close");

        // The remaining row is the Daily Gift, which opens sign-in. The badge is then hidden, and
        // the reopened mail reads "No mail".
        s.Run("click EmailItem(Clone)/Button_RecieveGift");
        s.Run("wait 1");
        Assert.NotNull(Shell.Find("SignIn"));
        Assert.Null(Shell.Find("Image_Tips"));
        s.Run("click Button_Close");
        s.Run("click Button_Fight");
        s.Run("click Button_Gift");
        Assert.Contains("No mail", s.Run("show EmailPlane"));
    }

    /// <summary>
    /// Builds one entry shaped like an app request: id, data payload, message and a sender with id
    /// and name.
    /// </summary>
    static System.Collections.Generic.Dictionary<string, object> AppRequest(string id, string data, string from) =>
        new System.Collections.Generic.Dictionary<string, object> { ["id"] = id, ["data"] = data, ["message"] = "Hi", ["from"] = new System.Collections.Generic.Dictionary<string, object> { ["id"] = from, ["name"] = from } };

    [Fact]
    public void AFacebookGiftIsClaimedFromTheMailOnceAndAsksGoToTheRequests()
    {
        var s = Lobby();
        // There are three requests: a plain message, an ask for coins and a coin gift, and the
        // stub returns all three on every query.
        var pending = new System.Collections.Generic.List<object> { AppRequest("r1", "Hello", "Ann"), AppRequest("r2", "AskForCoins", "Bob"), AppRequest("r3", "SentCoins", "Cid") };
        // Signed in; the server keeps listing every request, as when a delete has not taken effect yet.
        Facebook.Unity.FB.SignInForTest((query, method) => new System.Collections.Generic.Dictionary<string, object> { ["data"] = query == "/me/apprequests" ? pending : new System.Collections.Generic.List<object>() });
        // A pause and resume makes the manager refetch the requests.
        s.Run("pause on");
        s.Run("pause off");   // a refresh on resume
        s.Run("wait 0.1");
        var manager = TelneDor.Services.SocialNetworking.Facebook.FacebookGiftsManager.Get();
        // Only the ask is kept as a request, and its sender counts as available.
        Assert.Equal(new[] { "r2" }, manager.Requests.Select(r => r.Id));
        Assert.True(manager.IsRequestAvailable("Bob"));

        int coins = Data.CurrentCoinNum;
        s.Run("click Button_Gift");
        s.Run("wait 1");
        // The coin gift is drawn as the first row, showing its sender, and claiming it adds 100
        // coins.
        Assert.Contains("Text_FromName  [text=\"Cid\"]", s.Run("show EmailItem(Clone)#1"));   // the gift alone, before the local offers
        s.Run("click EmailItem(Clone)#1/Button_RecieveGift");
        s.Run("wait 1");
        Assert.Equal(coins + 100, Data.CurrentCoinNum);
        s.Run("pause on");
        s.Run("pause off");
        s.Run("wait 0.1");
        // Even though the stub still lists the claimed gift, the refresh after the claim leaves
        // GiftList empty.
        Assert.Empty(manager.GiftList);
    }
}
