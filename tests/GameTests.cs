/*
 * Plays the game end to end through text commands. Each test builds a Game on its own temporary
 * prefs file and captures console output, so printed "[ad]" and "[sound]" lines can be asserted.
 * PastSplash, Play and Draw chain commands: accept consent and outwait the splash, open a pack and
 * level, then press on a dot, move through others and release. Restart rebuilds Game over the same
 * prefs file to simulate a relaunch. SelectPack and SelectLevel take zero-based indexes while pref
 * keys are one-based, so Play(0, 24) opens the level stored as "P1L25".
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game on a new prefs file as the example does, and plays it with the example's commands.
/// Level 1 of each pack (LevelA) is a square Dot1 to Dot4 with the diagonal Dot1-Dot3; level 2 (LevelB) is a
/// triangle whose edge Dot1-Dot2 takes two lines.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file. xUnit builds a new class instance per test, so each
    /// test starts from its own file, which Dispose deletes.
    /// </summary>
    readonly string prefsFile = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Not readonly because Restart replaces it with a fresh Game over the same prefs file.
    /// </summary>
    Game game;

    public GameTests()
    {
        // Console.SetOut is process-wide, which is one reason tests run serially. It comes before
        // new Game so anything printed during startup is captured too.
        Console.SetOut(output);
        game = new Game(prefsFile);
    }

    public void Dispose()
    {
        // Tests switch these static flags on, so they are reset here to keep a paying store or an
        // unfilled ad from leaking into the next test.
        StoreConsole.pays = false;
        MobileAds.noFill = false;
        RewardBasedVideoAd.closedBeforeReward = false;
        File.Delete(prefsFile);
    }

    void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Commands run strictly in order, so a "wait" only advances time after the clicks and
            // moves before it.
            game.Run(command);
        }
    }

    void Restart()
    {
        // Clearing before the new Game starts leaves Printed holding only the relaunched session.
        // The splash test expects exactly two "[ad]" lines, which the first session's interstitial
        // would otherwise spoil.
        output.GetStringBuilder().Clear();
        game = new Game(prefsFile);
    }

    /// <summary>
    /// Splits the captured text into lines, so Contains and DoesNotContain on Printed compare whole
    /// lines, not substrings.
    /// </summary>
    string[] Printed => output.ToString().Split('\n');

    string Coins => game.ui.homeCoinsText.text;

    /// <summary>
    /// Unity's GameObject.Find returns only active objects, so this means present and currently
    /// active.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Six seconds is the splash length: the splash test still sees it after 5.9 seconds and no
    /// longer after 6.1.
    /// </summary>
    void PastSplash() => Run("click UIManager AcceptEUConsent", "wait 6.1");

    void Play(int pack, int level)
    {
        PastSplash();
        Run("click UIManager StartGame", "click UIManager SelectPack " + pack, "click UIManager SelectLevel " + level);
    }

    /// <summary>
    /// dots must hold at least one name. For example, Draw("Dot1", "Dot2", "Dot3") runs "down
    /// Dot1", "move Dot2", "move Dot3", "up".
    /// </summary>
    void Draw(params string[] dots)
    {
        Run("down " + dots[0]);
        Run(dots.Skip(1).Select(dot => "move " + dot).Append("up").ToArray());
    }

    /// <summary>
    /// Walks the square Dot1, Dot2, Dot3, Dot4, Dot1 and then takes the diagonal to Dot3: six dots,
    /// five lines, each edge of LevelA used once.
    /// </summary>
    void SolveLevelA() => Draw("Dot1", "Dot2", "Dot3", "Dot4", "Dot1", "Dot3");

    /// <summary>
    /// Follows linesList order, so Lines[0] is the oldest line.
    /// </summary>
    LineRenderer[] Lines => game.drawer.linesList.Select(line => line.GetComponent<LineRenderer>()).ToArray();

    /// <summary>
    /// Single throws unless from lists exactly one connection named to. Tests read its value:
    /// "false", "firstLine" or "true".
    /// </summary>
    static string Edge(string from, string to) =>
        GameObject.Find(from).GetComponent<DotManager>().connectedDotsDict.Single(dot => dot.dotObject.name == to).dotValue;

    [Fact]
    public void FirstLaunchShowsConsentAndPaysDayOne()
    {
        Assert.True(Shown("EUConsentPanel"));
        // "1" is the day-one payout, made before any command runs.
        Assert.Equal("1", Coins);
        Assert.True(game.ui.claimedDaysCheckMark[0].activeSelf);
        // On first launch, pack 1, its level 1 and sound are all switched on.
        Assert.Equal(("True", "True", "On"), (PlayerPrefs.GetString("P1"), PlayerPrefs.GetString("P1L1"), PlayerPrefs.GetString("Sound")));
    }

    [Fact]
    public void CheckAgreementTogglesWhichConsentButtonsWork()
    {
        // The first toggle enables only Accept. The second reverses all three buttons.
        Run("click UIManager CheckAgreement");
        Assert.Equal((true, false, false), (game.ui.acceptBtn.interactable, game.ui.declineBtn.interactable, game.ui.iapButton.interactable));
        Run("click UIManager CheckAgreement");
        Assert.Equal((false, true, true), (game.ui.acceptBtn.interactable, game.ui.declineBtn.interactable, game.ui.iapButton.interactable));
    }

    [Theory]
    [InlineData("AcceptEUConsent", "false", "[ad] interstitial shown")]
    [InlineData("DeclineEUConsent", "true", "[ad] interstitial shown npa=1")]
    public void ConsentChoiceIsSavedAndSetsTheAdRequests(string choice, string consent, string interstitial)
    {
        // Waiting past the splash lets the interstitial show. Declining consent adds npa=1 to its
        // request.
        Run("click UIManager " + choice, "wait 6.1");
        Assert.Equal((consent, "true"), (PlayerPrefs.GetString("EUConsent"), PlayerPrefs.GetString("isOpenedFirstTime")));
        Assert.False(Shown("EUConsentPanel"));
        Assert.Contains(interstitial, Printed);
    }

    [Fact]
    public void SplashShowsTheInterstitialThenTheBannerOnEveryStart()
    {
        PastSplash();
        Restart();
        Assert.False(Shown("EUConsentPanel"));
        Run("wait 5.9");
        Assert.True(Shown("SplashPanel"));
        Run("wait 0.2");
        Assert.False(Shown("SplashPanel"));
        Assert.Equal(new[] { "[ad] interstitial shown", "[ad] banner shown" }, Printed.Where(line => line.StartsWith("[ad]")));
    }

    [Fact]
    public void SplashClosesDirectlyWithoutALoadedInterstitial()
    {
        // Set before the splash runs, so no interstitial is loaded when the timer ends.
        MobileAds.noFill = true;
        PastSplash();
        Assert.False(Shown("SplashPanel"));
        Assert.DoesNotContain(Printed, line => line.StartsWith("[ad]"));
    }

    [Fact]
    public void AfterNoAdsIsBoughtTheSplashClosesAndNoAdIsShown()
    {
        // With pays set, the purchase succeeds even while the consent panel is up, and it also
        // closes that panel.
        StoreConsole.pays = true;
        Run("click IAPManager OnPurchaseClicked noads");
        Assert.Equal("true", PlayerPrefs.GetString("isAdsRemoved"));
        Assert.False(Shown("EUConsentPanel"));
        Restart();
        Run("wait 6.1");
        Assert.False(Shown("SplashPanel"));
        Run("click UIManager StartGame", "click UIManager SelectPack 0", "click UIManager SelectLevel 0");
        SolveLevelA();
        // The 0.6-second wait lets the level-complete delay pass, so NextLevel has a panel to act
        // on.
        Run("wait 0.6", "click UIManager NextLevel", "click UIManager BackToLevels", "click UIManager BackToPacks", "click UIManager BackToHome");
        Assert.True(Shown("HomePanel"));
        Assert.DoesNotContain(Printed, line => line.StartsWith("[ad]"));
    }

    void LastLogin(DateTime time, int streak)
    {
        // The date is saved both as a string and as separate fields. Restart then makes the new
        // Game read them.
        PlayerPrefs.SetString("LastLoginDate", time.ToString("yyyy/MM/dd"));
        PlayerPrefs.SetInt("LastLoginYear", time.Year);
        PlayerPrefs.SetInt("LastLoginMonth", time.Month);
        PlayerPrefs.SetInt("LastLoginDay", time.Day);
        PlayerPrefs.SetInt("LastLoginHour", time.Hour);
        PlayerPrefs.SetInt("LastLoginMinute", time.Minute);
        PlayerPrefs.SetInt("LastLoginSecond", time.Second);
        PlayerPrefs.SetInt("RewardStreak", streak);
        Restart();
    }

    /// <summary>
    /// Columns are streak, reward, nextStreak and secondsBeforeToday. For example, streak 6 pays 30
    /// and wraps the streak to 0. The 86400 row logs in at the start of yesterday, which still
    /// counts as the next day.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 2, 1)]
    [InlineData(3, 10, 4, 1)]
    [InlineData(6, 30, 0, 1)]
    [InlineData(2, 7, 3, 86400)]
    public void DailyRewardOnTheNextDayPaysTheNextDayOfTheStreak(int streak, int reward, int nextStreak, int secondsBeforeToday)
    {
        LastLogin(DateTime.Today.AddSeconds(-secondsBeforeToday), streak);
        // The 1 is day one, paid when the constructor's Game started on the fresh file.
        Assert.Equal((1 + reward).ToString(), Coins);
        Assert.Equal(nextStreak, PlayerPrefs.GetInt("RewardStreak"));
        Assert.Equal(streak + 1, game.ui.claimedDaysCheckMark.Count(mark => mark.activeSelf));
        Run("click UIManager CloseDailyRewardPanel");
        Assert.False(Shown("DailyRewardPanel"));
    }

    [Fact]
    public void DailyRewardGoesBackToDayOneAfterAMissedDayAndPaysOncePerDay()
    {
        // Two days away resets the streak: day one pays 1 for a total of "2" and a streak of 1. A
        // second start on the same day pays nothing.
        LastLogin(DateTime.Now.AddDays(-2), 4);
        Assert.Equal(("2", 1), (Coins, PlayerPrefs.GetInt("RewardStreak")));
        Restart();
        Assert.Equal("2", Coins);
        Assert.False(Shown("DailyRewardPanel"));
    }

    [Fact]
    public void NavigationMovesBetweenHomePacksLevelsAndTheGame()
    {
        // P1 is "True" from the first launch and P2 is "Complete", so packs 1 and 2 open and only
        // pack 2 wears a crown. P1L2 "True" opens level 2.
        PlayerPrefs.SetString("P2", "Complete");
        PlayerPrefs.SetString("P1L1", "Complete");
        PlayerPrefs.SetString("P1L2", "True");
        PastSplash();
        Run("click UIManager StartGame");
        Assert.True(Shown("PackPanel") && !Shown("HomePanel"));
        Assert.Equal(new[] { true, true, false, false }, game.ui.packsBtn.Select(button => button.interactable));
        Assert.Equal(new[] { false, true, false, false }, game.ui.packsCrown.Select(crown => crown.activeSelf));
        Run("click UIManager SelectPack 0");
        Assert.True(Shown("LevelsPanel") && !Shown("PackPanel"));
        Assert.Equal("1", game.ui.levelCoinsText.text);
        Assert.Equal(new[] { "unlock", "lock", "lock" }, game.ui.levelBG.Take(3).Select(image => image.sprite.name));
        Assert.Equal(new[] { true, true, false }, game.ui.levelsBtn.Take(3).Select(button => button.interactable));
        Run("click UIManager SelectLevel 1");
        Assert.Equal(("Level 2", "background1"), (game.ui.currentLevelText.text, game.ui.gameBGImg.sprite.name));
        Assert.True(Shown("LevelB(Clone)") && Shown("Dot3"));
        // A line started but not released is discarded by BackToLevels, along with the level.
        Run("down Dot2", "move Dot3", "click UIManager BackToLevels");
        Assert.True(Shown("LevelsPanel") && !Shown("LevelB(Clone)") && !Shown("Line(Clone)"));
        Run("click UIManager BackToPacks", "click UIManager BackToHome");
        Assert.True(Shown("HomePanel") && !Shown("PackPanel"));
        // The banner hides while a level is played and returns on leaving it.
        Assert.Equal(new[] { "[ad] banner shown", "[ad] banner hidden", "[ad] banner shown" }, Printed.Where(line => line.StartsWith("[ad] banner")));
    }

    [Fact]
    public void DrawingJoinsOnlyFreeNeighboursFromTheLastDot()
    {
        Play(0, 0);
        // The asserts place Dot1 at (-2,2), Dot2 at (2,2) and Dot4 at (-2,-2).
        Run("down Dot1", "move Dot2");
        Assert.Equal((new Vector3(-2, 2, 0), new Vector3(2, 2, 0)), (Lines[0].positions[0], Lines[0].positions[1]));
        Assert.Contains("[sound] connect", Printed);
        Assert.Equal(new Vector3(2, 2, 0), game.drawer.currentSelection.transform.localPosition);
        // Moving to Dot4 and then back to Dot1 keeps two lines, but "up" leaves only the first, so
        // neither move joined a dot.
        Run("move Dot4");
        Assert.Equal(2, Lines.Length);
        Assert.Equal(new Vector3(-2, -2, 0), Lines[1].positions[1]);
        Run("move Dot1");
        Assert.Equal(2, Lines.Length);
        Run("up");
        Assert.Single(Lines);
        // The press starts at Dot1, but Dot2 is the last selection, so nothing is drawn, and no
        // exception is printed.
        Run("down Dot1", "move Dot4", "up");
        Assert.Single(Lines);
        Assert.DoesNotContain(Printed, line => line.StartsWith("NullReferenceException"));
        Draw("Dot2", "Dot3");
        Assert.Equal(2, Lines.Length);
    }

    [Fact]
    public void TwoLineEdgeTakesTwoLinesAndRefusesAThird()
    {
        Play(0, 1);
        // This crosses edge Dot1-Dot2 three times. Only two lines are kept, widths 0.1 and 0.2,
        // and the edge reads "true" from both ends.
        Draw("Dot1", "Dot2", "Dot1", "Dot2");
        Assert.Equal(new[] { 0.1f, 0.2f }, Lines.Select(line => line.startWidth));
        Assert.Equal(("true", "true"), (Edge("Dot1", "Dot2"), Edge("Dot2", "Dot1")));
    }

    [Fact]
    public void CompletingALevelOpensThePanelAndPaysOnlyTheFirstTime()
    {
        Play(0, 0);
        // The panel waits between 0.4 and 0.5 seconds after the last join. The fill is 1/25 =
        // 0.04, and coins rise from 1 to 2.
        Run("down Dot1", "move Dot2", "move Dot3", "move Dot4", "move Dot1", "move Dot3", "wait 0.4");
        Assert.False(Shown("LevelCompletePanel"));
        Run("wait 0.1", "up");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(("1", 0.04f, "2"), (game.ui.levelNoTextComplete.text, game.ui.levelCompleteFillImage.fillAmount, game.ui.inGaameCoinsText.text));
        Assert.Equal(("Complete", "True"), (PlayerPrefs.GetString("P1L1"), PlayerPrefs.GetString("P1L2")));
        // Replaying level 1 once it is already complete leaves the coins at "2".
        Run("click UIManager NextLevel", "click UIManager BackToLevels", "click UIManager SelectLevel 0");
        SolveLevelA();
        Run("wait 0.6");
        Assert.Equal("2", game.ui.inGaameCoinsText.text);
    }

    [Fact]
    public void NextLevelShowsTheInterstitialAndLoadsTheNextLevel()
    {
        Play(0, 0);
        SolveLevelA();
        Run("wait 0.6", "click UIManager NextLevel");
        Assert.False(Shown("LevelCompletePanel") || Shown("LevelA(Clone)") || Shown("Line(Clone)"));
        Assert.True(Shown("LevelB(Clone)"));
        Assert.Equal("Level 2", game.ui.currentLevelText.text);
        // One interstitial comes from the splash and one from NextLevel.
        Assert.Equal(2, Printed.Count(line => line == "[ad] interstitial shown"));
    }

    [Fact]
    public void LevelTwentyFiveCompletesThePackAndLeadsToTheNextPack()
    {
        PlayerPrefs.SetString("P1L25", "True");
        Play(0, 24);
        SolveLevelA();
        Run("wait 0.6");
        // 25/25 fills the bar. Completing the pack unlocks P2 and P2L1, and NextLevel moves to
        // pack 2, level 1.
        Assert.Equal(1f, game.ui.levelCompleteFillImage.fillAmount, 4);
        Assert.Equal(("Complete", "True", "True"), (PlayerPrefs.GetString("P1"), PlayerPrefs.GetString("P2"), PlayerPrefs.GetString("P2L1")));
        Run("click UIManager NextLevel");
        Assert.Equal(("Level 1", "background2"), (game.ui.currentLevelText.text, game.ui.gameBGImg.sprite.name));
    }

    [Fact]
    public void LastLevelOfTheLastPackCompletesTheGame()
    {
        // Pack 4 is the last pack, so finishing its level 25 shows the game-complete panel instead
        // of the level panel.
        PlayerPrefs.SetString("P4", "True");
        PlayerPrefs.SetString("P4L25", "True");
        Play(3, 24);
        SolveLevelA();
        Run("wait 0.6");
        Assert.True(Shown("CompleteGamePanel") && !Shown("LevelCompletePanel"));
        Run("click UIManager StartGameAgain");
        Assert.True(Shown("HomePanel") && !Shown("GamePanel") && !Shown("CompleteGamePanel"));
    }

    [Fact]
    public void UndoRemovesTheLastLineAndFreesItsEdge()
    {
        Play(0, 1);
        // Three lines: Dot1-Dot2 twice, then Dot1-Dot3. Each undo removes the newest line, and the
        // selection moves back to its start, first Dot1 at (-2,1) and then Dot2 at (2,1). Removing
        // the second Dot1-Dot2 line turns the edge back to "firstLine".
        Draw("Dot1", "Dot2", "Dot1", "Dot3");
        Run("click LineDrawer UndoLastLine");
        Assert.Equal(2, Lines.Length);
        Assert.Equal(("false", "false"), (Edge("Dot1", "Dot3"), Edge("Dot3", "Dot1")));
        Assert.Equal(new Vector3(-2, 1, 0), game.drawer.currentSelection.transform.localPosition);
        Run("click LineDrawer UndoLastLine");
        Assert.Single(Lines);
        Assert.Equal(("firstLine", "firstLine"), (Edge("Dot1", "Dot2"), Edge("Dot2", "Dot1")));
        Assert.Equal(new Vector3(2, 1, 0), game.drawer.currentSelection.transform.localPosition);
        Run("click LineDrawer UndoLastLine");
        Assert.Empty(Lines);
        Assert.Equal(("false", "false"), (Edge("Dot1", "Dot2"), Edge("Dot2", "Dot1")));
        Assert.False(game.drawer.currentSelection.activeSelf);
    }

    [Fact]
    public void RetryBringsTheLevelBackFresh()
    {
        Play(0, 0);
        // Retry clears every edge and the selection. Drawing from Dot2 then works, although Dot3
        // was the last dot.
        Draw("Dot1", "Dot2", "Dot3");
        Run("click UIManager RetryLevel");
        Assert.Empty(Lines);
        Assert.False(Shown("Line(Clone)"));
        Transform level = GameObject.FindWithTag("Level").transform;
        Assert.All(Enumerable.Range(0, level.childCount).SelectMany(i => level.GetChild(i).GetComponent<DotManager>().connectedDotsDict),
            dot => Assert.Equal("false", dot.dotValue));
        Draw("Dot2", "Dot3");
        Assert.Single(Lines);
    }

    [Fact]
    public void HintSpendsThreeCoinsAndMovesTheHandAlongTheHintPoints()
    {
        // The hint costs 3 of the 4 coins. After 0.7 seconds the hand is partway between Dot1 and
        // Dot2 at y 2, and it is gone by 8 more seconds.
        PlayerPrefs.SetFloat("Coins", 4);
        Play(0, 0);
        Run("click UIManager ShowHint", "wait 0.7");
        Assert.Equal("1", game.ui.inGaameCoinsText.text);
        Vector3 hand = game.ui.hintHand.transform.localPosition;
        Assert.True(game.ui.hintHand.activeSelf && hand.y == 2 && hand.x > -2 && hand.x < 2);
        Run("wait 8");
        Assert.False(game.ui.hintHand.activeSelf);
    }

    [Fact]
    public void HintWithTooFewCoinsShowsTheMessageAndSpendsNothing()
    {
        // The default 1 coin is below the hint cost of 3. The message goes away within 1.5
        // seconds.
        Play(0, 0);
        Run("click UIManager ShowHint");
        Assert.True(Shown("NotEnoughCoins") && !game.ui.hintHand.activeSelf);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Coins"));
        Run("wait 1.5");
        Assert.False(Shown("NotEnoughCoins"));
    }

    [Fact]
    public void ShopShowsTheStorePricesAndAnUnpaidPurchaseGivesNothing()
    {
        // The 2-second wait gives the store time to fill the six price texts.
        Run("click UIManager OpenShop", "wait 2");
        Assert.True(Shown("ShopPanel"));
        Text[] prices = GameObject.Find("IAPManager").GetComponent<IAPManager>().priceText;
        Assert.Equal(new[] { "$1.99", "$0.99", "$1.99", "$2.99", "$4.99", "$9.99" }, prices.Select(price => price.text));
        // Without pays, neither purchase adds coins or sets isAdsRemoved.
        Run("click IAPManager OnPurchaseClicked coinpack5", "click IAPManager OnPurchaseClicked noads", "click UIManager CloseShop");
        Assert.False(Shown("ShopPanel"));
        Assert.Equal(("1", false), (Coins, PlayerPrefs.HasKey("isAdsRemoved")));
    }

    [Theory]
    [InlineData("coinpack1", 9)]
    [InlineData("coinpack2", 20)]
    [InlineData("coinpack3", 35)]
    [InlineData("coinpack4", 70)]
    [InlineData("coinpack5", 170)]
    public void PaidCoinPackAddsItsCoins(string product, int coins)
    {
        StoreConsole.pays = true;
        Run("click IAPManager OnPurchaseClicked " + product);
        Assert.Equal((1 + coins).ToString(), Coins);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 2)]
    public void RewardVideoPaysIntoEveryCoinTextAndReloadsASecondLater(bool forDouble, int reward)
    {
        // Watching twice in a row pays only once, since the next ad loads a second later. true
        // pays 1 and false pays 2, so after reloading the total is 1 + 2 * reward.
        string watch = "click UIManager WatchRewardVideo " + forDouble;
        PastSplash();
        Run(watch, watch);
        string coins = (1 + reward).ToString();
        Assert.Equal((coins, coins, coins), (Coins, game.ui.levelCoinsText.text, game.ui.inGaameCoinsText.text));
        Run("wait 1", watch);
        Assert.Equal((1 + 2 * reward).ToString(), Coins);
    }

    [Fact]
    public void RewardVideoClosedBeforeItsEndPaysNothingAndStillReloads()
    {
        PastSplash();
        // Closing before the reward pays nothing. The reload still follows, so the next full view
        // pays 2, for "3".
        RewardBasedVideoAd.closedBeforeReward = true;
        Run("click UIManager WatchRewardVideo false");
        Assert.Equal("1", Coins);
        RewardBasedVideoAd.closedBeforeReward = false;
        Run("wait 1", "click UIManager WatchRewardVideo false");
        Assert.Equal("3", Coins);
    }

    [Fact]
    public void ToggleSoundSwitchesTheIconThePrefAndTheButtonSounds()
    {
        // With sound off, the following OpenShop click prints no "[sound] button". After turning
        // sound on, CloseShop prints it.
        Run("click UIManager ToggleSound", "click UIManager OpenShop");
        Assert.Equal(("soundOff", "Off"), (game.ui.soundImg.sprite.name, PlayerPrefs.GetString("Sound")));
        Assert.DoesNotContain("[sound] button", Printed);
        Run("click UIManager ToggleSound", "click UIManager CloseShop");
        Assert.Equal(("soundOn", "On"), (game.ui.soundImg.sprite.name, PlayerPrefs.GetString("Sound")));
        Assert.Contains("[sound] button", Printed);
    }
}
