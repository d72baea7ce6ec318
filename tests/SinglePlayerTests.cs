/*
 * Drives the single-player flow through the text commands of a Shell. Map and Play seed the
 * archive's frontier level and medals, open the level map and, for Play, start the match from the
 * briefing. Shoot then holds and releases the fire surface. Most checks read rendered UI trees by
 * "show" or read score counters on GameManager, while a few build objects by hand on a bare
 * engine. Static singletons such as GamePlayData and ArchiveData carry the state that one step
 * sets and a later step asserts on.
 */
using SUNNY.UFrame;
using UnityEngine;
using Xunit;

/// <summary>The single-player jobs: the level map, the briefing, the match and its result.</summary>
public class SinglePlayerTests
{
    /// <summary>
    /// Shared play counters such as hearts, props, mode and levels, which the tests both set and
    /// assert on.
    /// </summary>
    static GamePlayData Data => GamePlayData.Instance;
    /// <summary>
    /// Path prefix of the first level group's buttons; the level number is appended after '#', so
    /// Level + 3 names the third button.
    /// </summary>
    const string Level = "SingleLevelGroup1(Clone)/Levels/Button_Level(Clone)#";

    // The lobby's level map, with `level` as the frontier level and the medals stored so far.
    static Shell Map(int level = 1, string medals = "")
    {
        var s = TestGame.Start();
        s.Run("wait 6");
        // The frontier and the medal string are written after the wait that brings the lobby up
        // and before the map button is clicked. A string such as "1,3" gives level 1 gold (1) and
        // level 2 bronze (3), as the first test shows.
        ArchiveData.GetInstance().SetLocalLevelIndex(level);
        ArchiveData.GetInstance().SetSingleLevelStarState(medals);
        s.Run("click Button_SingleFightMode");
        s.Run("wait 0.5");
        return s;
    }

    // The match of that level, started from its briefing.
    static Shell Play(int level)
    {
        // Clicking the level button opens its briefing, Button_Fight starts the match, and the
        // wait lets the match come up before any shot.
        var s = Map(level);
        s.Run("click " + Level + level);
        s.Run("click Button_Fight");
        s.Run("wait 2");
        return s;
    }

    // Holds the fire surface until the gun is loaded, releases, and waits for the next shot.
    static void Shoot(Shell s)
    {
        s.Run("down DragSurface");
        s.Run("wait 2.2");
        s.Run("up DragSurface");
        s.Run("wait 4");
    }

    /// <summary>
    /// The local player, whose transform yaw shows where the gun points.
    /// </summary>
    static LocalPlayer Player => GameManager.Instance.selfPlayer;

    [Fact]
    public void MapShowsPassedLevelsWithTheirMedalsTheCurrentOneOpenAndLaterOnesLocked()
    {
        // With frontier 3 and medals "1,3", level 1 is passed with gold, level 2 with bronze,
        // level 3 is current with a yellow number and no medal, and level 4 is locked. The second
        // group's first level is locked as well.
        var s = Map(3, "1,3");
        Assert.Equal("Button_Level(Clone)  [button]\n  Image_Line  [sprite=Line]\n  Image_Line(Clone)  [sprite=Line]\n" +
            "  Image_LevelState  [sprite=LevelPassed]\n  Numbers\n    Image_Number  [sprite=WhiteNum_1]\n  Image_Star  [sprite=MedalGold]\n",
            s.Run("show " + Level + 1));
        Assert.Contains("Image_Star  [sprite=MedalBronze]", s.Run("show " + Level + 2));
        Assert.Equal("Button_Level(Clone)  [button]\n  Image_Line  [sprite=GrayLine]\n  Image_LevelState  [sprite=LevelCurrent]\n" +
            "  Numbers\n    Image_Number  [sprite=YellowNum_3]\n", s.Run("show " + Level + 3));
        Assert.Equal("Button_Level(Clone)  [button]\n  Image_Line  [sprite=GrayLine]\n  Image_LevelState  [sprite=LevelLocked]\n" +
            "  Image_Lock  [sprite=Lock]\n", s.Run("show " + Level + 4));
        Assert.Contains("Image_LevelState  [sprite=LevelLocked]", s.Run("show SingleLevelGroup2(Clone)/Levels/Button_Level(Clone)#1"));

        // A locked level only plays its animation; the open one brings its briefing.
        s.Run("click " + Level + 4);
        Assert.Equal("LockBtnAnimation", Shell.Find(Level + 4).GetComponentInChildren<Animator>().state);
        Assert.Null(Shell.Find("SingleLevelChoose"));
        s.Run("click " + Level + 3);
        // The briefing lists level 3's five bullets and its bronze, silver and gold targets of 25,
        // 35 and 45 rings.
        Assert.Equal("SingleLevelChoose\n  Text_LevelName  [text=\"Level 3\"]\n  Text_FightTarget  [text=\"Bullets: 5\"]\n" +
            "  Text_FronzeTarget  [text=\"25 rings\"]\n  Text_SilverTarget  [text=\"35 rings\"]\n  Text_GoldTarget  [text=\"45 rings\"]\n" +
            "  Button_Fight  [button]\n  Button_Close  [button]\n", s.Run("show SingleLevelChoose"));
    }

    [Fact]
    public void MapPagesToThePageOfTwentyThatHoldsTheCurrentLevel()
    {
        // Levels are paged by twenty: frontier 20 still sits on page 0 and frontier 21 on page 1.
        // Pop closes the map, so clicking the mode button again reopens it with the new frontier.
        var s = Map(20);
        Assert.Equal(0, Shell.Find("SingleRect").GetComponent<PageView>().CurrentPage);
        UIMainController.GetInstance().Pop();
        ArchiveData.GetInstance().SetLocalLevelIndex(21);
        s.Run("click Button_SingleFightMode");
        Assert.Equal(1, Shell.Find("SingleRect").GetComponent<PageView>().CurrentPage);
    }

    [Fact]
    public void PlayNeedsAHeartOrAStaminaPropElseTheDialogOffersTheShop()
    {
        var s = Map();
        s.Run("click " + Level + 1);
        // With no heart and no stamina prop, Fight only raises the dialog; its Sure button opens
        // the shop and no match is created.
        Data.RedHeartNum = 0;
        Data.StaminPropNum = 0;
        s.Run("click Button_Fight");
        Assert.Contains("Text_Content  [text=\"No hearts left. Get stamina in the shop?\"]", s.Run("show CommonSecondLevelMenu"));
        s.Run("click Button_Sure");
        Assert.NotNull(Shell.Find("ShopPlane"));
        Assert.Null(Shell.Find("GameManager"));

        // A stamina prop is enough, and neither it nor a heart is spent at the start.
        Data.StaminPropNum = 1;
        // Button_Fight is still reachable after the shop. Starting sets Single mode and target
        // level 1 but leaves both counters at 0 and 1.
        s.Run("click Button_Fight");
        s.Run("wait 1");
        Assert.NotNull(Shell.Find("GameManager"));
        Assert.Equal(GameMode.Single, Data.GetGameMode());
        Assert.Equal(1, Data.TargetLocalLevelIndex);
        Assert.Equal(0, Data.RedHeartNum);
        Assert.Equal(1, Data.StaminPropNum);
    }

    [Fact]
    public void AShotScoresTheRingItHitsAndADragWhileHeldTurnsTheAimOffTheTarget()
    {
        var s = Play(1);
        // Level 1 starts with no wind, shown as 0.0.
        Assert.Contains("Text_WindPower  [text=\"0.0<size=23>ms</size> \"]", s.Run("show WindPowerTips"));
        Shoot(s);
        // A straight shot hits the ten ring: score 10 of level 1's target of 40, with one of five
        // bullets used.
        Assert.Contains("Text_NowScore  [text=\"10/40\"]\n  Text_BulletNum  [text=\"4/5\"]", s.Run("show LocalSniperTop"));
        Assert.Contains("Image_SingleBit  [sprite=Num_1]\n    Image_TenBit  [sprite=Num_0]", s.Run("show ScorePoint"));

        s.Run("down DragSurface");
        // Dragging 300 to the right while the surface is held turns the player's yaw to between 8
        // and 20 degrees, which misses the target.
        s.Run("drag DragSurface 300 0");
        s.Run("wait 2.2");
        Assert.InRange(Player.transform.eulerAngles.y, 8f, 20f);
        s.Run("up DragSurface");
        s.Run("wait 2.5");
        // The miss shows MissTips. The score stays 10 while the bullets fall to 3, and the yaw is
        // put back to 0 for the next shot.
        Assert.NotNull(Shell.Find("MissTips"));
        s.Run("wait 2");
        Assert.Contains("Text_NowScore  [text=\"10/40\"]\n  Text_BulletNum  [text=\"3/5\"]", s.Run("show LocalSniperTop"));
        Assert.Equal(0f, Player.transform.eulerAngles.y);
    }

    [Fact]
    public void RingsScoreTenAtTheCentreFewerOutwardAndNothingOffTheTarget()
    {
        var s = Play(1);   // the target's face is 16.79 ahead of the camera
        // Totals are cumulative: 10 at the centre, 16 after a ring worth 6 at x = 0.5, and still
        // 16 when x = 2 misses the face.
        foreach (var (x, total) in new[] { (0f, 10), (0.5f, 16), (2f, 16) })
        {
            s.Run("down DragSurface");
            s.Run("wait 2.2");
            // The yaw is set after loading so the shot lands x to the side: atan(x / 16.79) in
            // degrees, about 1.71 for x = 0.5 and about 6.8 for x = 2.
            Player.transform.localEulerAngles = new Vector3(0, (float)(System.Math.Atan(x / 16.79) * 180 / System.Math.PI), 0);
            s.Run("up DragSurface");
            s.Run("wait 4");
            Assert.Equal(total, GameManager.Instance.TotalHittedRingNumber);
        }
    }

    [Fact]
    public void ABulletPopsABalloonOnItsWayAndScoresTheRingBehindIt()
    {
        var s = Play(1);
        var balloon = new GameObject("Balloon");
        balloon.AddComponent<BalloonTarget>();
        var skin = new GameObject("Skin");
        skin.transform.SetParent(balloon.transform);
        // The skin stands 8 units short of the target's root on z with a thin 5 by 5 collider, so
        // a straight shot passes through it first.
        skin.transform.position = GameManager.Instance.targetModelRootTransform.position - new Vector3(0, 0, 8);
        skin.AddComponent<BoxCollider>().size = new Vector3(5, 5, 0.1f);
        skin.AddComponent<SniperBallon>();
        Shoot(s);
        // The hit deactivates the skin, yet the bullet still scores the centre ring's 10.
        Assert.False(skin.activeSelf);
        Assert.Equal(10, GameManager.Instance.TotalHittedRingNumber);
    }

    [Fact]
    public void AFallingBalloonIsRemovedBelowItsFloorAndCountedOff()
    {
        TestGame.BootEngine();
        var spawner = new GameObject("Spawner");
        var model = new GameObject("Model");
        model.transform.SetParent(spawner.transform);
        // The model's floor is y = -1, and the spawner is given a single target position at the
        // origin.
        model.AddComponent<BallonTarget>().minTargetYPosition = -1;
        var down = spawner.AddComponent<SelfDownTarget>();
        down.targetPosition.Add(Vector3.zero);
        Engine.Run(0.3f);
        // After 0.3 s one balloon is counted. After another second the count is back to 0 and the
        // spawner holds a single child.
        Assert.Equal(1, down.targetNum);
        Engine.Run(1);
        Assert.Equal(0, down.targetNum);
        Assert.Equal(1, spawner.transform.childCount);
    }

    [Fact]
    public void AnEffectShownWhilePausedRunsOnTheRealTimeSinceItWasShown()
    {
        TestGame.BootEngine();
        Engine.Run(5);
        // Game time is stopped before the effect exists, so only real time can move the particle
        // on.
        Time.timeScale = 0;
        var effect = new GameObject("Effect");
        var particle = effect.AddComponent<ParticleSystem>();
        effect.AddComponent<RealTimeParticle>();
        Engine.Run(0.5f);
        // Half a second of real time gives a particle time near 0.5.
        Assert.InRange(particle.time, 0.4f, 0.6f);
        effect.SetActive(false);
        Engine.Run(5);
        // The five seconds spent inactive are not added: after another half second shown, the time
        // is near 1.0, not 6.
        effect.SetActive(true);
        Engine.Run(0.5f);
        Assert.InRange(particle.time, 0.9f, 1.1f);
    }

    [Fact]
    public void TheFigureScoresTwelveForTheHeadCentreThreeAndOneAroundItAndItsChestByRing()
    {
        Play(4);
        // Level 4's target is a figure. Setting HitPoint scores at once, so the total can be read
        // straight after.
        var figure = (HumanHitTarget)HitTarget.instance;
        Vector3 head = figure.circleTransform[1].position, chest = figure.circleTransform[0].position;
        // circleTransform[1] is the head centre and [0] the chest. Running totals: 12 at the head
        // centre, +3 at 0.05 to the side (15), +1 at 0.07 above (16), +8 for 0.3 off the chest
        // (24), and nothing at 1.22 off it (24).
        foreach (var (point, total) in new[] { (head, 12), (head + new Vector3(0.05f, 0, 0), 15), (head + new Vector3(0, 0.07f, 0), 16),
            (chest + new Vector3(0.3f, 0, 0), 24), (chest + new Vector3(1.22f, 0, 0), 24) })
        {
            figure.HitPoint = point;
            Assert.Equal(total, GameManager.Instance.TotalHittedRingNumber);
        }
    }

    [Fact]
    public void WindFromTheLevelsRangeBendsTheShotUntilTheNoWindPropTakesItForOneShot()
    {
        var s = Play(3);   // 30 m, wind 0.5 to 1
        // windPower2UI is the drawn value, and the player's wind vector carries it, signed, on
        // both x and y.
        float w = GameManager.Instance.windPower2UI;
        Assert.InRange(w, 0.5f, 1f);
        Assert.Contains("Text_WindPower  [text=\"" + w.ToString("f1") + "<size=23>ms</size> \"]", s.Run("show WindPowerTips"));
        Vector3 wind = Player.gunFireInstance.WindPower;
        Assert.Equal(w, Mathf.Abs(wind.x));
        Assert.Equal(w, Mathf.Abs(wind.y));
        Shoot(s);
        // With the wind, the straight shot drifts and scores 8 or 9 rather than 10.
        Assert.InRange(GameManager.Instance.TotalHittedRingNumber, 8, 9);

        Data.NoWindPropNum = 2;
        s.Run("click Button_NoWind");
        // Two clicks spend only one of the two props; the second has no effect while the first is
        // in force.
        s.Run("click Button_NoWind");
        Assert.Equal(1, Data.NoWindPropNum);
        Assert.Equal(Vector3.zero, Player.gunFireInstance.WindPower);
        Assert.Contains("Text_WindPower  [text=\"0.0<size=23>ms</size> \"]", s.Run("show WindPowerTips"));
        int before = GameManager.Instance.TotalHittedRingNumber;
        Shoot(s);
        Assert.Equal(before + 10, GameManager.Instance.TotalHittedRingNumber);
        // After the calm shot scores a full 10, the wind is drawn again and the prop can be used
        // again, so the third click spends the last one.
        Assert.InRange(GameManager.Instance.windPower2UI, 0.5f, 1f);   // drawn again for the next shot
        s.Run("click Button_NoWind");
        Assert.Equal(0, Data.NoWindPropNum);
    }

    [Fact]
    public void TheEnlargePropBringsTheTargetHalfwayForOneShotOnce()
    {
        var s = Play(2);   // 50 m: the target stands at z 26.6
        Transform target = GameManager.Instance.targetModelRootTransform;
        Assert.Equal(26.6f, target.position.z, 3);
        Data.EnlargePropNum = 2;
        s.Run("click Button_Big");
        // As with the wind prop, the second click spends nothing. The target moves to half its
        // distance, 13.3, and the land marks shrink to half depth; after the one shot, both return
        // to 26.6 and 1.
        s.Run("click Button_Big");
        Assert.Equal(1, Data.EnlargePropNum);
        Assert.Equal(13.3f, target.position.z, 3);
        Assert.Equal(0.5f, LandMarks.instace.transform.localScale.z);
        Shoot(s);
        Assert.Equal(10, GameManager.Instance.TotalHittedRingNumber);
        Assert.Equal(26.6f, target.position.z, 3);
        Assert.Equal(1f, LandMarks.instace.transform.localScale.z);
    }

    [Fact]
    public void LeavingCostsAHeartOnlyAfterTheConfirm()
    {
        var s = Play(1);
        var plane = GamingPlane.Instance;
        int hearts = Data.RedHeartNum;
        s.Run("click Button_Leave");
        Assert.Contains("Text_Content  [text=\"Quitting costs one heart. Quit this level?\"]", s.Run("show CommonSecondLevelMenu"));
        // Button_Quit dismisses the dialog without spending. Only Sure after a second Leave spends
        // the heart and returns to the lobby with the match gone.
        s.Run("click Button_Quit");
        Assert.Equal(hearts, Data.RedHeartNum);
        s.Run("click Button_Leave");
        s.Run("click Button_Sure");
        s.Run("wait 1");
        Assert.Equal(hearts - 1, Data.RedHeartNum);
        Assert.NotNull(Shell.Find("GameLobby"));
        Assert.Null(Shell.Find("GameManager"));
        // The closed match screen hears no more timeout warnings.
        var tips = EventDispatcher.GetInstance().GetEventManagerInstance.EventDict["On_Player_time_out_tips"];
        Assert.DoesNotContain(tips == null ? new System.Delegate[0] : tips.GetInvocationList(), d => d.Target == (object)plane);
    }

    [Fact]
    public void InAMatchTheStaminaPropWithFullHeartsSaysSoAndAReplacedWindowPopsBackToThePackage()
    {
        var s = Play(1);
        // Hearts are set to 5, which the stamina prop treats as full, so it only raises the dialog
        // and all three props stay.
        Data.RedHeartNum = 5;
        Data.StaminPropNum = 3;
        s.Run("click Button_Equip");
        s.Run("click Toggle_Prop");
        s.Run("click PackPropItem_Stamina");
        Assert.Contains("Your hearts are full.", s.Run("show CommonSecondLevelMenu"));
        Assert.Equal(3, Data.StaminPropNum);

        var ui = UIGameController.GetInstance();
        // Replace swaps the package window for Set, and closing Set brings back Package, the
        // window it replaced.
        ui.Replace(UIType.Set);
        Assert.Equal(UIType.Set, ui.GetCurrentUIType());
        s.Run("click Set/Content/Button_Close");
        Assert.Equal(UIType.Package, ui.GetCurrentUIType());
        Assert.NotNull(Shell.Find("Package"));
    }

    [Fact]
    public void AWinEndsAtTheTargetScoreShowsItsMedalOpensTheNextLevelAndNextGoesThere()
    {
        var s = Play(2);   // 6 bullets; the level ends at 50
        // Five shots of 10 reach the end score of 50 with one of six bullets unused, so the match
        // ends at the score, not when the bullets run out.
        for (int i = 0; i < 5; i++) Shoot(s);
        Assert.Contains("Text_BulletNum  [text=\"1/6\"]", s.Run("show LocalSniperTop"));
        string result = s.Run("show SingleSettlement");
        Assert.Contains("Text_Win  [text=\"Victory\"]", result);
        Assert.Contains("Text_Score  [text=\"50\"]", result);
        Assert.Contains("Image_WinMedal  [sprite=GoldMedal]", result);
        Assert.Contains("Text_Next  [text=\"Next\"]", result);
        // The frontier moves to 3 and the stored medals read {0, 1}: level 1 has none, since Map
        // seeded an empty string, and level 2 has gold.
        Assert.Equal(3, Data.CurrentSingleLevel);
        Assert.Equal(new System.Collections.Generic.List<int> { 0, 1 }, Data.SingleLevelStarTypeList);

        // After a win, Button_Next opens level 3's briefing, and the map now shows it as current.
        s.Run("click Button_Next");
        s.Run("wait 1");
        Assert.Contains("Text_LevelName  [text=\"Level 3\"]", s.Run("show SingleLevelChoose"));
        Assert.Contains("Image_LevelState  [sprite=LevelCurrent]", s.Run("show " + Level + 3));
    }

    [Fact]
    public void ALossSpendsAHeartContinuePlaysTheLevelAgainAndReturnGoesToTheLobby()
    {
        var s = Play(1);
        int hearts = Data.RedHeartNum;
        for (int i = 0; i < 5; i++) GameManager.Instance.AddHittedRingNumber(3);   // 15, under bronze's 20
        // The wait lets the match end after the fifth bullet. Losing spends one heart at once and
        // keeps the frontier at 1.
        s.Run("wait 4");
        string result = s.Run("show SingleSettlement");
        Assert.Contains("Text_Lose  [text=\"Failed\"]", result);
        Assert.Contains("Text_SpentHeart", result);
        Assert.Contains("Text_Continue  [text=\"Continue\"]", result);
        Assert.Equal(hearts - 1, Data.RedHeartNum);
        Assert.Equal(1, Data.CurrentSingleLevel);

        // After a loss, the same button reads Continue and restarts level 1 at 0/40 with all 5
        // bullets.
        s.Run("click Button_Next");
        s.Run("wait 1");
        Assert.Contains("Text_NowScore  [text=\"0/40\"]\n  Text_BulletNum  [text=\"5/5\"]", s.Run("show LocalSniperTop"));
        // A second loss with five zero-ring hits spends another heart, two in all, and Return
        // leads to the lobby.
        for (int i = 0; i < 5; i++) GameManager.Instance.AddHittedRingNumber(0);
        s.Run("wait 4");
        s.Run("click Button_Return");
        s.Run("wait 1");
        Assert.NotNull(Shell.Find("GameLobby"));
        Assert.Equal(hearts - 2, Data.RedHeartNum);
    }

    [Fact]
    public void TheMedalFollowsTheScoreTheBestIsKeptAndOnlyTheFrontierLevelOpensTheNext()
    {
        var s = TestGame.Start();
        s.Run("wait 6");
        // Settlement.Init is called directly with level 1's info. Each row gives the score, the
        // medal sprite shown and the value stored for level 1.
        var settlement = UIWindowManager.GetInstance().GetWindow(UIType.Settlement).GetComponent<Settlement>();
        var level1 = Data.level2LevelInfo[1];   // bronze 20, silver 30, gold 40
        // Stored values run 1 for gold, 2 for silver and 3 for bronze, so lower is better. Score
        // 29 is under silver's 30 and stores 3, 30 stores 2, and 40 stores 1. Score 35 shows
        // silver, but the 1 from the gold is kept.
        foreach (var (score, medal, stored) in new[] { (29, "BronzeMedal", 3), (30, "SilverMedal", 2), (40, "GoldMedal", 1), (35, "SilverMedal", 1) })
        {
            settlement.Init(new LocalSettlementInfo { isWin = true, getScore = score, localGameLevelInfo = level1 });
            Assert.Equal(medal, GameUtility.FindDeepChild<UnityEngine.UI.Image>(settlement.gameObject, "Image_WinMedal").sprite.name);
            Assert.Equal(stored, Data.SingleLevelStarTypeList[0]);
        }

        Data.TargetLocalLevelIndex = 1;
        // From a fresh start, AddLocalLevelIndex moves the frontier only when the played level is
        // the frontier: playing 1 gives 2, playing 1 again leaves 2, and playing 6 from frontier 6
        // leaves 6.
        Data.AddLocalLevelIndex();
        Assert.Equal(2, Data.CurrentSingleLevel);
        Data.AddLocalLevelIndex();   // level 1 again: already passed
        Assert.Equal(2, Data.CurrentSingleLevel);
        ArchiveData.GetInstance().SetLocalLevelIndex(6);
        Data.TargetLocalLevelIndex = 6;
        Data.AddLocalLevelIndex();   // the last level
        Assert.Equal(6, Data.CurrentSingleLevel);
    }
}
