/*
 * Drives the race side of the game through the Play base. Each test seeds PlayerPrefs, starts the
 * scene with Start or Near, then clicks, waits and reads labels, sprites and fields back to check
 * taps, coins, finishes, bosses, eras and upgrades. The static helpers reach state through the
 * game, era and statistics singletons or by object path, so every check uses the same lookups. The
 * base constructor quits the engine, points prefs at no file and seeds the random generator with
 * 7. A test that starts twice keeps whatever prefs the first run saved, and Collect and Near set
 * up the common situations.
 */
using UnityEngine;
using Xunit;
using S = StatisticsManager.Type;

public class RaceTests : Play
{
    static EraManager Era => EraManager.Instance;
    /// <summary>
    /// The boss tests read this component's isBossFailed flag to see whether the current boss
    /// counts as lost.
    /// </summary>
    static MoveFinish Line => Game.finish.GetComponent<MoveFinish>();
    static UI2DSprite Fin => Game.finishSprite;
    static int Stat(S t) => StatisticsManager.Instance.GetStat(t);
    /// <summary>
    /// The label is found by casting the enum to int and indexing statInfos, so the enum order and
    /// that array must line up.
    /// </summary>
    static string StatText(S t) => StatisticsManager.Instance.statInfos[(int)t].label2.text;
    static float X(Component c) => c.transform.localPosition.x;
    /// <summary>
    /// Builds the object path from the type number, so Up(11) reads the Upgrade component on
    /// "Upgrade11".
    /// </summary>
    static Upgrade Up(int type) => Get<Upgrade>("Upgrade" + type);
    static string Sprite(string path) => Get<UI2DSprite>(path).sprite2D.name;
    static float Fill(string path) => Get<UI2DSprite>(path).fillAmount;

    /// <summary>Clicks every coin on the road so they fly at once.</summary>
    static void Collect()
    {
        // The short wait gives coins spawned by the last action a frame to exist before they are
        // looked up.
        Wait(0.1f);
        // Walks "Coin(Clone)#0", "#1" and so on, stopping at the first index Find does not return,
        // so a gap in the numbering ends the sweep. Engine.Click runs no frame between clicks, so
        // all the coins fly together.
        for (int i = 0; Find("Coin(Clone)#" + i) is GameObject c; i++) Engine.Click(c);
        // Half a second lets the flying coins land and add their gold before the caller checks
        // money.
        Wait(0.5f);
    }

    /// <summary>A saved race at level with the finish `finish` ahead of the hero and the enemy at enemyX.</summary>
    static void Near(int level, int finish, float enemyX)
    {
        // Near(10, 300, -500) saves level 10, FinishX 2100 (1800 + 300) and the enemy at x -500,
        // then starts on those prefs.
        PlayerPrefs.SetInt("currentLevel", level);
        PlayerPrefs.SetInt("FinishX", 1800 + finish);
        PlayerPrefs.SetFloat("EnemyX", enemyX);
        Start();
    }

    [Fact]
    public void ComicPagesOnAfterItsDelayThenClosesForGood()
    {
        // Tutorial is set to 0 ahead of Start(false), which leaves Comic unset, so only the comic
        // opens.
        PlayerPrefs.SetInt("Tutorial", 0);
        Start(false);
        // Keeps the enemy's x so the test can show the race stays still while the comic is open.
        float enemy = X(Game.enemy);
        Click("Comic");
        Assert.True(Shown("Frame0") && Shown("Frame2"));
        // After 2.5 s the enemy has not moved, so the race is held for as long as a page is up.
        Wait(2.5f);
        Assert.Equal(enemy, X(Game.enemy));
        // The click after the delay turns to the next page: frames 3 to 5 replace frames 0 to 2.
        Click("Comic");
        Assert.False(Shown("Frame0"));
        Assert.True(Shown("Frame3") && Shown("Frame5"));
        // Pages on at most twice more, waiting 2.5 s before each click and stopping once the comic
        // closes.
        for (int i = 0; i < 2 && Shown("Comic"); i++) { Wait(2.5f); Click("Comic"); }
        Assert.False(Shown("Comic"));
        // Closing saves Comic = 1, which the Restart below reads so the comic stays closed.
        Assert.Equal(1, PlayerPrefs.GetInt("Comic"));
        Wait(0.1f);
        // Within 0.1 s of the comic closing, the enemy has moved.
        Assert.NotEqual(enemy, X(Game.enemy));
        Restart();
        Assert.False(Shown("Comic"));
    }

    [Fact]
    public void TutorialGivesGoldAfterFiveTapsAndEndsWithAGoldBuy()
    {
        // With no Tutorial key saved, Start(false) opens the tutorial at its first tip.
        Start(false);
        Assert.True(Shown("Tip0"));
        // The first tip is clicked only after a 1.1 s wait.
        Wait(1.1f);
        Click("Tip0");
        Assert.False(Shown("Tutorial"));
        for (int i = 0; i < 5; i++) Click("TapTap");
        // Five taps leave 64 gold, and the Upgrade0 buy takes 10 of it, leaving 54.
        Assert.Equal(64, Game.money);
        Assert.True(Shown("Tip1") && Shown("UpgradesPanel"));
        Click("Upgrade0/Buy");
        Assert.Equal(54, Game.money);
        // That gold buy ends the tutorial: the flag clears and Tutorial is saved as 0, so a
        // restart shows no tip.
        Assert.False(Game.isTutorial);
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
        Restart();
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void TapCountsSoundsSpawnsAndMovesTheRace()
    {
        Start();
        var start = Get<UI2DSprite>("Start");
        // Keeps the finish and start anchors so the scroll one tap causes can be measured.
        int f = Fin.leftAnchor.absolute, s = start.leftAnchor.absolute;
        float e = X(Game.enemy);
        // Printed gathers console output during the click, where the tap sound shows up as "♪
        // Tap".
        Assert.Contains("♪ Tap", Printed(() => Click("TapTap")));
        Assert.True(Shown("Coin(Clone)") && Shown("Finger(Clone)"));
        Wait(0.2f);
        Assert.Equal("1", Text("TapCounter"));
        Assert.Equal("1", StatText(S.totalTaps));
        Assert.Equal("Taps: 1/100", Text("Achievement(Clone)/Label"));
        // After one tap and 0.2 s the finish has moved 11 * 15 + 100 = 265 units left, and the
        // start moves by the same amount.
        Assert.Equal(f - 11 * 15 - 100, Fin.leftAnchor.absolute);
        Assert.Equal(s - 11 * 15 - 100, start.leftAnchor.absolute);
        // In the same 0.2 s the enemy drifts more than 50 units left, while the hero stays right
        // of zero.
        Assert.True(X(Game.enemy) < e - 50);
        Assert.True(X(Game.hero) > 0);
        Assert.False(Shown("Finger(Clone)"));
    }

    [Fact]
    public void CoinAddsItsGoldWhenClickedOrFliesAfterThreeSeconds()
    {
        // A FinishX of 20000 puts the finish far enough off that no race ends during the roughly
        // nine seconds waited here.
        PlayerPrefs.SetInt("FinishX", 20000);
        Start();
        Click("TapTap");
        // A clicked coin pays 2 gold within 0.3 s.
        Click("Coin(Clone)");
        Wait(0.3f);
        Assert.Equal(2, Game.money);
        Assert.Equal("2", Text("Money"));
        Click("TapTap");
        var coin = Find("Coin(Clone)").transform;
        // A coin left alone pays nothing for its first 2.9 s.
        Wait(2.9f);
        Assert.Equal(2, Game.money);
        Wait(0.2f);
        // Between 3.1 s and 3.3 s the coin's y grows, so it has started flying up.
        float y = coin.position.y;
        Wait(0.2f);
        Assert.True(coin.position.y > y);
        // Five more seconds let the flying coin land, taking money from 2 to 4.
        Wait(5);
        Assert.Equal(4, Game.money);
        // a coin that the pool handed out goes back to it once collected
        var pool = Get<CoinTweener>("Game");
        Click("TapTap");
        var pooled = Find("Coin(Clone)").GetComponent<CoinJump>();
        // DestroyCoin followed by InstantiateCoin cycles the coin through the pool before it is
        // clicked.
        pooled.DestroyCoin();
        pool.InstantiateCoin(null, null, Vector3.zero);
        Engine.Click(pooled.gameObject);
        Wait(1);
        // Clicking that coin still pays 2 gold and leaves it as the only inactive coin, with no
        // active ones.
        Assert.Equal(6, Game.money);
        Assert.Same(pooled, Assert.Single(pool.inactiveCoins));
        Assert.Empty(pool.activeCoins);
    }

    [Fact]
    public void HeroFirstWinsGoldLevelCardAndNextEnemy()
    {
        Start();
        // Keeps the current enemy's card index; winning saves "Card" + (index + 1) as 1.
        int card = CardManager.Instance.currentEnemy;
        // Seven idle seconds let the hero win the first race unaided, taking the level from 0 to
        // 1.
        Wait(7);
        Assert.Equal(1, Era.currentLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(1, Stat(S.totalRaces));
        Assert.Equal(1, PlayerPrefs.GetInt("Card" + (card + 1)));
        // After level 1 the era arrow reads 0.1.
        Assert.Equal(0.1f, Fill("EraArrow"), 4);
        // A finish anchor past 6000 shows a new race was laid out after the win.
        Assert.True(Fin.leftAnchor.absolute > 6000);
        Collect();
        // The first win's coins add up to 600 times the passive boost.
        Assert.Equal(600 * Game.globalPassiveBoost, Game.money, 2);
    }

    [Fact]
    public void EnemyFirstResetsTheRaceWithoutALevel()
    {
        // The enemy starts at x 300 with the finish 600 ahead, so the enemy arrives first within
        // half a second.
        Near(300, 600, 300);
        Assert.Contains("♪ Enemy", Printed(() => Wait(0.5f)));
        Assert.Equal(300, Era.currentLevel);
        // A lost race keeps level 300 and adds no race to the count, but the finish is still laid
        // out anew.
        Assert.Equal(0, Stat(S.totalRaces));
        Assert.True(Fin.leftAnchor.absolute > 6000);
    }

    [Fact]
    public void RacePositionsAreSavedAndComeBack()
    {
        Start();
        Click("TapTap");
        Wait(2);
        // Reads the positions the game saved after a tap and two seconds of running.
        int f = PlayerPrefs.GetInt("FinishX"), s = PlayerPrefs.GetInt("StartX");
        float e = PlayerPrefs.GetFloat("EnemyX");
        Assert.Equal(f, Fin.leftAnchor.absolute);
        Restart();
        // After a restart the finish and start each sit 15 units short of their saved values.
        Assert.Equal(f - 15, Fin.leftAnchor.absolute);
        Assert.Equal(s - 15, Get<UI2DSprite>("Start").leftAnchor.absolute);
        // The enemy comes back within 3 units below its saved x.
        Assert.InRange(X(Game.enemy), e - 3, e);
    }

    [Fact]
    public void EleventhRaceIsASmallBossWorthMoreCoinsAndACrystal()
    {
        // Level 10, the eleventh race, gets the small boss; with the enemy at -500 the hero wins
        // it.
        Near(10, 300, -500);
        Assert.True(Game.enemy.isSmallBoss);
        Assert.Equal("boss_small", Sprite("BossIcon"));
        Assert.True(Shown("BossLeave"));
        Wait(0.5f);
        Collect();
        Assert.Equal(11, Era.currentLevel);
        Assert.Equal(1, Stat(S.totalBosses));
        Assert.Equal(1, Game.crystals);
        // The boss pays 3000 times the passive boost, five times a first race's 600, plus one
        // crystal.
        Assert.Equal(3000 * Game.globalPassiveBoost, Game.money, 2);
        Assert.False(Shown("BossButton"));
    }

    [Fact]
    public void BigBossAtTheEraEndOpensTheNextEra()
    {
        // Level 54 is the last of era 0's 55 levels, so its enemy is the big boss.
        Near(54, 300, -500);
        Assert.True(Game.enemy.isBigBoss);
        Assert.Equal("boss_big", Sprite("BossIcon"));
        // The win plays "♪ NewEra" within half a second.
        Assert.Contains("♪ NewEra", Printed(() => Wait(0.5f)));
        Collect();
        Assert.Equal(1, Era.eraNum);
        Assert.True(Shown("NewEraPopup") && Shown("Snow") && Shown("HeroCar1"));
        Assert.Equal("era_layer1_1", Sprite("Layer1"));
        Assert.Equal("era_icon1", Sprite("CurrentEra"));
        Assert.Equal("era_icon2", Sprite("NextEra"));
        // Entering era 1 sets the passive boost to 2 and saves Card6.
        Assert.Equal(2, Game.globalPassiveBoost);
        Assert.Equal(1, PlayerPrefs.GetInt("Card6"));
        Assert.Equal("10", Text("NextLevel"));
        // The eighth achievement entry counts eras opened.
        Assert.Equal("Eras Opened: 1/1", Text("Achievement(Clone)#7/Label"));
        // A second after the win the popup is gone. The big boss leaves 3 crystals and 12000 gold,
        // and counts once among bosses.
        Wait(1);
        Assert.False(Shown("NewEraPopup"));
        Assert.Equal(3, Game.crystals);
        Assert.Equal(12000, Game.money);
        Assert.Equal(1, Stat(S.totalBosses));
    }

    [Fact]
    public void BuyingAnUpgradeSpendsGoldAndRaisesLevelCostAndMps()
    {
        // 210 gold covers Upgrade11's cost of 200 but not Upgrade2's cost of 1000.
        PlayerPrefs.SetFloat("Money", 210);
        Start();
        Click("UpgradesTab");
        Assert.Equal("+2 MPS", Text("Upgrade11/Bonus"));
        Assert.True(Enabled("Upgrade11/Buy"));
        Assert.False(Enabled("Upgrade2/Buy"));
        Click("Upgrade11/Buy");
        Assert.Equal(10, Game.money);
        Assert.Equal("LEVEL 1", Text("Upgrade11/Level"));
        // After one level the cost is 224, which is 200 * 1.12.
        Assert.Equal("224", Text("Upgrade11/Cost"));
        Assert.Equal("2 MPS", Text("Upgrade11/Output"));
        Assert.Equal("Total mps: 2", Text("Mps"));
        Assert.Equal("1.06", StatText(S.speedBonus));
        // The 10 gold left is short of 224, so the buy turns off again.
        Assert.False(Enabled("Upgrade11/Buy"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level11"));
    }

    [Fact]
    public void SavedLevelsSetBoostAndCostByGroup()
    {
        // Every level is loaded from prefs at start, with no buys made.
        PlayerPrefs.SetInt("currentLevel", 55);
        PlayerPrefs.SetInt("Level0", 20);
        foreach (int t in new[] { 1, 3, 11, 15, 21 }) PlayerPrefs.SetInt("Level" + t, 3);
        Start();
        // At level 20, Upgrade0's boost is 1.1^19 and its cost 10 * 1.1^20, about 67.27.
        Assert.Equal(Mathf.Pow(1.1f, 19), Up(0).upgradeBoost, 3);
        Assert.Equal(10 * Mathf.Pow(1.1f, 20), Up(0).cost, 2);
        // At level 3, Upgrade1's boost is 2 * 1.1^3 (about 2.662) and its cost 100 * 1.15^3 (about
        // 152.09).
        Assert.Equal(2 * 1.1f * 1.1f * 1.1f, Up(1).upgradeBoost, 4);
        Assert.Equal(100 * 1.15f * 1.15f * 1.15f, Up(1).cost, 2);
        // At level 3, Upgrade3's boost is 2, which fits the 1, 1.5 steps in the next test.
        Assert.Equal(2, Up(3).upgradeBoost, 4);
        // Upgrades 11, 15 and 21 share a boost of 0.03 at level 3.
        Assert.Equal(0.03f, Up(11).upgradeBoost, 4);
        Assert.Equal(0.03f, Up(15).upgradeBoost, 4);
        Assert.Equal(0.03f, Up(21).upgradeBoost, 4);
        // Upgrade11 at level 3 costs 200 * 1.12^3, about 280.99.
        Assert.Equal(200 * 1.12f * 1.12f * 1.12f, Up(11).cost, 2);
        // Unbought upgrades keep their base cost and a boost of 0.
        Assert.Equal(1000, Up(2).cost);
        Assert.Equal(0, Up(2).upgradeBoost);
        Assert.Equal(2000, Up(12).cost);
        Assert.Equal(0, Up(12).upgradeBoost);
        Assert.Equal("LEVEL 3", Text("Upgrade1/Level"));
        // At level 3, Upgrade1's progress bar fills to 0.03.
        Assert.Equal(0.03f, Fill("Upgrade1/Progress"), 4);
        Assert.Equal(1.09f, Game.playerBoost, 4);
        Assert.Equal(5.012f, Game.critChance, 4);
    }

    [Fact]
    public void BuysStepBoostAndCostByGroup()
    {
        PlayerPrefs.SetFloat("Money", 1e5f);
        PlayerPrefs.SetInt("Level0", 20);
        Start();
        Click("UpgradesTab");
        // Upgrade2 gives a boost of 5 at level 1 and 5.5 at level 2. Its cost grows from 1000 to
        // 1200 and then to 1440.
        Click("Upgrade2/Buy");
        Assert.Equal(5, Up(2).upgradeBoost, 4);
        Click("Upgrade2/Buy");
        Assert.Equal(5.5f, Up(2).upgradeBoost, 4);
        Assert.Equal(1440, Up(2).cost, 2);
        // Upgrade3 gives 1 at level 1 and 1.5 at level 2.
        Click("Upgrade3/Buy");
        Assert.Equal(1, Up(3).upgradeBoost, 4);
        Click("Upgrade3/Buy");
        Assert.Equal(1.5f, Up(3).upgradeBoost, 4);
        Click("Upgrade11/Buy");
        Click("Upgrade11/Buy");
        Assert.Equal(0.02f, Up(11).upgradeBoost, 4);
        // The spend traced: Upgrade2 costs 1000 + 1200 = 2200, Upgrade3 500 + 625 = 1125,
        // Upgrade11 200 + 224 = 424.
        Assert.Equal(1e5f - 2200 - 1125 - 424, Game.money, 1);
        Assert.Equal(2, PlayerPrefs.GetInt("Level3"));
        // the racer upgrades' boost adds to the passive boost, and a new race keeps it
        Assert.Equal(1 + Up(0).upgradeBoost + 5.5f, Game.globalPassiveBoost, 3);
        // ResetEnemy starts a new race, and the check after it shows the passive boost is
        // unchanged.
        Game.ResetEnemy();
        Assert.Equal(1 + Up(0).upgradeBoost + 5.5f, Game.globalPassiveBoost, 3);
    }

    [Fact]
    public void BoostersShowFromTapLevelsAndMaxLevelHidesTheBuy()
    {
        // Level0 at 79 and Level3 at 49 put both upgrades one buy short of a threshold.
        PlayerPrefs.SetFloat("Money", 1e9f);
        PlayerPrefs.SetInt("Level0", 79);
        PlayerPrefs.SetInt("Level3", 49);
        Start();
        Click("UpgradesTab");
        Assert.True(Shown("BoosterTitle") && Shown("Upgrade3"));
        Assert.False(Shown("Upgrade4"));
        // Taking Upgrade0 to 80 shows Upgrade4 but not Upgrade5, and raises the tap multiplier to
        // 3.
        Click("Upgrade0/Buy");
        Assert.True(Shown("Upgrade4"));
        Assert.False(Shown("Upgrade5"));
        Assert.Equal("3", StatText(S.tapMult));
        // Taking Upgrade3 to 50 swaps its buy button for the full progress bar.
        Click("Upgrade3/Buy");
        Assert.False(Shown("Upgrade3/Buy"));
        Assert.True(Shown("Upgrade3/ProgressFull"));
        // At level 0 the common and pet groups stay hidden.
        Assert.False(Shown("CommonTitle") || Shown("Upgrade15") || Shown("PetTitle") || Shown("Upgrade21"));
    }

    [Fact]
    public void ShortGoldDisablesTheBuyAndABuyDoesNothing()
    {
        // 9 gold is one short of Upgrade0's cost of 10.
        PlayerPrefs.SetFloat("Money", 9);
        Start();
        Click("UpgradesTab");
        Assert.False(Enabled("Upgrade0/Buy"));
        // The disabled button takes no touch, so Click returns false.
        Assert.False(Click("Upgrade0/Buy"));
        // Refreshing the boost directly buys nothing: level and money stay put.
        Up(0).UpdateBoost();
        Assert.Equal(0, Up(0).level);
        Assert.Equal(9, Game.money);
        // One more gold brings money to exactly 10, which is enough to turn the buy on.
        Game.AddMoney(1);
        Assert.True(Enabled("Upgrade0/Buy"));
    }

    [Fact]
    public void TapMoneyMultipliesAndCrystalsAdd()
    {
        PlayerPrefs.SetInt("currentLevel", 55);
        Start();
        // A gold doubler of 2, a small-money factor of 3 and the level-55 setting turn a tap of 5
        // into 60 gold.
        Game.ApplyX2Money(2);
        Game.ApplySmallMoney(3);
        Game.AddTapMoney(5);
        Assert.Equal(60, Game.money);
        Assert.Equal("60", Text("Money"));
        Assert.Equal(60, Stat(S.totalGold));
        // The added gold reaches the label, the total-gold stat and the saved Money pref alike.
        Assert.Equal(60, PlayerPrefs.GetFloat("Money"));
        Game.AddCrystals(7);
        Assert.Equal("7", Text("Crystals"));
        Assert.Equal(7, Stat(S.totalCrystals));
        Assert.Equal(7, PlayerPrefs.GetInt("Crystals"));
    }

    [Fact]
    public void CritAndSpeedTakeTheLargerSourceAndACritDoublesTheMove()
    {
        Start();
        float speed = Game.speedBoost;
        // playerBoost is speedBoost times the larger speed source: 1.5 while both are on, 1.2 once
        // the second returns to 1.
        Game.ApplySpeed1(1.2f);
        Game.ApplySpeed2(1.5f);
        Assert.Equal(speed * 1.5f, Game.playerBoost, 4);
        Game.ApplySpeed2(1);
        Assert.Equal(speed * 1.2f, Game.playerBoost, 4);
        Game.ApplySpeed1(1);
        // Crit takes the larger source on top of a base: sources of 10 and 20 give 25.
        Game.ApplyCrit1(10);
        Game.ApplyCrit2(20);
        Assert.Equal(25, Game.critChance, 4);
        Assert.Equal("25.00", StatText(S.critChance));
        // A crit source of 100 makes every tap a crit.
        Game.ApplyCrit2(100);
        int f = Fin.leftAnchor.absolute;
        Click("TapTap");
        Wait(0.2f);
        // The crit tap moves the finish 11 * 15 + 200 = 365 units against 265 for a normal tap, so
        // only the 100 part doubles. The hero also gets a jump delay.
        Assert.Equal(f - 11 * 15 - 200, Fin.leftAnchor.absolute);
        Assert.True(Game.hero.jumpDelay > 0);
    }

    [Fact]
    public void SavedLevelFindsItsEraAndFills()
    {
        // Level 54 sits at the end of era 0: the arrow is full, the circle reads 0.2, and the
        // labels show 4 and 5.
        PlayerPrefs.SetInt("currentLevel", 54);
        Start();
        Assert.Equal(0, Era.eraNum);
        Assert.Equal(55, Era.LapsPerEra());
        Assert.Equal(1, Fill("EraArrow"), 4);
        Assert.Equal(0.2f, Fill("EraCircle"), 4);
        Assert.Equal("4", Text("CurLevel"));
        Assert.Equal("5", Text("NextLevel"));
        // Within an era the passive boost is 2^(level in era / 55); 54 / 55 gives about 1.975.
        Assert.Equal(Mathf.Pow(2, 54 / 55f), Game.globalPassiveBoost, 4);
        // Level 71 is 16 levels into era 1, so the boost is 2 * 2^(16/55), about 2.446.
        PlayerPrefs.SetInt("currentLevel", 71);
        PlayerPrefs.SetInt("Level15", 1);
        Start();
        Assert.Equal(1, Era.eraNum);
        Assert.Equal(55, Era.LapsPerEra());
        Assert.Equal(0.5f, Fill("EraArrow"), 4);
        Assert.Equal(0.8f, Fill("EraCircle"), 4);
        Assert.Equal("6", Text("CurLevel"));
        Assert.Equal("10", Text("NextLevel"));
        Assert.Equal(2 * Mathf.Pow(2, 16 / 55f), Game.globalPassiveBoost, 4);
        Assert.Equal("era_layer1_1", Sprite("Layer1"));
        Click("UpgradesTab");
        // Era 1 with Level15 at 1 shows the common and pet groups and the first widget, but not
        // the next ones.
        Assert.True(Shown("CommonTitle") && Shown("Upgrade15") && Shown("PetTitle") && Shown("Upgrade21") && Shown("Widget0"));
        Assert.False(Shown("Upgrade16") || Shown("Upgrade22") || Shown("Widget1"));
        // a level past one full cycle of eras
        PlayerPrefs.SetInt("currentLevel", 14300 + 71);
        Start();
        Assert.Equal(1, Era.eraNum);
        Assert.Equal(0.8f, Fill("EraCircle"), 4);
        Assert.Equal("era_layer1_1", Sprite("Layer1"));
    }

    [Fact]
    public void LostBossIsFailedThenRacedAgainOrLeft()
    {
        // The enemy at 300 beats the hero to the small boss, so level 10 is not passed and the
        // boss is marked failed.
        Near(10, 600, 300);
        Wait(0.5f);
        Assert.Equal(10, Era.currentLevel);
        Assert.True(Line.isBossFailed);
        Assert.False(Game.enemy.isSmallBoss);
        Assert.False(Shown("BossLeave"));
        // BossRace brings the boss back and clears the failed flag.
        Assert.True(Click("BossRace"));
        Assert.True(Game.enemy.isSmallBoss && Shown("BossLeave"));
        Assert.False(Line.isBossFailed);
        // Setting the finish at 1900 with the enemy at 300 makes the boss win again within 0.1 s.
        Fin.leftAnchor.absolute = 1900;
        Game.enemy.transform.localPosition = new Vector3(300, 0, 0);
        Wait(0.1f);
        Assert.True(Line.isBossFailed);
        Click("BossRace");
        // Leaving keeps the flag, swaps in a normal enemy, shows BossRace again and saves
        // BossFailed as 1.
        Assert.True(Click("BossLeave"));
        Assert.True(Line.isBossFailed);
        Assert.False(Game.enemy.isSmallBoss);
        Assert.True(Shown("BossRace"));
        Assert.Equal(1, PlayerPrefs.GetInt("BossFailed"));
        // A normal race won with the boss left counts as a race but leaves the level at 10 and
        // adds no boss.
        Fin.leftAnchor.absolute = 1900;
        Game.enemy.transform.localPosition = new Vector3(-500, 0, 0);
        Wait(0.1f);
        Assert.Equal(10, Era.currentLevel);
        Assert.Equal(1, Stat(S.totalRaces));
        Assert.Equal(0, Stat(S.totalBosses));
    }

    [Fact]
    public void FailedBossCanBeRacedAgainAfterARestart()
    {
        // A saved BossFailed of 1 restores the failed state at start, and BossRace still brings
        // the boss back.
        PlayerPrefs.SetInt("currentLevel", 10);
        PlayerPrefs.SetInt("BossFailed", 1);
        Start();
        Assert.True(Line.isBossFailed);
        Assert.False(Game.enemy.isSmallBoss);
        Assert.True(Click("BossRace"));
        Assert.True(Game.enemy.isSmallBoss);
    }

    [Fact]
    public void ParsersShortenMoneyAndFormatTime()
    {
        Start();
        var ui = UIController.Instance;
        // MoneyParser prints plain numbers under 1000. Above that it shows two decimals with K, M,
        // B or T: 1500 gives "1.50K".
        Assert.Equal("999", ui.MoneyParser(999));
        Assert.Equal("1.50K", ui.MoneyParser(1500));
        Assert.Equal("2.50M", ui.MoneyParser(2.5e6f));
        Assert.Equal("3.00B", ui.MoneyParser(3e9f));
        Assert.Equal("4.00T", ui.MoneyParser(4e12f));
        // TimeParser prints h:mm:ss and does not wrap hours at 24. 3725 gives 1:02:05, and 93600
        // gives 26:00:00.
        Assert.Equal("1:02:05", ui.TimeParser(3725));
        Assert.Equal("26:00:00", ui.TimeParser(93600));
    }
}
