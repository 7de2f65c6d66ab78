/*
 * Tests the reward side of the game: crystal upgrades, timed power-ups, chests, daily rewards, the
 * roulette, video offers and offline money. Each test starts from seeded prefs through the Play
 * base. Cooldowns are faked by saving a timestamp with Ago, as seconds from a fixed epoch minus
 * the wanted age. The chest, crystal and daily keys use one epoch, and the roulette and GlobalTime
 * keys the other, so each key must be paired with its own epoch. Video rewards are checked through
 * the console text Printed gathers, and prize windows and countdowns are read back through Prize
 * and Clock.
 */
using System;
using Random = UnityEngine.Random;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RewardTests : Play
{
    static readonly DateTime E30 = new DateTime(2018, 10, 30), E10 = new DateTime(2018, 10, 10);
    /// <summary>
    /// Returns the seconds from epoch to now, less s. Ago(E30, 1800) saves a stamp half an hour old
    /// on the E30 scale.
    /// </summary>
    static float Ago(DateTime epoch, float s) => (float)(DateTime.Now - epoch).TotalSeconds - s;
    /// <summary>
    /// Reads the raw float value of a statistic rather than its label.
    /// </summary>
    static float Stat(StatisticsManager.Type t) => StatisticsManager.Instance.statInfos[(int)t].value;
    /// <summary>
    /// Achievement progress is saved under "achieve_level_" plus the enum name, and reads 0 when
    /// never saved.
    /// </summary>
    static float Achieve(AchieveManager.Type t) => PlayerPrefs.GetFloat("achieve_level_" + t, 0);
    /// <summary>
    /// Returns the console text printed during a click, which holds the "[ad]" lines of a video.
    /// </summary>
    static string Video(string path) => Printed(() => Click(path));
    // saved timestamps are floats (16 s steps), so a countdown may read 16 s off
    static void Clock(string path, int s, string pre = "")
    {
        // Accepts the prefix, then hours of any width and two-digit minutes and seconds. "5:30:00"
        // reads as 19800, within 16 s either way.
        var m = Regex.Match(Text(path), "^" + pre + @"(\d+):(\d\d):(\d\d)$");
        Assert.True(m.Success, Text(path));
        Assert.InRange(int.Parse(m.Groups[1].Value) * 3600 + int.Parse(m.Groups[2].Value) * 60 + int.Parse(m.Groups[3].Value), s - 16, s + 16);
    }
    static void Collect()
    {
        // The short wait gives freshly spawned coins a frame before the sweep.
        Wait(0.04f);
        // Takes a list of every coin first, stopping at the first missing or inactive one, so the
        // clicks cannot change what the sweep finds.
        foreach (var c in Enumerable.Range(0, 99).Select(i => Find("Coin(Clone)#" + i)).TakeWhile(c => c != null && c.activeInHierarchy).ToList())
            Engine.Click(c);
        Wait(0.5f);
    }
    static void Prize(string window, string gold, string crystals)
    {
        // Checks the named window under PrizeMenu is open. A null gold skips the gold label for
        // crystal-only windows.
        Assert.True(Shown("PrizeMenu/" + window));
        if (gold != null) Assert.Equal(gold, Text(window + "/Gold"));
        Assert.Equal(crystals, Text(window + "/Crystals"));
    }

    [Fact]
    public void CrystalUpgradeSpendsCrystals()
    {
        // 12 crystals pay for Upgrade7's 10, leaving 2 and the gold untouched. The next level
        // costs 15.
        PlayerPrefs.SetInt("Crystals", 12);
        PlayerPrefs.SetFloat("Money", 100);
        Start();
        Click("PremiumTab");
        Assert.True(Click("Upgrade7/Buy"));
        Assert.Equal(2, Game.crystals);
        Assert.Equal(100, Game.money);
        Assert.Equal("2", Text("Crystals"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level7"));
        Assert.Equal("LEVEL 1", Text("Upgrade7/Level"));
        Assert.Equal("15", Text("Upgrade7/Cost"));
    }

    [Fact]
    public void SmallCritRunsThirtySecondsAndSurvivesRestart()
    {
        // Level7 at 1 makes SmallCrit raise crit to 15.1 for 30 seconds.
        PlayerPrefs.SetInt("Level7", 1);
        Start();
        Assert.True(Click("SmallCrit"));
        Assert.Equal(15.1f, Game.critChance, 3);
        Assert.Equal("30", Text("SmallCritTime"));
        Wait(10);
        Assert.Equal("20", Text("SmallCritTime"));
        // Ten seconds in, a restart keeps the boost running on its remaining 20 seconds, with the
        // button off.
        Restart();
        Wait(1);
        Assert.Equal(15.1f, Game.critChance, 3);
        Assert.False(Enabled("SmallCrit"));
        // Once the time is up, crit falls back to 5 and the button and timer hide.
        Wait(20);
        Assert.Equal(5f, Game.critChance, 3);
        Assert.False(Shown("SmallCritTime"));
        Assert.False(Shown("SmallCrit"));
        Assert.InRange(Get<UI2DSprite>("SmallCritFade").fillAmount, 0.98f, 0.99f);
    }

    [Fact]
    public void BigCritAndBigSpeedRunLocked()
    {
        Start();
        float speed = Game.playerBoost;
        // BigCrit sets crit to 15 and BigSpeed multiplies the boost by 1.5; second clicks are
        // refused while they run.
        Assert.True(Click("BigCrit"));
        Assert.True(Click("BigSpeed"));
        Assert.Equal(15f, Game.critChance, 3);
        Assert.Equal(speed * 1.5f, Game.playerBoost, 3);
        Assert.True(Shown("BigSpeedEffect"));
        Assert.False(Click("BigCrit"));
        Assert.False(Click("BigSpeed"));
        // Each of the two power-ups used adds one to the PowerUps achievement.
        Assert.Equal(2f, Achieve(AchieveManager.Type.PowerUps));
    }

    [Fact]
    public void TeleportGoldRainFiftyTapsAndAutoTapsRunLocked()
    {
        Start();
        int level = EraManager.Instance.currentLevel;
        // Engine.Click runs no frame, so the anchors are read right after the teleport, before any
        // scrolling.
        Assert.True(Engine.Click(Find("Teleport")));
        // Teleport puts the finish at 1900 and the start one level's distance behind it. The race
        // ends within 0.1 s, adding one level.
        Assert.Equal(1900, Game.finishSprite.leftAnchor.absolute);
        Assert.Equal(1900 - Game.levelDistance, Game.startSprite.leftAnchor.absolute);
        Wait(0.1f);
        Assert.Equal(level + 1, EraManager.Instance.currentLevel);
        Assert.False(Click("Teleport"));
        Assert.True(Click("GoldRain"));
        Wait(1);
        var rain = Enumerable.Range(0, 200).Select(i => Find("Coin(Clone)#" + i)).TakeWhile(c => c != null);
        // The gold rain spawns 9 to 11 coins whose x is 100 within a second.
        Assert.InRange(rain.Count(c => c.GetComponent<CoinJump>().x == 100), 9, 11);
        Assert.False(Click("GoldRain"));
        Assert.True(Click("FiftyTaps"));
        Wait(30.1f);
        // FiftyTaps brings totalClicks to 450 over 30.1 seconds.
        Assert.Equal(450, Game.totalClicks);
        Assert.True(Click("AutoTaps"));
        Assert.True(Get<TapTap>("TapTap").isActive);
        // The four power-ups used so far bring the PowerUps achievement to 4.
        Assert.Equal(4f, Achieve(AchieveManager.Type.PowerUps));
        // auto taps while the finger is held below the floor line, where no coin spawns
        Engine.Press(Find("TapTap"), true);
        // A held press with the pointer at y 0 lets auto taps run below where coins spawn.
        Input.mousePosition = new Vector3(360, 0, 0);
        int taps = Game.totalClicks;
        Assert.DoesNotContain("Exception", Printed(() => Wait(5)));
        // Five seconds of auto taps add 20 to 25 clicks and print no exception.
        Assert.InRange(Game.totalClicks - taps, 20, 25);
    }

    [Fact]
    public void DoubleMoneyAfterVideo()
    {
        Start();
        Click("DoubleMoney");
        // Answering No closes the confirm with no video.
        Assert.DoesNotContain("[ad]", Video("DoubleMoneyConfirm/No"));
        Assert.False(Shown("DoubleMoneyConfirm"));
        Click("DoubleMoney");
        // Yes plays the video and turns on double money: the gold multiplier goes to 2 and X2Money
        // is saved near 900.
        Assert.Contains("[ad] rewarded video shown", Video("DoubleMoneyConfirm/Yes"));
        Assert.True(Shown("DoubleMoneyActive"));
        Assert.False(Shown("DoubleMoney"));
        Assert.Equal(2f, Stat(StatisticsManager.Type.goldMult));
        Assert.InRange(PlayerPrefs.GetFloat("X2Money"), 899, 900);
    }

    [Fact]
    public void FreeChestOpensPrizeMenu()
    {
        Start();
        Assert.Equal("FREE", Text("FreeChestTime"));
        Assert.True(Shown("FreeChestIcon"));
        Click("FreeChest");
        // The free chest pays 4.50K gold and 3 crystals, then locks behind a 21600 s countdown
        // with its icon hidden.
        Prize("BothWindow", "4.50K", "3");
        Clock("FreeChestTime", 21600);
        Assert.False(Enabled("FreeChest"));
        Assert.False(Shown("FreeChestIcon"));
    }

    [Fact]
    public void AdsChestAfterVideo()
    {
        Start();
        Assert.Equal("BONUS", Text("AdsChestTime"));
        Click("AdsChest");
        Assert.Contains("[ad] rewarded video shown", Video("AdsChestConfirm/Yes"));
        // The video chest pays 15.00K and 10, then locks for 14400 s.
        Prize("BothWindow", "15.00K", "10");
        Clock("AdsChestTime", 14400);
        Assert.False(Enabled("AdsChest"));
    }

    [Fact]
    public void FiveCrystalsAfterVideo()
    {
        Start();
        Assert.False(Shown("FiveCrystals/Fade"));
        // When the offer is ready, no negative countdown is shown.
        Assert.False(Shown("FiveCrystalsTime") && Text("FiveCrystalsTime").Contains("-"), "no negative countdown when ready");
        Assert.True(Click("FiveCrystals"));
        Assert.Contains("[ad] rewarded video shown", Video("FiveCrystalsConfirm/Yes"));
        Prize("CrystalWindow", null, "5");
        // Get rains the 5 crystals, and Collect picks them up.
        Click("PrizeMenu/Get");
        Collect();
        Assert.Equal(5, Game.crystals);
        // The offer then fades, refuses clicks and counts down 3600 s.
        Assert.True(Shown("FiveCrystals/Fade"));
        Assert.False(Click("FiveCrystals"));
        Clock("FiveCrystalsTime", 3600);
    }

    [Fact]
    public void PrizeMenuGetRainsGoldAndCrystals()
    {
        Start();
        Click("FreeChestIcon");
        Assert.True(Click("PrizeMenu/Get"));
        Assert.False(Shown("PrizeMenu"));
        Collect();
        // Collecting the free chest's rain adds exactly its shown 4.50K gold and 3 crystals.
        Assert.Equal(4500f, Game.money);
        Assert.Equal(3, Game.crystals);
    }

    [Fact]
    public void DailyRewardFirstDay()
    {
        Start();
        Click("DailyRewardOpen");
        // On the first day only Day1 is open. Claiming it pays 4.50K and 1 and saves DaysPassed as
        // 1.
        Assert.False(Shown("Day2"));
        Assert.True(Click("Day1"));
        Prize("BothWindow", "4.50K", "1");
        Assert.False(Shown("Day1"));
        Assert.True(Shown("Opened1"));
        Assert.Equal(1, PlayerPrefs.GetInt("DaysPassed"));
    }

    [Fact]
    public void RouletteFreeSpinPaysAPrize()
    {
        Start();
        Click("RouletteOpen");
        Assert.False(Shown("NextFreeSpin"));
        Assert.True(Click("Spin"));
        // Close is refused while the wheel turns, and 3.5 s is enough for it to stop.
        Assert.False(Click("Roulette/Close"));
        Wait(3.5f);
        Assert.True(Shown("RoulettePrize"));
        Assert.True(Game.money > 0 || Game.crystals > 0);
        Assert.Equal(1f, Stat(StatisticsManager.Type.rouletteTimes));
        Assert.Equal(1f, Achieve(AchieveManager.Type.RouletteTaps));
        Assert.False(Shown("Spin"));
        // A free spin hides Spin and counts down 14400 s to the next one.
        Clock("NextFreeSpin", 14400, "Next free spin in ");
        // a coin granted while the free spin is due is kept for a second spin
        PlayerPrefs.SetFloat("RouletteCD", Ago(E10, 14400));
        Wait(0.1f);
        Get<Roulette>("Roulette/Wheel").AddCoin(1);
        Wait(0.1f);
        Assert.True(Click("Spin"));
        Wait(3.5f);
        Assert.True(Shown("Spin"));
    }

    [Fact]
    public void EarthMoonGiftAfterVideo()
    {
        Start();
        Wait(35);
        Assert.True(Shown("EarthMoon"));
        // Seed 0 fixes which offer opens and what it gives: the moon title and a gift of 1
        // crystal.
        Random.InitState(0);
        Click("EarthMoon");
        Assert.True(Shown("Offer/MoonTitle"));
        Assert.False(Shown("Offer/ProfessorTitle"));
        Assert.Equal(1f, Stat(StatisticsManager.Type.professorMoon));
        string gift = Text("GiftAmount");
        int crystals = Game.crystals;
        // The gift is paid only after the video, once its coins are collected.
        Assert.Contains("[ad] rewarded video shown", Video("Offer/Watch"));
        Assert.False(Shown("Offer"));
        Collect();
        Assert.Equal("1", gift);
        Assert.Equal(crystals + 1, Game.crystals);
    }

    [Fact]
    public void OfflineMoneyAfterQuit()
    {
        // GlobalTime 1200 s in the past on the E10 scale counts as 20 minutes away, which pays
        // 4800 gold, 4 per second.
        PlayerPrefs.SetFloat("GlobalTime", Ago(E10, 1200));
        Start();
        Wait(0.2f);
        Assert.True(Shown("OfflineMoney"));
        Assert.Equal("4.80K", Text("X1Amount"));
        Click("OfflineMoney/X1");
        Assert.False(Shown("OfflineMoney"));
        Assert.Equal(4800f, Game.money);
    }

    [Fact]
    public void CooldownsLockUntilTheirTimeThenFree()
    {
        void Saved(float hoursAgo)
        {
            // The chest, crystal and daily keys are stamped on the E30 scale and the roulette on
            // E10, all the same hours ago.
            foreach (var k in new[] { "FreeChestCD", "AdsChestCD", "FiveCrystalsCD", "DailyLeft" })
                PlayerPrefs.SetFloat(k, Ago(E30, hoursAgo * 3600));
            PlayerPrefs.SetFloat("RouletteCD", Ago(E10, hoursAgo * 3600));
            PlayerPrefs.SetInt("DaysPassed", 1);
        }
        Saved(0.5f);
        Start();
        Click("DailyRewardOpen");
        Click("RouletteOpen");
        // Half an hour into each cooldown, these remain: free chest 21600 - 1800 = 19800, video
        // chest 12600, crystals 1800, roulette 12600.
        Clock("FreeChestTime", 19800);
        Assert.False(Enabled("FreeChest"));
        Assert.False(Shown("FreeChestIcon"));
        Assert.False(Shown("FreeChestLight"));
        Clock("AdsChestTime", 12600);
        Assert.False(Enabled("AdsChest"));
        Assert.False(Shown("AdsChestLight"));
        Clock("FiveCrystalsTime", 1800);
        Assert.False(Click("FiveCrystals"));
        Clock("NextFreeSpin", 12600, "Next free spin in ");
        Assert.False(Shown("Spin"));
        Assert.False(Shown("SpinReady"));
        Assert.False(Shown("Day2"));
        Assert.True(Shown("Opened1"));
        Engine.Quit();
        // 24.1 hours ago clears every cooldown and opens the second daily reward.
        Saved(24.1f);
        Start();
        Click("DailyRewardOpen");
        Click("RouletteOpen");
        Assert.Equal("FREE", Text("FreeChestTime"));
        Assert.True(Shown("FreeChestIcon"));
        Assert.True(Enabled("FreeChest"));
        Assert.Equal("BONUS", Text("AdsChestTime"));
        Assert.True(Enabled("AdsChest"));
        Assert.True(Click("FiveCrystals"));
        Assert.False(Shown("NextFreeSpin"));
        Assert.True(Enabled("Spin"));
        Assert.True(Shown("SpinReady"));
        Assert.True(Click("Day2"));
        // Day 2 pays 7.50K and 5, and DaysPassed becomes 2.
        Prize("BothWindow", "7.50K", "5");
        Assert.Equal(2, PlayerPrefs.GetInt("DaysPassed"));
    }

    [Fact]
    public void DailyWeekStartsOverAfterSeventhDay()
    {
        PlayerPrefs.SetInt("DaysPassed", 6);
        Start();
        Click("DailyRewardOpen");
        Assert.True(Click("Day7"));
        // Day 7 pays 45.00K and 30.
        Prize("BothWindow", "45.00K", "30");
        Engine.Quit();
        // A DailyLeft stamp 86401 s old makes the next day start the week again at Day1, with
        // DaysPassed back to 1.
        PlayerPrefs.SetFloat("DailyLeft", Ago(E30, 86401));
        Start();
        Click("DailyRewardOpen");
        Assert.True(Shown("Opened1"));
        Assert.False(Shown("Opened7"));
        Assert.False(Shown("Day7"));
        Assert.True(Click("Day1"));
        Prize("BothWindow", "4.50K", "1");
        Assert.Equal(1, PlayerPrefs.GetInt("DaysPassed"));
    }

    [Fact]
    public void OfflineMoneyIsCappedByItsUpgrade()
    {
        PlayerPrefs.SetInt("Level19", 2);
        PlayerPrefs.SetInt("Crystals", 20);
        // Away 36000 s, the X1 amount is capped at 21.60K, not the 144000 the 4-per-second rate
        // would give.
        PlayerPrefs.SetFloat("GlobalTime", Ago(E10, 36000));
        Start();
        Wait(0.2f);
        Assert.Equal("21.60K", Text("X1Amount"));
        Assert.Equal("43.20K", Text("X2Amount"));
        Assert.Equal("64.80K", Text("X3Amount"));
        // X2 and X3 double and triple the capped amount. X3 costs 15 crystals, so 20 leaves 5.
        Assert.Equal("15", Text("X3Price"));
        Click("OfflineMoney/X3");
        Assert.Equal(64800f, Game.money);
        Assert.Equal(5, Game.crystals);
    }

    [Fact]
    public void OfflineMoneyNeedsThirtySecondsAway()
    {
        Start();
        Wait(0.2f);
        Assert.False(Shown("OfflineMoney"));
        // A pause and resume with GlobalTime unchanged brings no popup.
        Engine.Pause(true);
        Engine.Pause(false);
        Wait(0.2f);
        Assert.False(Shown("OfflineMoney"));
        Engine.Pause(true);
        // Setting GlobalTime 1200 s back during the pause makes the resume show the popup. X2 pays
        // 9.60K after a video.
        PlayerPrefs.SetFloat("GlobalTime", Ago(E10, 1200));
        Engine.Pause(false);
        Wait(0.2f);
        Assert.True(Shown("OfflineMoney"));
        Assert.Equal("9.60K", Text("X2Amount"));
        Assert.Contains("[ad] rewarded video shown", Video("OfflineMoney/X2"));
        Assert.Equal(9600f, Game.money);
    }

    [Fact]
    public void RouletteLandsOnTheDrawnItemAndPaysIt()
    {
        PlayerPrefs.SetInt("Crystals", 3);
        // A RouletteCD only 60 s old keeps the free spin unavailable, so the paid spin is used.
        PlayerPrefs.SetFloat("RouletteCD", Ago(E10, 60));
        Start();
        Click("RouletteOpen");
        Assert.False(Shown("Spin"));
        var prizes = Get<RouletteManager>("Roulette").prizes;
        Random.InitState(3);
        // With seed 3, the draw falls in 0 to 99. The prize is the first whose running sum of
        // chances passes it.
        int draw = Random.Range(0, 100), sum = 0;
        var item = prizes.First(p => draw < (sum += p.chance));
        // Reseeding with 3 makes the game draw the same number the line above drew.
        Random.InitState(3);
        Assert.True(Click("SpinCrystals"));
        Assert.False(Enabled("SpinCrystals"));
        // The wheel turns to 1440 plus the prize's angle, four full turns past the start.
        Assert.Equal(1440 + item.angle, Get<TweenRotation>("Roulette/Wheel").to.z);
        Wait(3.5f);
        Assert.Equal(item.text.text, Text("RoulettePrize/Amount"));
        Assert.Equal(item.sprite, Get<UI2DSprite>("RoulettePrize/Picture").sprite2D);
        // Only the drawn prize's own type is paid: its num in money or crystals, the other stays
        // 0.
        Assert.Equal(item.type == RewardManager.RewardType.money ? item.num : 0, Game.money);
        Assert.Equal(item.type == RewardManager.RewardType.crystals ? item.num : 0, Game.crystals);
        // a paid spin takes no coin that the player doesn't hold
        Get<Roulette>("Roulette/Wheel").AddCoin(1);
        Wait(0.1f);
        Assert.True(Shown("Spin"));
    }

    [Fact]
    public void VideoNotShownPaysNothingAndReleasesListeners()
    {
        PlayerPrefs.SetFloat("GlobalTime", Ago(E10, 1200));
        Start();
        Wait(35);
        float money = Game.money;
        // With no video ready, each offer below takes its click but pays and marks nothing.
        AdMob.Instance.videoReady = false;
        foreach (var p in new[] { "OfflineMoney/X2", "DoubleMoney", "DoubleMoneyConfirm/Yes", "AdsChest", "AdsChestConfirm/Yes",
            "EarthMoon", "Offer/Watch", "RouletteOpen", "SpinVideo" })
            Assert.True(Click(p), p);
        Assert.False(Shown("Offer"));
        Assert.False(Shown("PrizeMenu"));
        Assert.False(Shown("DoubleMoneyActive"));
        Assert.Equal(money, Game.money);
        Assert.Equal(0f, Stat(StatisticsManager.Type.rouletteTimes));
        AdMob.Instance.videoReady = true;
        Click("FiveCrystals");
        // Exactly one video plays once the ad is ready, so none of the offers refused above fires
        // along with it.
        Assert.Single(Regex.Matches(Video("FiveCrystalsConfirm/Yes"), "rewarded video shown"));
        Prize("CrystalWindow", null, "5");
        Assert.False(Shown("DoubleMoneyActive"));
        // The refused video chest never stamped its cooldown, and no spin or gold was counted.
        Assert.False(PlayerPrefs.HasKey("AdsChestCD"));
        Assert.Equal(0f, Stat(StatisticsManager.Type.rouletteTimes));
        Assert.Equal(money, Game.money);
        Assert.False(Shown("Offer"));
    }

    [Fact]
    public void CrystalsShortBuyNothing()
    {
        PlayerPrefs.SetInt("Crystals", 2);
        PlayerPrefs.SetFloat("GlobalTime", Ago(E10, 1200));
        PlayerPrefs.SetFloat("RouletteCD", Ago(E10, 60));
        Start();
        Wait(0.2f);
        // X3 costs 15 crystals, so 2 buy nothing.
        Assert.True(Click("OfflineMoney/X3"));
        Assert.Equal(0f, Game.money);
        Assert.True(Click("RouletteOpen"));
        // A paid spin with too few crystals gives no prize and takes none.
        Assert.True(Click("SpinCrystals"));
        Wait(3.5f);
        Assert.False(Shown("RoulettePrize"));
        Assert.Equal(2, Game.crystals);
        Click("PremiumTab");
        // Upgrade7's cost of 10 keeps its buy disabled and unbought.
        Assert.False(Enabled("Upgrade7/Buy"));
        Assert.False(Click("Upgrade7/Buy"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level7"));
        Assert.Equal(0f, Stat(StatisticsManager.Type.rouletteTimes));
    }

    [Fact]
    public void DeLorianComesFromLevelThirty()
    {
        PlayerPrefs.SetInt("currentLevel", 29);
        Start();
        // Shortening deTimer brings the check forward to 0.2 s.
        AdsManager.Instance.deTimer = 0.1f;
        Wait(0.2f);
        // At level 29 the offer stays hidden; at level 30 it appears.
        Assert.False(Shown("DeLorian"));
        Engine.Quit();
        PlayerPrefs.SetInt("currentLevel", 30);
        Start();
        AdsManager.Instance.deTimer = 0.1f;
        Wait(0.2f);
        Assert.True(Shown("DeLorian"));
        Click("DeLorian");
        // It opens the professor version of the offer and adds one to PrizesOpened.
        Assert.True(Shown("Offer/ProfessorTitle"));
        Assert.False(Shown("Offer/MoonTitle"));
        Assert.Equal(1f, Achieve(AchieveManager.Type.PrizesOpened));
    }
}
