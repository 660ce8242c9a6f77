/*
 * Drives the menu scene, scene 0: the reset of missions on a new day, the intro that plays on a
 * first launch, and the bonus panel with its time-range claims and missions. It also covers
 * unlocking games by coins and stars, the ads object, the PlayerPrefsWatch component and the
 * mascot. Each test boots on a new PlayerPrefs file, and the setup may seed keys before the
 * launch. The "wait 4" before clicks lets the intro finish. Some tests set ranges or inventory on
 * GameMenu.instance directly and then call its methods.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Each range is eight hours long.
    /// </summary>
    static readonly string[] Ranges = { "Morning", "Day", "Evening" };

    static string CurrentRange()
    {
        // The hour divided by 8 gives 0 for hours 0–7, 1 for 8–15 and 2 for 16–23. For example,
        // 14:00 gives 1, which is "Day".
        return Ranges[DateTime.Now.Hour / 8];
    }

    [Fact]
    public void NewDayResetsMissionsThenIntroPlaysAndReturnSkipsIt()
    {
        Play.Boot(0, () =>
        {
            // A Daily stamp two days old makes the boot reset the missions, which the asserts see
            // as -1 in each key.
            PlayerPrefs.SetString("Daily", DateTime.Now.AddDays(-2).ToString());
            PlayerPrefs.SetInt("Daily_Coins", 100);
            PlayerPrefs.SetInt("TempDailyStars", 3);
            PlayerPrefs.SetInt("Random", 1);
            PlayerPrefs.SetInt("UserLevel", 250);
        });
        Assert.Equal(-1, PlayerPrefs.GetInt("Daily_Coins", 0));
        Assert.Equal(-1, PlayerPrefs.GetInt("TempDailyStars", 0));
        Assert.Equal(-1, PlayerPrefs.GetInt("Random", 0));
        // A stored 250 must show as 250 Exp and level "2".
        Assert.Equal("250", Play.Text("Exp"));
        Assert.Equal("2", Play.Text("Level"));
        Assert.True(Play.Active("Intro") && !Play.Active("MainMenu"));
        Play.Do("wait 2");
        // Two seconds in, the intro's animator is in its Play state, and after four seconds the
        // main menu replaces it.
        Assert.True(Play.Obj("Intro").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Play"));
        Play.Do("wait 2");
        Assert.True(!Play.Active("Intro") && Play.Active("MainMenu"));
        // Coming back from the race through Exit must land on the main menu without the intro.
        Play.Do("click Play1", "wait 2.1", "click Exit", "wait 1.1");
        Assert.NotNull(Play.Get<GameMenu>());
        Assert.True(!Play.Active("Intro") && Play.Active("MainMenu"));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(-1, true)]
    public void DayChangeGoesByCalendarDate(int minutesFromMidnight, bool reset)
    {
        // Midnight today less one minute is yesterday, though less than a day may have passed.
        Play.Boot(0, () =>
        {
            // With 0, the stamp is now and the 100 stays. With -1, the stamp is 23:59 yesterday,
            // and the key reads -1.
            PlayerPrefs.SetString("Daily", (minutesFromMidnight == 0 ? DateTime.Now : DateTime.Today.AddMinutes(minutesFromMidnight)).ToString());
            PlayerPrefs.SetInt("Daily_Coins", 100);
        });
        Assert.Equal(reset ? -1 : 100, PlayerPrefs.GetInt("Daily_Coins", 0));
    }

    [Fact]
    public void EscapeQuitsAndTheNextLaunchPlaysTheIntro()
    {
        Play.Boot(0);
        Play.Do("wait 5");
        // The default of 1 proves that FromStart was actually written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("FromStart", 1));
        Play.Do("key Escape");
        Assert.True(Engine.quit);
        // Relaunch reuses the same prefs file, so the intro check sees whatever the quit left
        // stored.
        Play.Relaunch(0);
        Assert.True(Play.Active("Intro") && !Play.Active("MainMenu"));
    }

    [Fact]
    public void BonusPanelOffersTheCurrentRangeTheMissionsAndTheRandomTask()
    {
        Play.Boot(0, () => PlayerPrefs.SetInt("Coins", 7));
        Play.Do("wait 4", "click Bonus", "wait 0.1");
        // Exactly one claim button is active, the one for the current range.
        Assert.Equal(new[] { "Claim" + CurrentRange() }, Ranges.Select(r => "Claim" + r).Where(Play.Active));
        int coins = int.Parse(Regex.Match(Play.Text("CoinsTask"), "^Collect (\\d+) Coins$").Groups[1].Value);
        // The coin mission is a multiple of 50 from 50 to 450, and the same value is stored in
        // Daily_Coins.
        Assert.True(coins % 50 == 0 && coins >= 50 && coins < 500);
        Assert.Equal(coins, PlayerPrefs.GetInt("Daily_Coins", 0));
        Assert.Matches("^Collect [1-9] Stars$", Play.Text("StarsTask"));
        // The balance is padded to four digits, so 7 shows as "0007".
        Assert.Equal("0007", Play.Text("Coins"));
        // Random 0 means a coin task and anything else means a star task. RandomInfo holds the
        // amount.
        string task = "Collect " + PlayerPrefs.GetInt("RandomInfo", 0) + " " + (PlayerPrefs.GetInt("Random", 0) == 0 ? "Coins" : "Stars");
        Assert.Equal(task, Play.Text("RandomTask"));
        Assert.True(Play.Active("ClaimRandom") && Play.Active("ClaimCoins"));
    }

    [Fact]
    public void ClaimingTheRangeGivesExpOnceInItsHours()
    {
        Play.Boot(0);
        Play.Do("wait 4", "click Bonus", "wait 0.1", "click Claim" + CurrentRange(), "wait 2.1");
        // The range claim adds 10 experience.
        Assert.Equal(10, PlayerPrefs.GetInt("UserLevel", 0));
        Assert.Equal("10", Play.Text("Exp"));
        // The Info text next to the claimed range turns green.
        Assert.Equal(Color.green, Play.Obj("Claim" + CurrentRange()).transform.parent.FindChild("Info").GetComponent<Text>().color);
        Assert.Equal("You Have Got 10 EXP", Play.Popup());
        Play.Do("click Bonus", "wait 0.1");
        // After the claim, reopening the panel shows no range button.
        Assert.DoesNotContain(Ranges, r => Play.Active("Claim" + r));
    }

    [Fact]
    public void MissionClaimIsRefusedBelowItsTarget()
    {
        Play.Boot(0);
        Play.Do("wait 4", "click Bonus", "wait 0.1");
        int target = PlayerPrefs.GetInt("Daily_Stars", 0);
        // One star short of the target, the claim is refused and its button stays.
        PlayerPrefs.SetInt("TempDailyStars", target - 1);
        Play.Do("click ClaimStars");
        Assert.True(Play.Active("ClaimStars"));
        PlayerPrefs.SetInt("TempDailyStars", target);
        Play.Do("click ClaimStars");
        Assert.False(Play.Active("ClaimStars"));
        Assert.Equal(10, PlayerPrefs.GetInt("UserLevel", 0));
        Play.Do("wait 3.1");
        // This popup spells Exp, while the range popup spells EXP.
        Assert.Equal("You Have Got 10 Exp", Play.Popup());
        Play.Do("click Bonus", "wait 0.1");
        Assert.False(Play.Active("ClaimStars"));
    }

    [Fact]
    public void RandomTaskIsClaimedOnceItsAmountIsMet()
    {
        Play.Boot(0);
        Play.Do("wait 4", "click Bonus", "wait 0.1");
        // Picks the same progress key that RandomTask describes.
        string progress = "TempDaily" + (PlayerPrefs.GetInt("Random", 0) == 0 ? "Coins" : "Stars");
        PlayerPrefs.SetInt(progress, PlayerPrefs.GetInt("RandomInfo", 0) - 1);
        Play.Do("click ClaimRandom");
        Assert.True(Play.Active("ClaimRandom"));
        PlayerPrefs.SetInt(progress, PlayerPrefs.GetInt("RandomInfo", 0));
        Play.Do("click ClaimRandom");
        Assert.False(Play.Active("ClaimRandom"));
        Assert.Equal(10, PlayerPrefs.GetInt("UserLevel", 0));
        Play.Do("click Bonus", "wait 0.1");
        Assert.False(Play.Active("ClaimRandom"));
    }

    [Fact]
    public void PlayLoadsTheRaceAndUnlocksTheOthersByCoinsAndStars()
    {
        Play.Boot(0, () => PlayerPrefs.SetInt("Coins", 1999));
        // With 1999 coins and no stars, both buttons do nothing, so the menu is still loaded.
        Play.Do("wait 4", "click Play2", "click Play3", "wait 2.1");
        Assert.NotNull(Play.Get<GameMenu>());
        // 2000 coins unlock the guess game.
        PlayerPrefs.SetInt("Coins", 2000);
        Play.Do("click Play2", "wait 2.1");
        Assert.NotNull(Play.Get<GameController_Guess>());
        // 50 stars on a new file unlock the bonus game, and the race needs neither coins nor
        // stars.
        Play.Boot(0, () => PlayerPrefs.SetInt("Stars", 50));
        Play.Do("wait 4", "click Play3", "wait 2.1");
        Assert.NotNull(Play.Get<GameController_Bonus>());
        Play.Boot(0);
        Play.Do("wait 4", "click Play1", "wait 2.1");
        Assert.NotNull(Play.Get<GameController_Race>());
    }

    [Fact]
    public void AdsShowABannerAtStartAndOneInstanceServesEveryScene()
    {
        Play.Boot(0);
        GoogleAds ads = GoogleAds.instance;
        Play.Do("wait 4", "click Play1", "wait 2.1");
        // After the race loads, the single GoogleAds object is the one from the menu.
        Assert.Same(ads, Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GoogleAds))));
        Assert.Single(Regex.Matches(Play.Out.ToString(), "banner shown"));
        // Each call prints one interstitial line.
        ads.ShowInterestial();
        ads.ShowInterestial();
        Assert.Equal(2, Regex.Matches(Play.Out.ToString(), "interstitial shown").Count);
    }

    [Fact]
    public void PlayerPrefsWatchSetsChecksAndResets()
    {
        Play.Boot(0);
        // The set commands fill the component's fields. isSet writes Coins as 42 and stamps Daily
        // with GameMenu.instance.now.
        Play.Do("set PlayerPrefsWatch keyName Coins", "set PlayerPrefsWatch value 42", "set PlayerPrefsWatch isDaily true", "set PlayerPrefsWatch isSet true", "wait 0.1");
        Assert.Equal(42, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal(GameMenu.instance.now.ToString(), PlayerPrefs.GetString("Daily"));
        // Reset and check run in the same wait. The inspected list still holds Coins 42 and the
        // Daily stamp, while Coins is gone from PlayerPrefs.
        Play.Do("set PlayerPrefsWatch isReset true", "set PlayerPrefsWatch isCheck true", "wait 0.1", "inspect PlayerPrefsWatch");
        Assert.Contains("{type: IntType, key: Coins, value: 42}", Play.Out.ToString());
        Assert.Contains("key: Daily, value: " + GameMenu.instance.now, Play.Out.ToString());
        Assert.False(PlayerPrefs.HasKey("Coins"));
    }

    [Fact]
    public void MascotPlaysARandomMoveAtEachReturnToIdle()
    {
        Play.Boot(0);
        Animator mascot = Play.Obj("Mascot").GetComponent<Animator>();
        Play.Capture();
        for (int frame = 0; frame < 35; frame++)
        {
            Play.Do("wait 0.1");
            // For all 3.5 s, the mascot is in one of RandomMove1, RandomMove2 or RandomMove3.
            Assert.Contains(new[] { 1, 2, 3 }, n => mascot.GetCurrentAnimatorStateInfo(0).IsName("RandomMove" + n));
        }
        // Exactly three lines holding only the digit 1, 2 or 3 are printed.
        Assert.Equal(3, Regex.Matches(Play.Out.ToString(), "^[123]\\r?$", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void RangeIsOfferedAgainOnlyOnALaterDayOrFromOtherHours()
    {
        Play.Boot(0);
        GameMenu menu = GameMenu.instance;
        int h = DateTime.Now.Hour;
        // This is one range from an hour before the current hour to an hour after. For example, at
        // hour 14 the range is 13 to 15.
        menu.rangeBonusTime = new[] { new GameMenu.RangeBonusTime { HourFrom = h - 1, HourTo = h + 1 } };
        Func<DateTime, bool> offered = last =>
        {
            PlayerPrefs.SetString("testTimeLastLoggedIn", last.ToString());
            return menu.GetMissionAvailablity("test");
        };
        // A last login yesterday is offered.
        Assert.True(offered(DateTime.Now.AddDays(-1)));
        // A login at the start of the current hour today lies inside the range, so it is not
        // offered.
        Assert.False(offered(DateTime.Today.AddHours(h)));
        // Three hours away, for example 17:00 when h is 14, lies outside the range, so it is
        // offered again.
        Assert.True(offered(DateTime.Today.AddHours((h + 3) % 24)));
        menu.rangeBonusTime[0].HourFrom = h + 1;
        menu.rangeBonusTime[0].HourTo = h + 2;
        // With the range moved past the current hour, nothing is offered, even after a login
        // yesterday.
        Assert.False(offered(DateTime.Now.AddDays(-1)));
    }

    [Fact]
    public void IncrementRollGivesStepsFromTheMinimumBelowTheMaximum()
    {
        Play.Boot(0);
        GameMenu menu = GameMenu.instance;
        menu.bonusInventory[0].MinRange = 10;
        menu.bonusInventory[0].MaxRange = 50;
        menu.bonusInventory[0].Increment = 10;
        var rolled = Enumerable.Range(0, 40).Select(i =>
        {
            // Resetting the key to -1 makes Bonus roll a new amount each time.
            PlayerPrefs.SetInt("Daily_Coins", -1);
            menu.Bonus();
            Play.Do("wait 0.1");
            return PlayerPrefs.GetInt("Daily_Coins", 0);
        }).Distinct().OrderBy(v => v);
        // In 40 rolls, the values are steps of 10 from 10 up to 40, and 50 never appears.
        Assert.Equal(new[] { 10, 20, 30, 40 }, rolled);
    }
}
