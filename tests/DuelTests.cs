/*
 * Drives the whole game through Shell command strings (wait, click, show, down, up, net off) from
 * the lobby into the stake picker, the match and the duel, then reads both the printed view trees
 * and the GamePlayData singleton that the game writes. Picker, Duel and PlayToResult build on each
 * other: Picker starts a fresh game, Duel goes on into the first stake's duel, and PlayToResult
 * loops half-second waits and fires a shot whenever the player's turn tip shows. Rules and Rounds
 * skip the UI and score rounds on a bare GamePlayData to check the win and reward arithmetic.
 * Tests that hook Engine.Updated or change the current culture undo it in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The duel jobs: stake picker, auto match, the duel against the computer and its result.</summary>
public class DuelTests
{
    /// <summary>
    /// Every assertion on coins, counts and the opponent reads this singleton after the commands
    /// have run.
    /// </summary>
    static GamePlayData Data => GamePlayData.Instance;

    /// <summary>
    /// Waits 6 s of startup; offline, it first clicks Button_SureOffline and waits 2 s before the
    /// single net mode button opens the stake picker.
    /// </summary>
    static Shell Picker(bool online = true)
    {
        var s = TestGame.Start(online);
        s.Run("wait 6");
        if (!online) { s.Run("click Button_SureOffline"); s.Run("wait 2"); }
        s.Run("click Button_SingleNetMode");
        return s;
    }

    [Fact]
    public void PickerShowsTheClassicLevelsAndAStakeNeedsMoreCoinsThanItself()
    {
        var s = Picker();
        string cards = s.Run("show LevelScrollRect");
        // The first card stakes 300 for a reward of 600, twice the stake.
        Assert.Contains("Item1\n    Text_Cost  [text=\"300\"]\n    Text_Reward  [text=\"600\"]", cards);
        Assert.Contains("Item5\n    Text_Cost  [text=\"5000\"]", cards);
        // On the first card only the right arrow exists; four steps right, with 0.3 s after each,
        // reach Item5, where the right arrow is gone as well.
        Assert.Equal("Button_GoRight  [button]\n", s.Run("show Button_GoRight"));
        Assert.StartsWith("no such object", s.Run("show Button_GoLeft"));
        for (int i = 0; i < 4; i++) { s.Run("click Button_GoRight"); s.Run("wait 0.3"); }
        Assert.StartsWith("no such object", s.Run("show Button_GoRight"));

        // 5000 coins for a stake of 5000: the dialog offers the shop.
        s.Run("click Item5");
        Assert.Contains("Not enough coins. Go to the shop?", s.Run("show CommonSecondLevelMenu"));
        s.Run("click Button_Quit");
        // 5000 coins exactly equal Item5's stake and are refused; one more coin makes 5001, so the
        // same click opens AutoMatch with the 10,000 reward and saves level index 5.
        Data.AddCoinNum(1);
        s.Run("click Item5");
        Assert.Contains("Text_RewardNumGray  [text=\"10,000\"]", s.Run("show AutoMatch"));
        Assert.Equal(5, ArchiveData.GetInstance().GetClassicLevelIndex());
    }

    [Fact]
    public void AWatchedAdEntersAStakeUnder600FreeOnlyOnItsOwnCard()
    {
        var s = Picker();
        // Item2 offers the free entry and Item3 does not.
        Assert.Contains("Button_FreeFightBtn", s.Run("show Item2"));
        Assert.DoesNotContain("Button_FreeFightBtn", s.Run("show Item3"));
        s.Run("click Item1/Button_FreeFightBtn");
        // After the free entry the balance reads 5300, 300 above the starting 5000, and the first
        // stake is the current level.
        Assert.Equal(5300, Data.CurrentCoinNum);
        Assert.Equal(1, Data.currentClassicLevelInfo.index);
        Assert.Contains("title_sence01", s.Run("show AutoMatch"));
    }

    [Fact]
    public void AutoMatchBringsTheComputerAfter10To14SecondsAndTakesTheStake()
    {
        var s = Picker();
        s.Run("click Item2");   // a side card: scrolls to it
        s.Run("wait 0.3");
        s.Run("click Item2");
        // Clicking the centred card connects at once; a room exists a second later.
        Assert.True(Photon.Pun.PhotonNetwork.IsConnected);
        s.Run("wait 1");
        Assert.NotNull(Photon.Pun.PhotonNetwork.CurrentRoom);
        s.Run("wait 8.8");
        // At 9.8 s the opponent's name is still empty; by 14.2 s it is filled, which brackets the
        // 10 to 14 s match time.
        Assert.Contains("Text_NetworkPlayeName  [text=\"\"]", s.Run("show AutoMatch"));
        s.Run("wait 4.4");
        string match = s.Run("show AutoMatch");
        var enemy = Data.GetNetworkMatchEnemyPlayerInfo();
        Assert.True(enemy.isAI);
        Assert.Contains("Text_NetworkPlayeName  [text=\"" + enemy.playerName + "\"]", match);
        Assert.Contains("Image_NetworkPlayerCountry  [sprite=" + enemy.countryCode + "]", match);
        Assert.Contains(enemy.countryCode, new[] { "US", "GB", "DE", "FR", "JP", "BR" });
        Assert.NotEqual(13, enemy.weaponId);   // weight 0 in the package table
        // 4500 is 5000 minus Item2's stake of 500, taken once the computer is matched; by then the
        // room is left and the leave button gone.
        Assert.Equal(4500, Data.CurrentCoinNum);
        Assert.Null(Photon.Pun.PhotonNetwork.CurrentRoom);
        Assert.DoesNotContain("Button_LeaveRoom", match);
        // Five seconds after the match the game scene is up in NetWorkFight mode.
        s.Run("wait 5");
        Assert.StartsWith("GameManager", s.Run("show GameManager"));
        Assert.Equal(GameMode.NetWorkFight, Data.GetGameMode());
    }

    [Fact]
    public void LeavingTheRoomBeforeTheMatchReturnsToThePicker()
    {
        var s = Picker();
        s.Run("click Item1");
        s.Run("wait 3");
        // Leaving before a match shows the loading tips and removes AutoMatch within a second.
        s.Run("click Button_LeaveRoom");
        Assert.Contains("GlobalLoadingTips", s.Run("show UIRootHelp"));
        s.Run("wait 1");
        Assert.DoesNotContain("AutoMatch", s.Run("show UIRootHelp"));
        // After 15 s no stake has been taken (5000), the picker is back and the opponent's name is
        // cleared.
        s.Run("wait 15");
        Assert.Equal(5000, Data.CurrentCoinNum);
        Assert.Contains("ClassicLevelChoose", s.Run("show UIRootFront"));
        Assert.Equal("", Data.GetNetworkMatchEnemyPlayerInfo().playerName);
    }

    /// <summary>From the picker into the duel of the first stake (300).</summary>
    static Shell Duel()
    {
        var s = Picker();
        s.Run("click Item1");
        // 19 s covers the longest match time of 14 s plus the 5 s until the game scene, as in the
        // auto match test.
        s.Run("wait 19");
        return s;
    }

    /// <summary>Plays until the result shows: on the player's turn in a duel still on, press, hold 3 s and release.</summary>
    static string PlayToResult(Shell s, System.Action<Shell> eachTick = null)
    {
        // 1000 ticks of at least 0.5 s bound the loop; without a result the exception carries the
        // whole view dump.
        for (int i = 0; i < 1000; i++)
        {
            eachTick?.Invoke(s);
            string judge = s.Run("show JudgeSettlement");
            // JudgeSettlement can exist with an empty title, which does not count as a result yet.
            if (judge.StartsWith("JudgeSettlement") && !judge.Contains("Text_JudgeTitle  [text=\"\"]")) return judge;
            bool on = GameManager.Instance.CurrentGameState != GameState.End;   // the turn tip stays after the last shot
            // A shot is a press on DragSurface held for 3 s, then released.
            if (on && s.Run("show TurnTips/Text_Tips").Contains("Your Turn")) { s.Run("down DragSurface"); s.Run("wait 3"); s.Run("up DragSurface"); }
            s.Run("wait 0.5");
        }
        throw new System.Exception("no result:\n" + s.Run("show"));
    }

    [Fact]
    public void ADuelIsPlayedFromTheLobbyToItsResult()
    {
        var s = Duel();
        int apart = 0;   // checks on which the computer's round score differs from its HUD's
        string judge = PlayToResult(s, t =>
        {
            var top = Object.FindObjectOfType<NetWorkSniperTop>();
            // Sampled once per tick, so one tick with the HUD behind the score counts.
            if (top != null && top.networkPlayerPoint != Data.OtherCurrentRoundScore) apart++;
        });
        Assert.Equal(0, apart);
        bool win = Data.GetIsSelfWin();
        Assert.Contains(win ? "You Win!" : "You Lose", judge);
        Assert.Contains("Round3", judge);
        // 4700 is 5000 minus the 300 stake; a win adds the 600 prize.
        Assert.Equal(4700 + (win ? 600 : 0), Data.CurrentCoinNum);
        Assert.Equal(1, Data.NetworkPlayNum);
        Assert.Equal(win ? 1 : 0, Data.NetworkWinNum);
        s.Run("wait 5");
        // Five seconds later the settlement shows the 600 on the winner's side.
        Assert.Contains((win ? "Text_SelfPlayerCostNum" : "Text_NetworkPlayerCostNum") + "  [text=\"600\"]", s.Run("show RealSettlement"));
        s.Run("click Button_DoubleReward");
        Assert.Contains("Text_Content  [text=\"500\"]", s.Run("show RecieveRewardPlane"));
        // The double reward adds 500 on top: 5200, or 5800 after a win.
        Assert.Equal(5200 + (win ? 600 : 0), Data.CurrentCoinNum);
        s.Run("click Button_ReplayAgainBtn");
        s.Run("wait 2");
        // Replaying returns to the stake picker.
        Assert.Contains("ClassicLevelChoose", s.Run("show UIRootFront"));
    }

    [Fact]
    public void AScopeAndBulletEquippedAgainAreMountedAtTheNextTurn()
    {
        var s = Picker();
        // Equipped before the match, so the player enters the duel with scope 3.
        Data.CurrentEquipScopeID = 3;
        Data.CurrentEquipBulletId = 3;
        s.Run("click Item1");
        s.Run("wait 19");
        var self = GameManager.Instance.selfPlayer;
        Assert.Equal(3, self.currentScopeInfo.itemId);
        Data.CurrentEquipScopeID = 1;
        Data.CurrentEquipBulletId = 1;
        self.CheckIsChangedPackageItem();   // as each turn's handover does
        Assert.Equal(1, self.currentScopeInfo.itemId);
        Assert.Equal(1, self.currentBulletInfo.itemId);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ATieGoesToTheBattleRoundWonByTheShotNearerTheCentre(bool missTheTarget)
    {
        var s = Duel();
        string countdown = null;
        int rowsShown = 0, rowsAtOnce = 0;
        // Every round ends level: on each frame the computer's points are set to the player's.
        // The result replays the rounds one row at a time.
        System.Action level = () =>
        {
            var top = Object.FindObjectOfType<NetWorkSniperTop>();
            if (top != null) top.networkPlayerPoint = top.selfPlayerPoint;
            // In the battle round the player is turned 15 degrees when the test asks for a miss.
            if (missTheTarget && GameManager.Instance != null && GameManager.Instance.CurrentGameState == GameState.BattleRound)
                GameManager.Instance.selfPlayer.transform.localEulerAngles = new Vector3(0, 15, 0);
            var result = Object.FindObjectOfType<Settlement>();
            // rowsAtOnce keeps the most RoundItemScore rows added between two frames; 1 means the
            // rows appeared one by one.
            int rows = result == null ? 0 : result.GetComponentsInChildren<RoundItemScore>().Length;
            rowsAtOnce = System.Math.Max(rowsAtOnce, rows - rowsShown);
            rowsShown = rows;
        };
        // Added to the engine's per-frame event and removed in finally, so it stops even when
        // PlayToResult throws.
        Engine.Updated += level;
        string judge;
        try
        {
            judge = PlayToResult(s, t =>
            {
                // Records the battle round display the first time the countdown shows a number
                // sprite.
                if (countdown == null && t.Run("show CountDownPlane").Contains("Num_")) countdown = t.Run("show BattleRoundShow");
            });
        }
        finally { Engine.Updated -= level; }
        var rounds = Data.roundScoreDict;
        // Four entries: three tied rounds plus the deciding battle round.
        Assert.Equal(4, rounds.Count);
        Assert.All(rounds.Where(r => r.Key <= 3), r => Assert.Equal(r.Value[0], r.Value[1]));
        Assert.Contains("Image_CountDownNum  [sprite=Num_", countdown);
        Assert.Equal(1, rowsAtOnce);
        int own = rounds[4][0], other = rounds[4][1];
        // The player wins only with a distance of 0 or more below the computer's; a negative own
        // value never wins.
        Assert.Equal(own >= 0 && own < other, Data.GetIsSelfWin());
        if (missTheTarget) Assert.Equal(-10000, own);   // a shot off the target is no distance
        // The result states the distance in cm.
        Assert.Contains("cm", judge);
        s.Run("wait 5");
        s.Run("click Button_NetworkLeave");
        s.Run("wait 2");
        // Leaving after the tie returns to the lobby, not the picker.
        Assert.Contains("GameLobby", s.Run("show UIRootFront"));
    }

    [Fact]
    public void AnOpponentWhoRunsAwayGivesTheWinAndThePrize()
    {
        var s = Picker();
        s.Run("click Item1");
        // 14 s is the longest match time, so the opponent is matched but the duel has not started.
        s.Run("wait 14");
        // The matched opponent is taken for a player, who then leaves, as Photon tells it.
        Data.GetNetworkMatchEnemyPlayerInfo().isAI = false;
        Data.IsNetworkPlayerLeavedTheGame = true;
        // Given 6 s, the runaway dialog shows.
        s.Run("wait 6");
        Assert.Contains("The opponent ran away and you won.", s.Run("show CommonSecondLevelMenu"));
        s.Run("click Button_Sure");
        s.Run("wait 4");
        Assert.Contains("Text_SelfPlayerCostNum  [text=\"600\"]", s.Run("show RealSettlement"));
        // 5300 is 5000 minus the 300 stake plus the 600 prize; the duel counts as played and won.
        Assert.Equal(5300, Data.CurrentCoinNum);
        Assert.Equal(1, Data.NetworkPlayNum);
        Assert.Equal(1, Data.NetworkWinNum);
    }

    [Fact]
    public void LosingTheNetworkInADuelShowsTheDisconnectDialogOnce()
    {
        var s = Duel();
        // Cutting the network mid-duel brings the disconnect dialog within half a second.
        s.Run("net off");
        s.Run("wait 0.5");
        Assert.Contains("Disconnect. Please check the network.", s.Run("show CommonSecondLevelMenu"));
        s.Run("click Button_Quit");
        s.Run("wait 0.5");
        // Half a second after Quit it has not come back.
        Assert.StartsWith("no such object", s.Run("show CommonSecondLevelMenu"));
    }

    [Fact]
    public void ThePickerReopensOnTheSavedStakeKeptWithinTheLevelsAndOffersTheShop()
    {
        var s = TestGame.Start();
        s.Run("wait 6");
        // Index 9 lies past the five cards, so the picker opens on the last one: no right arrow,
        // and Item5's 5000 is more than the 5000 coins allow.
        ArchiveData.GetInstance().SetClassicLevelIndex(9);
        s.Run("click Button_SingleNetMode");
        Assert.StartsWith("no such object", s.Run("show Button_GoRight"));
        s.Run("click Item5");
        Assert.Contains("Not enough coins", s.Run("show CommonSecondLevelMenu"));
        s.Run("click Button_Sure");
        // Sure on the shortage dialog opens the shop.
        Assert.Contains("ShopPlane", s.Run("show UIRootFront"));
    }

    /// <summary>
    /// A bare GamePlayData with only the stake set; ClearSettlement empties the round scores before
    /// any are added.
    /// </summary>
    static GamePlayData Rules(int stake = 300)
    {
        TestGame.BootEngine();
        var d = new GameObject("Data").AddComponent<GamePlayData>();
        d.currentClassicLevelInfo = new ClassicLevelInfo { costNum = stake };
        d.ClearSettlement();
        return d;
    }

    static GamePlayData Rounds(params int[] scores)
    {
        var d = Rules();
        // Scores come in pairs, the player's then the computer's, one pair per round.
        for (int i = 0; i < scores.Length; i += 2) d.AddSettlementRoundScore(scores[i], scores[i + 1]);
        return d;
    }

    [Fact]
    public void ThreeRoundsAreScoredByPointsAndATieIsDecidedByTheNearerShot()
    {
        // 20:10 goes to the player and 5:15 to the computer, one round each, so neither a battle
        // round nor the end yet.
        var d = Rounds(20, 10, 5, 15);
        Assert.False(d.GetIsNeedBattleRound() || d.GetIsGameEnd());
        d.AddSettlementRoundScore(9, 9);   // a draw: a cup each, 2 : 2
        Assert.True(d.GetIsNeedBattleRound());
        Assert.False(d.GetIsGameEnd());
        // 12345 is nearer than 20000, so the player wins.
        d.AddSettlementRoundScore(12345, 20000);   // distances x 10000: nearer wins
        Assert.True(d.GetIsGameEnd() && d.GetIsSelfWin());

        d = Rounds(20, 10, 5, 15, 9, 9, -10000, 50000);   // a timed-out shot loses
        Assert.True(d.GetIsGameEnd());
        Assert.False(d.GetIsSelfWin());
        d = Rounds(20, 10, 5, 15, 9, 9, 50000, -10000);   // also the other's
        Assert.True(d.GetIsGameEnd() && d.GetIsSelfWin());
    }

    [Fact]
    public void TheWinnerTakesTwiceTheStakeAndEveryDuelIsCounted()
    {
        var d = Rules(500);
        // A stake of 500: the win adds 1000 to 5000, making 6000, and the loss adds nothing, while
        // both duels are counted.
        d.BattleAddReward(true);
        d.AddNetWorkPlayTime(true);
        Assert.Equal(6000, d.CurrentCoinNum);
        d.BattleAddReward(false);
        d.AddNetWorkPlayTime(false);
        Assert.Equal(6000, d.CurrentCoinNum);
        Assert.Equal(2, d.NetworkPlayNum);
        Assert.Equal(1, d.NetworkWinNum);
    }

    [Fact]
    public void TheComputerPicksItsRingByTheLevelWeights()
    {
        var s = Duel();
        var target = HitTarget.instance;
        // Of the 11 weights only the seventh is nonzero, and with the player's score at 0 every
        // one of 200 picks must be 7.
        Data.currentClassicLevelInfo.AIRoundNumProbability = new System.Collections.Generic.List<int> { 0, 0, 0, 0, 0, 0, 5, 0, 0, 0, 0 };
        Data.SelfOneBulletShootScore = 0;
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(7, target.GetAIRingNum()));
        // After the player's 12 the computer answers with 12 (or 10) most of the time.
        Data.SelfOneBulletShootScore = 12;
        var rings = Enumerable.Range(0, 200).Select(_ => target.GetAIRingNum()).ToList();
        // 120 to 170 of 200 is 60 % to 85 % twelves; every other pick must be 7 or 10.
        Assert.InRange(rings.Count(r => r == 12), 120, 170);
        Assert.All(rings, r => Assert.Contains(r, new[] { 7, 10, 12 }));
    }

    static void WaitFor(Shell s, string path, string text)
    {
        // Polls every 0.25 s for up to 200 tries (50 s) and returns without failing when the text
        // never appears.
        for (int i = 0; i < 200 && !s.Run("show " + path).Contains(text); i++) s.Run("wait 0.25");
    }

    [Fact]
    public void ATurnLeftUnplayedFor25SecondsScoresNothingAndPasses()
    {
        var s = Duel();
        WaitFor(s, "TurnTips/Text_Tips", "'s</size>");     // the computer's turn
        WaitFor(s, "TurnTips/Text_Tips", "Your Turn");
        string score = s.Run("show Text_PlayerScore");
        // At 24.5 s the turn is still the player's; by 25.5 s it has passed with the score
        // unchanged and Num_0 on the score point.
        s.Run("wait 24.5");
        Assert.Contains("Your Turn", s.Run("show TurnTips/Text_Tips"));
        s.Run("wait 1");
        Assert.Contains("'s</size>", s.Run("show TurnTips/Text_Tips"));
        Assert.Equal(score, s.Run("show Text_PlayerScore"));
        Assert.Contains("Num_0", s.Run("show ScorePoint"));
    }

    [Fact]
    public void EmotesShowForTheirSide()
    {
        var s = Duel();
        s.Run("click Button_Talk");
        // The chosen emote shows on the player's side and the picker closes.
        s.Run("click Button_Sad");
        Assert.Contains("Image_Face  [sprite=Sad]", s.Run("show SelfImageFace"));
        Assert.StartsWith("no such object", s.Run("show FaceShowPlane"));
        // After 2.2 s the emote is gone.
        s.Run("wait 2.2");
        Assert.StartsWith("no such object", s.Run("show SelfImageFace"));
    }

    [Fact]
    public void TheOpponentsRotationIsReadTheSameUnderAnotherCulture()
    {
        var s = Duel();
        WaitFor(s, "TurnTips/Text_Tips", "'s</size>");     // the opponent's turn
        var other = GameManager.Instance.networkPlayer;
        // The opponent must be allowed to rotate, or the rotation event would not be taken.
        other.isCanStartNetworkplayerRotate = true;
        var e = new ExitGames.Client.Photon.EventData { Code = NetWorkRaceMatchState.Rotation };
        // X and Y are sent as invariant text joined by '@'.
        e.Parameters[Photon.Realtime.ParameterCode.Data] = "1.5@-2.25";
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as decimal separator, so a culture-dependent parse would misread
        // "1.5"; the culture is restored in finally.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { PhotonRaceManager.instance.photonInstance.OnEvent(e); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(1.5f, other.networkPlayerRotateTargetX);
        Assert.Equal(-2.25f, other.networkPlayerRotateTargetY);
    }
}
