using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the game's meta features end to end through the Play base class. Each test seeds
/// PlayerPrefs, calls Start, clicks objects by path and steps time with Wait. It then checks shown
/// objects, label texts, component fields, saved prefs and the console text captured by Printed.
/// Prefs are always set before Start so that the game finds them, and Restart checks that what was
/// saved comes back in a fresh run. QuickWin seeds a race that is won within the first second, for
/// tests that need a win.
/// </summary>
public class MetaTests : Play
{
    static RewardedVideoController Rvc => RewardedVideoController.Instance;

    // A race won in the first frames: the finish is just ahead of the hero, the enemy far behind.
    static void QuickWin(int finishX = 1900)
    {
        // Each caller runs this before Start(), so these positions are in place when the race
        // begins.
        PlayerPrefs.SetInt("FinishX", finishX);
        PlayerPrefs.SetFloat("EnemyX", -500f);
    }

    /// <summary>
    /// Taps is seeded at 99, so the single tap below reaches the first target of 100. Taking it
    /// pays 5 crystals and moves the row on to a target of 1000 with a reward of 10.
    /// </summary>
    [Fact]
    public void AchievementRewardTakenFromItsRow()
    {
        PlayerPrefs.SetFloat("achieve_level_Taps", 99);
        Start();
        // Opening the achievements tab and leaving it clears its New marker, so a marker seen
        // after the tap must come from the tap itself.
        Click("AchievementsTab");
        Click("ShopTab");
        Assert.False(Shown("AchievementsTab/New"));
        Click("TapTap");
        Assert.True(Shown("AchievementsTab/New"));
        Click("AchievementsTab");
        Assert.Equal("Taps: 100/100", Text("Achievement(Clone)/Label"));
        Assert.True(Click("Achievement(Clone)/Get"));
        Assert.Equal(5, Game.crystals);
        Assert.Equal("Taps: 100/1000", Text("Achievement(Clone)/Label"));
        Assert.Equal("10", Text("Achievement(Clone)/Reward"));
        Assert.True(Shown("Achievement(Clone)/Dot0"));
        Assert.False(Shown("Achievement(Clone)/Dot1"));
        Assert.Equal(1, PlayerPrefs.GetInt("achieve_reward_Taps"));
    }

    /// <summary>
    /// With Taps at 1e6 every tier is met, so five Get clicks in a row take 5, 10, 15, 20 and 25
    /// crystals, 75 in all. After that the row has no Get button and an empty reward.
    /// </summary>
    [Fact]
    public void AchievementRewardsRiseByFiveUntilTheFifth()
    {
        PlayerPrefs.SetFloat("achieve_level_Taps", 1e6f);
        PlayerPrefs.SetInt("achieve_reward_TotalCrystals", 5);
        Start();
        Assert.True(Shown("AchievementsTab/New"));
        Click("AchievementsTab");
        int[] got = new int[5];
        // Each reward is measured as the change in crystals around one click, and dot i must show
        // after the i-th take.
        for (int i = 0; i < 5; i++)
        {
            int before = Game.crystals;
            Assert.True(Click("Achievement(Clone)/Get"));
            got[i] = Game.crystals - before;
            Assert.True(Shown($"Achievement(Clone)/Dot{i}"));
        }
        Assert.Equal(new[] { 5, 10, 15, 20, 25 }, got);
        Assert.False(Shown("Achievement(Clone)/Get"));
        Assert.Equal("Taps: 1000000/1000000", Text("Achievement(Clone)/Label"));
        Assert.Equal("", Text("Achievement(Clone)/Reward"));
        Assert.Equal(1f, Get<UI2DSprite>("Achievement(Clone)/Fill").fillAmount);
    }

    [Fact]
    public void StatisticsFollowAndAreSaved()
    {
        Start();
        Click("StatisticsOpen");
        // Indexes 0 to 14 are probed and exactly 14 rows must exist, so one statistic more or
        // fewer fails here.
        Assert.Equal(14, Enumerable.Range(0, 15).Count(i => Find($"Stat(Clone)#{i}") != null));
        Assert.Equal("Total Taps", Text("Stat(Clone)#0/Name"));
        Click("TapTap");
        Assert.Equal("1", Text("Stat(Clone)#0/Value"));
        // One second of play shows in row 13 as 0:00:01.
        Wait(1);
        Assert.Equal("0:00:01", Text("Stat(Clone)#13/Value"));
        // The stub's GetFloat returns a value only if it was stored as a float, so this also
        // checks that the stat is saved with SetFloat.
        Assert.Equal(1f, PlayerPrefs.GetFloat("stat_totalTaps"));
    }

    [Fact]
    public void BeatenEnemyUnlocksItsCard()
    {
        // A finish at 2100 is reached within the one second waited below, which moves the level to
        // 1 and unlocks the beaten enemy's card.
        QuickWin(2100);
        Start();
        int e = CardManager.Instance.currentEnemy;
        // Visiting the cards tab and leaving it clears its New marker, so the marker checked after
        // the win comes from the unlock.
        Click("CardsTab");
        Click("ShopTab");
        Assert.False(Shown("CardsTab/New"));
        Wait(1);
        Assert.Equal(1, EraManager.Instance.currentLevel);
        // The saved card key is one above the enemy index, so enemy 0 would save Card1.
        Assert.Equal(1, PlayerPrefs.GetInt("Card" + (e + 1)));
        Assert.True(Shown("CardsTab/New"));
        Click("CardsTab");
        Assert.Equal("card" + e, Get<UI2DSprite>($"Card(Clone)#{e}").sprite2D.name);
        Assert.Equal("card_empty", Get<UI2DSprite>("Card(Clone)#50").sprite2D.name);
        Click($"Card(Clone)#{e}");
        Assert.True(Shown("CardInfo"));
        Assert.Equal("card" + e, Get<UI2DSprite>("CardInfo/Art").sprite2D.name);
        Click("CardInfo/Close");
        Click("Card(Clone)#50");
        Assert.Equal("card_empty", Get<UI2DSprite>("CardInfo/Art").sprite2D.name);
    }

    [Fact]
    public void SettingsMuteMusicAndEffectsAndStaySo()
    {
        Start();
        Click("SettingsOpen");
        // MusicOn mutes the music and EffectsOn turns effects off, and each click must be taken.
        Assert.True(Click("MusicOn"));
        Assert.True(Click("EffectsOn"));
        Assert.True(Get<AudioSource>("SoundPlayer/Music").mute);
        Assert.DoesNotContain("♪ Tap", Printed(() => Click("TapTap")));
        // After the restart both settings must come back from PlayerPrefs, with effects saved as
        // EffectOn 0.
        Restart();
        Assert.True(Get<AudioSource>("SoundPlayer/Music").mute);
        Assert.Equal(0, PlayerPrefs.GetInt("EffectOn"));
        Click("SettingsOpen");
        Assert.True(Click("MusicOff"));
        Assert.True(Click("EffectsOff"));
        Assert.False(Get<AudioSource>("SoundPlayer/Music").mute);
        Assert.Contains("♪ Tap", Printed(() => Click("TapTap")));
    }

    [Fact]
    public void SoundPlayerPlaysClipsAndLoops()
    {
        Start();
        var s = SoundPlayer.Instance;
        var loop = s.sounds["Roulette"];
        // A one-shot clip prints its name and volume, which Printed captures.
        Assert.Contains("♪ Prize (volume 1", Printed(() => s.PlaySound(s.sounds["Prize"])));
        s.SetLoopPitch(1.5f);
        s.SetLoopVolume(0.5f);
        Assert.Contains("♪ loop Roulette (volume 0.5, pitch 1.5)", Printed(() => s.PlayLoopSound(loop)));
        // Asking for a second loop while one already plays prints nothing.
        Assert.Equal("", Printed(() => s.PlayLoopSound(s.sounds["Bonus"])));
        s.StopLoopSound();
        Assert.False(s.loopSoundSource.isPlaying);
        // With a 0.5 s delay nothing prints at once, and the loop starts within the next 0.6 s.
        Assert.Equal("", Printed(() => s.PlayLoopSound(loop, 0.5f)));
        Assert.Contains("♪ loop Roulette", Printed(() => Wait(0.6f)));
        s.StopLoopSound();
        // Stopping inside the delay cancels the pending loop, so nothing plays when the delay runs
        // out.
        s.PlayLoopSound(loop, 0.5f);
        s.StopLoopSound();
        Assert.DoesNotContain("♪ loop", Printed(() => Wait(0.6f)));
        // A named loop gets its own object, LoopSoundObject_x. SetLoopVolume reaches it, and
        // stopping it by name removes the object.
        s.PlayLoopSound(loop, 0, "x");
        s.SetLoopVolume(0.3f);
        Assert.Equal(0.3f, Get<AudioSource>("LoopSoundObject_x").volume);
        s.StopLoopSound("x");
        Assert.Null(Find("LoopSoundObject_x"));
    }

    [Fact]
    public void TabsSwitchPanelsAndPopupsKeepStatus()
    {
        Start();
        // ActivateNew(1) raises the New marker on the upgrades tab, and opening that tab clears
        // it.
        UIController.Instance.ActivateNew(1);
        Assert.Contains("♪ Tab", Printed(() => Click("UpgradesTab")));
        Assert.True(Shown("UpgradesPanel"));
        Assert.False(Shown("ShopPanel"));
        Assert.False(Shown("UpgradesTab/New"));
        Assert.Equal("tab_active", Get<UI2DSprite>("UpgradesTab").sprite2D.name);
        Assert.Equal("tab_passive", Get<UI2DSprite>("ShopTab").sprite2D.name);
        Assert.True(Shown("UpgradesTab/IconActive"));
        Assert.False(Shown("ShopTab/IconActive"));
        Click("ShopTab");
        Click("RouletteOpen");
        Assert.True(Shown("Roulette"));
        Assert.True(UIController.Instance.CheckWindowStatus(UIController.Type.Roulette));
        Click("Roulette/Close");
        Assert.False(Shown("Roulette"));
        Assert.False(UIController.Instance.CheckWindowStatus(UIController.Type.Roulette));
    }

    [Fact]
    public void HalloweenStartsOnceADayAndTheBackButtonEndsIt()
    {
        Start();
        // Starting the event swaps the scenery to hallow art, picks enemy 101 or 102 and unlocks
        // Card101.
        Assert.True(Click("Halloween"));
        Assert.True(Game.isHallow);
        Assert.Equal("hallow_layer1_0", Get<UI2DSprite>("Layer1").sprite2D.name);
        Assert.InRange(CardManager.Instance.currentEnemy, 101, 102);
        Assert.Equal(1, PlayerPrefs.GetInt("Card101"));
        Assert.True(Shown("HallowBack"));
        Wait(0.1f);
        // A second start 0.1 s later is refused, since the event runs once a day.
        Assert.False(Click("Halloween"));
        Assert.True(Click("HallowBack"));
        Assert.False(Game.isHallow);
        Assert.False(Shown("HallowBack"));
        Assert.Equal("era_layer1_0", Get<UI2DSprite>("Layer1").sprite2D.name);
    }

    [Fact]
    public void HalloweenPaysSixHundredAndEndsAtLevel55()
    {
        // Level 54 plus a quick win reaches level 55, which ends the event. The win leaves ten
        // money coins of 600 each, 6000 in all.
        QuickWin(1830);
        PlayerPrefs.SetInt("isHallow", 1);
        PlayerPrefs.SetInt("currentLevelHallow", 54);
        Start();
        Wait(0.1f);
        Assert.Equal(55, EraManager.Instance.currentLevelHallow);
        Assert.False(Game.isHallow);
        // Coins 0 to 19 are probed and crystal coins are dropped, leaving only the money coins.
        var coins = Enumerable.Range(0, 20).Select(i => Find($"Coin(Clone)#{i}")).Where(c => c != null)
            .Select(c => c.GetComponent<CoinJump>()).Where(c => !c.isCrystal).ToList();
        Assert.Equal(10, coins.Count);
        Assert.All(coins, c => Assert.Equal(600f, c.x));
    }

    [Fact]
    public void CheatButtonsChangeEraWithACoin()
    {
        Start();
        // CheatNext jumps to era 1 at level 55 and spawns a coin whose x is 30000, and CheatPrev
        // returns to era 0, level 0.
        Click("CheatNext");
        Assert.Equal(1, EraManager.Instance.eraNum);
        Assert.Equal(55, EraManager.Instance.currentLevel);
        Wait(0.1f);
        Assert.Equal(30000f, Get<CoinJump>("Coin(Clone)").x);
        Click("CheatPrev");
        Assert.Equal(0, EraManager.Instance.eraNum);
        Assert.Equal(0, EraManager.Instance.currentLevel);
    }

    [Fact]
    public void RateOpensTheStore()
    {
        Start();
        // The stub's OpenURL only prints, so the store link is checked in the printed text.
        Assert.Contains("Open URL: market://details?id=com.example.taprace", Printed(() => Click("Rate")));
    }

    [Fact]
    public void LockItemsUnlockAndShopCurrencyBuys()
    {
        Start();
        Click("LockShopOpen");
        // The simple item unlocks by watching a rewarded video, and this is saved as lockitem_2.
        Assert.True(Click("SimpleItem/Lock"));
        Assert.True(Shown("SimpleLockDialog"));
        Assert.Contains("[ad] rewarded video shown", Printed(() => Click("SimpleLockDialog/Yes")));
        Assert.False(Shown("SimpleItem/Lock"));
        Assert.False(Shown("SimpleLockDialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_2"));
        // Currency runs 0 + 500 free = 500, then minus the shop item's price of 100 = 400, then
        // plus 2500 from a video = 2900.
        Click("FreeReward");
        Assert.Equal("+500", Text("RewardDialog/Amount"));
        Click("RewardDialog/Yes");
        Assert.Equal(500, Rvc.currency);
        Click("ShopItem/Lock");
        Assert.Equal("100", Text("ShopLockDialog/Price"));
        Click("ShopLockDialog/Yes");
        Assert.Equal("400", Text("LockShop/Currency"));
        Assert.False(Shown("ShopItem/Lock"));
        Assert.False(Click("ShopItem/Lock"));
        Click("VideoReward");
        Assert.Equal("+2500", Text("RewardDialog/Amount"));
        Click("RewardDialog/Yes");
        Assert.Equal(2900, PlayerPrefs.GetInt("shopcurrency"));
        Restart();
        Click("LockShopOpen");
        foreach (var item in new[] { "SimpleItem", "ShopItem" })
            Assert.False(Click(item + "/Lock"), item);
        Assert.False(Shown("ShopLockDialog"));
        Assert.Equal("2900", Text("LockShop/Currency"));
    }

    [Fact]
    public void SavedProgressComesBack()
    {
        // The default finish of 1900 is reached within the 0.2 s waited below, so the restart must
        // bring back level 1 and two unlocked cards.
        QuickWin();
        PlayerPrefs.SetFloat("Money", 100);
        PlayerPrefs.SetFloat("achieve_level_Taps", 100);
        Start();
        Wait(0.2f);
        Click("AchievementsTab");
        // Taking the Taps reward at 100 pays the 5 crystals checked after the restart.
        Click("Achievement(Clone)/Get");
        Click("UpgradesTab");
        Click("Upgrade0/Buy");
        Click("TapTap");
        float money = Game.money;
        Restart();
        Assert.Equal(money, Game.money);
        Assert.Equal(5, Game.crystals);
        Assert.Equal(1, EraManager.Instance.currentLevel);
        Assert.Equal(1, Get<Upgrade>("Upgrade0").level);
        Click("StatisticsOpen");
        Assert.Equal("1", Text("Stat(Clone)#0/Value"));
        Assert.Equal(2, CardManager.Instance.cardsUnlocked);
    }

    [Fact]
    public void SceneLives()
    {
        PlayerPrefs.SetInt("currentLevel", 55);
        PlayerPrefs.SetFloat("Money", 5000);
        Start();
        var layer = Get<UITexture>("Layer2");
        var move = layer.GetComponent<MoveLayer>();
        // The layer scrolls by moving its uvRect, so its x grows over half a second.
        float x = layer.uvRect.x;
        Wait(0.5f);
        Assert.True(layer.uvRect.x > x);
        Click("TapTap");
        Assert.True(move.gameSpeed > move.basicSpeed);
        Wait(0.1f);
        Assert.True(Get<UITexture>("Snow").uvRect.y > 0);
        Assert.True(Get<UI2DSprite>("FreeChestLight").color.a < 1);
        Assert.NotEqual(Quaternion.identity, Game.hero.car.transform.GetChild(1).localRotation);
        Assert.NotEqual(Quaternion.identity, Game.hero.car.transform.GetChild(0).localRotation);
        Assert.False(Shown("Pet0/PetSprite"));
        Click("UpgradesTab");
        Click("Upgrade21/Buy");
        // The pet sprite shows within 0.02 s of buying upgrade 21, and its height then changes
        // over 0.1 s.
        Wait(0.02f);
        Assert.True(Shown("Pet0/PetSprite"));
        float y = Find("Pet0").transform.localPosition.y;
        Wait(0.1f);
        Assert.NotEqual(y, Find("Pet0").transform.localPosition.y);
        Click("BigSpeed");
        // At time scale 0 the stub's deltaTime is 0, so a positive particle time shows that the
        // effect advanced by some other step.
        Time.timeScale = 0;
        Engine.Frame();
        // timeScale is static, so it is restored before the next test runs.
        Time.timeScale = 1;
        Assert.True(Get<ParticleSystem>("BigSpeedEffect").time > 0);
    }

    [Fact]
    public void FingerVanishesAndCarsJump()
    {
        Start();
        Click("TapTap");
        Assert.NotNull(Find("Finger(Clone)"));
        Wait(0.16f);
        Assert.Null(Find("Finger(Clone)"));
        Click("CheatNext");
        Wait(0.1f);
        // The enemy car is up at 0.1 s and back at 0 by 0.6 s. That comparison is exact, so a
        // landing that only comes near 0 fails.
        Assert.True(Game.enemy.car.transform.localPosition.y > 0);
        Wait(0.5f);
        Assert.Equal(0f, Game.enemy.car.transform.localPosition.y);
    }

    [Fact]
    public void AddCurrencyAppliesTheItemMultiplier()
    {
        Start();
        // Item 1 turns 2000 into 2500, a factor of 1.25, while item 9 adds no bonus. 2000 + 2500 +
        // 2000 = 6500, which shows in the label and in the saved shopcurrency.
        Assert.Equal(2000, Rvc.AddCurrency(2000));
        Assert.Equal(2500, Rvc.AddCurrency(2000, 1));
        Assert.Equal(2000, Rvc.AddCurrency(2000, 9));
        Assert.Equal(6500, Rvc.currency);
        Assert.Equal("6500", Text("LockShop/Currency"));
        Assert.Equal(6500, PlayerPrefs.GetInt("shopcurrency"));
    }

    [Fact]
    public void SecondsToTimeSwitchesToHoursAboveAnHour()
    {
        // 59.9 s drops its fraction and reads 0m:59s. Exactly 3600 s still reads in minutes as
        // 60m:00s. 3725 s is 62 min 5 s and reads 1h:02m, with the seconds dropped.
        Assert.Equal("0m:59s", RewardedVideoController.SecondsToTime(59.9f));
        Assert.Equal("60m:00s", RewardedVideoController.SecondsToTime(3600));
        Assert.Equal("1h:02m", RewardedVideoController.SecondsToTime(3725));
    }

    [Fact]
    public void ShopItemNeedsItsFullPrice()
    {
        // 99 is one short of the price of 100, so Yes only plays the click sound and keeps the
        // dialog open. Adding 1 lets the buy go through with the prize sound, leaving 0.
        PlayerPrefs.SetInt("shopcurrency", 99);
        Start();
        Click("LockShopOpen");
        Click("ShopItem/Lock");
        Assert.Equal("-100", Text("ShopLockDialog/BuyPrice"));
        Assert.Contains("♪ Click", Printed(() => Click("ShopLockDialog/Yes")));
        Assert.Equal(99, Rvc.currency);
        Assert.True(Shown("ShopItem/Lock"));
        Assert.True(Shown("ShopLockDialog"));
        Rvc.AddCurrency(1);
        Assert.Contains("♪ Prize", Printed(() => Click("ShopLockDialog/Yes")));
        Assert.Equal(0, Rvc.currency);
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_3"));
        Restart();
        Assert.Equal("+2500", Text("RewardDialog/Amount"));
    }

    [Fact]
    public void NoVideoNoRewardAndDisabledButtonTakesNoClick()
    {
        PlayerPrefs.SetFloat("Money", 5);
        Start();
        Click("LockShopOpen");
        // With no video ready, Yes on the reward dialog plays only the click sound, closes the
        // dialog and pays nothing.
        AdMob.Instance.videoReady = false;
        Click("VideoReward");
        Assert.Contains("♪ Click", Printed(() => Click("RewardDialog/Yes")));
        Assert.Equal(0, Rvc.currency);
        Assert.False(Shown("RewardDialog"));
        Click("UpgradesTab");
        // With 5 money, Upgrade0/Buy is disabled, and clicking it changes neither money nor level.
        Assert.False(Enabled("Upgrade0/Buy"));
        Assert.False(Click("Upgrade0/Buy"));
        Assert.Equal(5f, Game.money);
        Assert.Equal(0, Get<Upgrade>("Upgrade0").level);
    }
}
