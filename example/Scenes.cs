/*
 * Builds the two scenes as object trees in code and registers them with Engine as scene indices 0
 * and 1. Small helpers create a named object under a parent at a local position, add components
 * and set their fields. Loading and Game then assemble the scenes from those helpers. Game fills
 * each component's fields with the objects it drives. It wires button clicks with EventDelegates
 * that name a target component and a method, and sets private serialized fields by reflection
 * through SetPrivate. Several later steps look things up by position, such as the order of the tab
 * panels, the order of the upgrade rows within a group, and a popup's first child. So the creation
 * order matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity's part: the two scenes of the game built in code, as their scene files would have held
/// them: the objects, the inspector values and the buttons' wiring. Creation order stands for
/// Unity's script execution order.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The root scale maps the 1280-unit screen height onto 2 world units. A 1280-high widget ends
    /// up 2 units tall.
    /// </summary>
    const float RootScale = 2f / 1280f;

    public static void Register()
    {
        // Program loads index 0 first. Index 1 is the game scene.
        Engine.RegisterScene(0, Loading);
        Engine.RegisterScene(1, Game);
    }

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // Assigning a Unity transform's parent keeps its world position. Setting the local
        // position afterwards places the object relative to the new parent. A null parent makes a
        // scene root.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        // The object is deactivated only after its components' setup in the caller is still to
        // come. Add still returns the component of an inactive object.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component =>
        Obj(name, parent, x, y, active).AddComponent<T>();

    static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var label = Add<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    static UI2DSprite Sprite(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var sprite = Add<UI2DSprite>(name, parent, x, y, active);
        // The image is named after the lowercased object name. For example, "LoadingBar" gets
        // sprite "loadingbar", so objects with the same name get sprites with the same image name.
        sprite.sprite2D = S(name.ToLower());
        return sprite;
    }

    /// <summary>A button whose click runs target.method(args); with no target it only takes the touch.</summary>
    static UIButton Button(string name, Transform parent, MonoBehaviour target = null, string method = null, params object[] args)
    {
        // A button is a sprite plus a UIButton, so Show prints its sprite and "[button]". The
        // check on target uses Unity's bool conversion, so a null target adds no delegate.
        var button = Sprite(name, parent).gameObject.AddComponent<UIButton>();
        if (target) button.onClick.Add(new EventDelegate(target, method, args));
        return button;
    }

    /// <summary>
    /// Each call appends one more delegate to the button's onClick list. This lets one button run
    /// several methods.
    /// </summary>
    static void Wire(UIButton button, MonoBehaviour target, string method, params object[] args) =>
        button.onClick.Add(new EventDelegate(target, method, args));

    /// <summary>A popup, hidden at first, with its close button.</summary>
    static GameObject Popup(string name, Transform parent, UIController.Type type = UIController.Type.Default)
    {
        var popup = Obj(name, parent, active: false);
        // The close button becomes the popup's first child. The roulette setup later relies on
        // that through GetChild(0).
        Close(popup, type);
        return popup;
    }

    static void Close(GameObject popup, UIController.Type type = UIController.Type.Default, string name = "Close")
    {
        var close = Button(name, popup.transform).gameObject.AddComponent<ClosePopup>();
        close.popup = popup;
        close.type = type;
    }

    static void Open(string name, Transform parent, GameObject popup, UIController.Type type = UIController.Type.Default)
    {
        // The opener sits under the given parent, outside the popup, and holds a reference to the
        // popup and its type.
        var open = Button(name, parent).gameObject.AddComponent<OpenPopup>();
        open.popup = popup;
        open.type = type;
    }

    /// <summary>Yes/No confirmation popup.</summary>
    static GameObject Confirm(string name, Transform parent, MonoBehaviour target, string yes = "AdsYes", string no = "AdsNo")
    {
        // Unlike Popup, a confirmation gets no Close button. Both Yes and No call methods on the
        // target. Callers other than the ad ones pass their own method names.
        var popup = Obj(name, parent, active: false);
        Button("Yes", popup.transform, target, yes);
        Button("No", popup.transform, target, no);
        return popup;
    }

    static BoxCollider Box(GameObject go, float w, float h, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        // The depth is fixed at 1. Only width and height vary.
        box.size = new Vector3(w, h, 1);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Each call creates a new Sprite, so two calls with the same name give two distinct objects.
    /// </summary>
    static Sprite S(string name) => new Sprite(name);
    /// <summary>
    /// The names are zero-based. For example, Sprites("buy", 3) gives buy0, buy1 and buy2.
    /// </summary>
    static Sprite[] Sprites(string prefix, int n) => Enumerable.Range(0, n).Select(i => S(prefix + i)).ToArray();
    static Texture[] Textures(string prefix, int n) => Enumerable.Range(0, n).Select(i => new Texture(prefix + i)).ToArray();

    static Transform Root()
    {
        // Both scenes start with a camera root and a scaled "UI Root" that holds everything else.
        Obj("Main Camera", null).AddComponent<Camera>();
        var root = Obj("UI Root", null).transform;
        root.localScale = new Vector3(RootScale, RootScale, RootScale);
        return root;
    }

    static void Loading()
    {
        var root = Root();
        // The loading scene holds only StartGame, the bar it fills (starting at fill 0) and its
        // percent label.
        var start = Obj("Loading", root).AddComponent<StartGame>();
        start.sprite = Sprite("LoadingBar", root, 0, -400);
        start.sprite.fillAmount = 0;
        start.txt = Label("LoadingLabel", root, "0%", 0, -450);
    }

    /// <summary>A set of cars, hidden, each with a jump tween, an animator, a turning body and wheel.</summary>
    static GameObject[] Cars(string prefix, int n, Transform parent)
    {
        return Enumerable.Range(0, n).Select(i =>
        {
            // Each car is a hidden sprite named prefix plus index. Its jump tween rises 40 units
            // in 0.15 s. Its Body and Wheel children carry their own turning components, with the
            // wheel offset to 50, -25.
            var car = Sprite(prefix + i, parent, active: false).gameObject;
            var jump = car.AddComponent<TweenPosition>();
            jump.to = new Vector3(0, 40, 0);
            jump.duration = 0.15f;
            car.AddComponent<Animator>();
            Sprite("Body", car.transform).gameObject.AddComponent<RotateBody>();
            Sprite("Wheel", car.transform, 50, -25).gameObject.AddComponent<RotateWheel>();
            return car;
        }).ToArray();
    }

    static CarJumping RaceCar(string name, Transform parent, bool isPlayer, float laneY)
    {
        // The lane holds both the racer and the shadow. The shadow is not a child of the car that
        // jumps, so it stays on the ground and only scales.
        var lane = Obj(name + "Lane", parent, 0, laneY).transform;
        var racer = Obj(name, lane);
        racer.tag = isPlayer ? "Player" : "Enemy";
        // The racer's box is 160 by 60 and is not a trigger. The start and finish lines carry
        // trigger boxes.
        Box(racer, 160, 60);
        var cj = racer.AddComponent<CarJumping>();
        cj.isPlayer = isPlayer;
        // The player gets 20 normal cars and 1 Halloween car. The enemy gets 40 and 2, plus 20
        // small bosses, 20 big bosses and one Halloween car of each boss kind.
        cj.cars = Cars(isPlayer ? "HeroCar" : "EnemyCar", isPlayer ? 20 : 40, racer.transform);
        cj.carsHallow = Cars(isPlayer ? "HeroHallowCar" : "HallowCar", isPlayer ? 1 : 2, racer.transform);
        if (!isPlayer)
        {
            cj.miniBosses = Cars("SmallBoss", 20, racer.transform);
            cj.bosses = Cars("BigBoss", 20, racer.transform);
            cj.miniBossesHallow = Cars("HallowSmallBoss", 1, racer.transform);
            cj.bossesHallow = Cars("HallowBigBoss", 1, racer.transform);
        }
        // Only the first normal car is shown at the start. Every other car made by Cars stays
        // hidden.
        cj.car = cj.cars[0];
        cj.car.SetActive(true);
        cj.shadow = Sprite("Shadow", lane, 0, -35).gameObject.AddComponent<TweenScale>();
        // The shadow shrinks to 0.8 over 0.15 s, the same duration as the car's jump tween.
        cj.shadow.to = new Vector3(0.8f, 0.8f, 1);
        cj.shadow.duration = 0.15f;
        return cj;
    }

    struct Row
    {
        public UpgradeManager.Group group;
        public string name;
        public int type, maxLevel;
        public float cost, costCoeff, boost, boostCoeff, mps;

        public Row(UpgradeManager.Group group, string name, int type, int maxLevel, float cost, float costCoeff, float boost, float boostCoeff, float mps = 0)
        {
            this.group = group; this.name = name; this.type = type; this.maxLevel = maxLevel;
            this.cost = cost; this.costCoeff = costCoeff; this.boost = boost; this.boostCoeff = boostCoeff; this.mps = mps;
        }
    }

    const UpgradeManager.Group Racer = UpgradeManager.Group.racer, Booster = UpgradeManager.Group.boosters,
        Premium = UpgradeManager.Group.premium, Car = UpgradeManager.Group.car, Common = UpgradeManager.Group.common, Pet = UpgradeManager.Group.pets;

    /// <summary>The upgrade table: racer, booster, premium, car, common and pet rows; each type distinct.</summary>
    static readonly Row[] Rows =
    {
        new Row(Racer, "Tap Power", 0, 300, 10, 1.1f, 1, 1.1f),
        new Row(Racer, "Engine", 1, 100, 100, 1.15f, 2, 1.1f),
        new Row(Racer, "Turbo", 2, 100, 1000, 1.2f, 5, 1.1f),
        new Row(Booster, "Booster I", 3, 50, 500, 1.25f, 1, 0.5f),
        new Row(Booster, "Booster II", 4, 50, 5000, 1.25f, 2, 0.5f),
        new Row(Booster, "Booster III", 5, 50, 50000, 1.25f, 3, 0.5f),
        new Row(Booster, "Booster IV", 6, 50, 500000, 1.25f, 4, 0.5f),
        new Row(Premium, "Small Crit", 7, 10, 10, 1.5f, 1, 1.1f),
        new Row(Premium, "Small Speed", 8, 10, 10, 1.5f, 1, 1.1f),
        new Row(Premium, "Auto Taps", 9, 10, 15, 1.5f, 1, 1.1f),
        new Row(Premium, "Money Multiplier", 10, 10, 20, 1.5f, 1, 1.1f),
        new Row(Premium, "Offline Time", 19, 10, 25, 1.5f, 1, 1.1f),
        new Row(Car, "Old Timer", 11, 100, 200, 1.12f, 0, 0.01f, 2),
        new Row(Car, "Roadster", 12, 100, 2000, 1.12f, 0, 0.01f, 5),
        new Row(Car, "Muscle Car", 13, 100, 20000, 1.12f, 0, 0.01f, 10),
        new Row(Car, "Hover Car", 14, 100, 200000, 1.12f, 0, 0.01f, 20),
        new Row(Common, "Street Lights", 15, 100, 1000, 1.12f, 0, 0.01f, 4),
        new Row(Common, "Billboard", 16, 100, 10000, 1.12f, 0, 0.01f, 8),
        new Row(Common, "Fuel Station", 17, 100, 100000, 1.12f, 0, 0.01f, 16),
        new Row(Common, "Pit Crew", 18, 100, 1000000, 1.12f, 0, 0.01f, 32),
        new Row(Common, "Stadium", 20, 100, 10000000, 1.12f, 0, 0.01f, 64),
        new Row(Pet, "Dog", 21, 100, 3000, 1.12f, 0, 0.01f, 6),
        new Row(Pet, "Parrot", 22, 100, 30000, 1.12f, 0, 0.01f, 12),
        new Row(Pet, "Dragon", 23, 100, 300000, 1.12f, 0, 0.01f, 24),
        new Row(Pet, "Robot", 24, 100, 3000000, 1.12f, 0, 0.01f, 48),
    };

    static Upgrade UpgradeRow(UpgradeManager manager, Row row, Transform table)
    {
        // The row object is named after the type number, not the upgrade name. For example, Tap
        // Power becomes "Upgrade0" and Stadium becomes "Upgrade20".
        var go = Obj("Upgrade" + row.type, table);
        // The 120-unit widget height sets the row's size for the UITable that holds it.
        go.AddComponent<UIWidget>().height = 120;
        var u = go.AddComponent<Upgrade>();
        var t = go.transform;
        u.myName = Label("Name", t);
        u.icon = Sprite("Icon", t);
        u.upgradeText = Label("Output", t);
        u.costText = Label("Cost", t);
        u.progressBack = Sprite("ProgressBack", t);
        u.progress = Sprite("Progress", t);
        u.progressFull = Sprite("ProgressFull", t);
        u.levelText = Label("Level", t);
        u.plusBonus = Label("Bonus", t);
        // The row's Buy button calls UpdateBoost on the row's own Upgrade.
        u.btnBuy = Button("Buy", t, u, "UpdateBoost");
        u.animation = Sprite("BuyAnimation", t).gameObject.AddComponent<UI2DSpriteAnimation>();
        u.animation.frames = Sprites("buy", 3);
        // Each call rebuilds the info array with one more entry. This keeps upgradeInfos in row
        // creation order, and it needs the array to be non-null before the first call. Premium
        // rows go to panel2 and all others to panel1.
        manager.upgradeInfos = manager.upgradeInfos.Append(new UpgradeManager.UpgradeInfo
        {
            tab = row.group == Premium ? UpgradeManager.Tab.panel2 : UpgradeManager.Tab.panel1,
            group = row.group, name = row.name, type = row.type, maxLevel = row.maxLevel,
            basicCost = row.cost, costCoeff = row.costCoeff, basicBoost = row.boost, boostCoeff = row.boostCoeff,
            link = u, icon = S("upgrade" + row.type), mps = row.mps,
        }).ToArray();
        return u;
    }

    /// <summary>A power-up's button, with its cooldown fill and its countdown label beside it.</summary>
    static UIButton Power(string name, Transform parent, MonoBehaviour target, string method,
        out UI2DSprite[] fades, out UILabel[] times)
    {
        // The fade sprite and the countdown label are siblings of the button, named name plus
        // "Fade" and name plus "Time". Each out array holds exactly one element, matching the
        // single button.
        var button = Button(name, parent, target, method);
        fades = new[] { Sprite(name + "Fade", parent) };
        times = new[] { Label(name + "Time", parent) };
        return button;
    }

    static void Game()
    {
        // Game builds the whole game scene in one pass, with each object created before any field
        // that refers to it is set.
        var root = Root();

        // Managers, in the order their Awake and Start need each other.
        Obj("AdMob", root).AddComponent<AdMob>();
        var soundGo = Obj("SoundPlayer", root);
        var sound = soundGo.AddComponent<SoundPlayer>();
        // The one-shot source is whichever AudioSource the SoundPlayer object carries once
        // SoundPlayer is added. Loop and music sources live on their own child objects.
        sound.oneShotSoundsSource = soundGo.GetComponent<AudioSource>();
        sound.loopSoundSource = Add<AudioSource>("LoopSound", soundGo.transform);
        var music = Add<AudioSource>("Music", soundGo.transform);
        music.loop = true;
        // Only the looping music source is listed in sources.
        sound.sources = new[] { music };
        var settings = Obj("SettingsManager", root).AddComponent<SettingsManager>();
        var ui = Obj("UIController", root).AddComponent<UIController>();
        var stats = Obj("StatisticsManager", root).AddComponent<StatisticsManager>();
        var achieves = Obj("AchieveManager", root).AddComponent<AchieveManager>();
        var cards = Obj("CardManager", root).AddComponent<CardManager>();

        // The game screen: a full-screen widget that holds the coins, the road and the race.
        var screen = Obj("Game", root);
        var screenWidget = screen.AddComponent<UIWidget>();
        // The screen widget is 720 by 1280, the same height RootScale maps onto 2 world units.
        screenWidget.width = 720;
        screenWidget.height = 1280;
        var coins = screen.AddComponent<CoinTweener>();
        // The race sits 200 units below the screen center. The hero's lane is at -40 and the
        // enemy's at 40.
        var race = Obj("Race", screen.transform, 0, -200).transform;
        var hero = RaceCar("Hero", race, true, -40);
        var enemy = RaceCar("Enemy", race, false, 40);
        // Start and finish both begin at the track origin, x -1800. The finish line is flagged and
        // gets the start line's sprite.
        var track = Obj("Track", race, -1800).transform;
        var startGo = Sprite("Start", track).gameObject;
        var finishGo = Sprite("Finish", track).gameObject;
        startGo.AddComponent<MoveFinish>();
        var finishLine = finishGo.AddComponent<MoveFinish>();
        finishLine.isFinish = true;
        finishLine.startLine = startGo.GetComponent<UI2DSprite>();
        // The 200-high trigger boxes span both racers. Their boxes, 60 high in lanes at -40 and
        // 40, reach from -70 to 70.
        Box(startGo, 10, 200, true);
        Box(finishGo, 10, 200, true);

        var gc = Obj("GameController", root).AddComponent<GameController>();
        var era = Obj("EraManager", root).AddComponent<EraManager>();
        var upgradeManager = Obj("UpgradeManager", root).AddComponent<UpgradeManager>();
        Obj("RewardManager", root).AddComponent<RewardManager>();
        var adsManager = Obj("AdsManager", root).AddComponent<AdsManager>();
        var rvc = Obj("RewardedVideoController", root).AddComponent<RewardedVideoController>();
        // The Prefabs holder is inactive, so the templates under it are neither active nor printed
        // by Show.
        var prefabs = Obj("Prefabs", root, active: false).transform;

        // Coins, the finger and the floor they bounce on.
        var coinPrefab = Sprite("Coin", prefabs).gameObject;
        coinPrefab.tag = "Coin";
        coinPrefab.AddComponent<Rigidbody>();
        // Coins are physics bodies with a 48-unit box. They fall onto the floor trigger, which is
        // 720 wide, the full screen width, and sits at y -300.
        Box(coinPrefab, 48, 48);
        coinPrefab.AddComponent<CoinJump>().crystal = S("crystal");
        var fingerPrefab = Sprite("Finger", prefabs).gameObject;
        fingerPrefab.AddComponent<TapAnimation>().sprites = Sprites("finger", 3);
        var floor = Obj("Floor", screen.transform, 0, -300);
        floor.tag = "Floor";
        Box(floor, 720, 20, true);

        // Background layers.
        var back = Obj("Background", screen.transform).transform;
        era.layer1 = Sprite("Layer1", back);
        era.layer2 = Add<UITexture>("Layer2", back);
        era.layer3 = Add<UITexture>("Layer3", back);
        era.layer4 = Add<UITexture>("Layer4", back);
        era.layer5 = Sprite("Layer5", back);
        // Only the three texture layers scroll, at speeds 1, 2 and 3 for layer2, layer3 and
        // layer4. Layers 1 and 5 stay still.
        gc.moveLayers = new[] { era.layer2, era.layer3, era.layer4 }.Select((layer, i) =>
        {
            var m = layer.gameObject.AddComponent<MoveLayer>();
            m.groundTexture = layer;
            m.gameSpeed = 1 + i;
            return m;
        }).ToArray();
        var snowTexture = Add<UITexture>("Snow", back, active: false);
        snowTexture.gameObject.AddComponent<Snow>().groundTexture = snowTexture;
        era.snow = snowTexture.gameObject;
        // The sun and the moon share one position.
        era.sun = Sprite("Sun", back, 250, 550).gameObject;
        era.moon = Sprite("Moon", back, 250, 550).gameObject;
        era.shadowP = hero.shadow.gameObject;
        era.shadowE = enemy.shadow.gameObject;

        // The road: a tap here is a tap of the race.
        var road = Button("TapTap", screen.transform, gc, "TapMoneyPlayer");
        var tapTap = road.gameObject.AddComponent<TapTap>();
        tapTap.parent = screen;
        tapTap.prefab = coinPrefab;
        tapTap.tapPrefab = fingerPrefab;

        // Top panel: currencies, race status, era progress.
        var top = Obj("TopPanel", root, 0, 500).transform;
        var money = Label("Money", top, "0", -250, 80);
        var crystals = Label("Crystals", top, "0", 0, 80);
        // Flying coins end at the money label and crystals end at the crystal label, both in the
        // top panel.
        coins.endPos = money.gameObject;
        coins.endCrystal = crystals.gameObject;
        coins.floor = floor;
        gc.mpsText = Label("Mps", top, "", 250, 80);
        gc.start = startGo;
        gc.finish = finishGo;
        gc.hero = hero;
        gc.enemy = enemy;
        var raceStatus = Sprite("RaceStatus", top, 0, 20);
        raceStatus.width = 500;
        raceStatus.height = 20;
        var bossButton = Obj("BossButton", top, 250, -60);
        // Both boss buttons act on the finish line's MoveFinish, one to race the boss and one to
        // leave.
        var bossRace = Button("BossRace", bossButton.transform, finishLine, "GoBoss").gameObject;
        var bossLeave = Button("BossLeave", bossButton.transform, finishLine, "NoBoss").gameObject;
        era.currentEra = Sprite("CurrentEra", top, -300, -20);
        era.nextEra = Sprite("NextEra", top, 300, -20);
        era.neweraPopup = Popup("NewEraPopup", root);
        era.neweraPopup.AddComponent<AutoHidePopup>();

        // The five tabs and their panels.
        var tabs = Obj("Tabs", root, 0, -600).transform;
        var panels = Obj("Panels", root, 0, -300).transform;
        var tabSwitcher = tabs.gameObject.AddComponent<TabSwitcher>();
        string[] tabNames = { "Shop", "Upgrades", "Premium", "Achievements", "Cards" };
        var news = new GameObject[tabNames.Length];
        tabSwitcher.tabs = new UI2DSprite[tabNames.Length];
        tabSwitcher.panels = new GameObject[tabNames.Length];
        for (int i = 0; i < tabNames.Length; i++)
        {
            // Tabs are 140 units apart, centered: index 0 to 4 gives x -280, -140, 0, 140 and 280.
            var tab = Sprite(tabNames[i] + "Tab", tabs, i * 140 - 280);
            var click = tab.gameObject.AddComponent<TabClick>();
            click.num = i;
            click.ts = tabSwitcher;
            click.tabActive = S("tab_active");
            click.tabPassive = S("tab_passive");
            click.iconActive = Sprite("IconActive", tab.transform).gameObject;
            click.iconPassive = Sprite("IconPassive", tab.transform).gameObject;
            // Each tab's "New" badge starts hidden.
            news[i] = Sprite("New", tab.transform, 40, 40, false).gameObject;
            tabSwitcher.tabs[i] = tab;
            // Panel i belongs to tab i: Shop 0, Upgrades 1, Premium 2, Achievements 3, Cards 4.
            // The indices used below depend on this order.
            tabSwitcher.panels[i] = Obj(tabNames[i] + "Panel", panels);
        }
        tabSwitcher.news = news;

        // Upgrades: tab 1 holds racer, booster, car, common and pet rows; tab 2 the premium rows.
        var upgradeTable = Obj("Table", tabSwitcher.panels[1].transform).AddComponent<UITable>();
        var premiumTable = Obj("Table", tabSwitcher.panels[2].transform).AddComponent<UITable>();
        // The three section titles are created before any row, so they come first among the
        // table's children.
        gc.boosterTitle = Label("BoosterTitle", upgradeTable.transform, "Boosters").gameObject;
        gc.commonTitle = Label("CommonTitle", upgradeTable.transform, "Common").gameObject;
        gc.petTitle = Label("PetTitle", upgradeTable.transform, "Pets").gameObject;
        // GroupBy keeps the first-seen order of groups and of rows within each group, and ToList
        // builds every row right here. So each list follows Rows. For example, premiumUpgrades is
        // Small Crit, Small Speed, Auto Taps, Money Multiplier, Offline Time, and the pets are
        // Dog, Parrot, Dragon, Robot.
        var groups = Rows.GroupBy(r => r.group).ToDictionary(g => g.Key,
            g => g.Select(r => UpgradeRow(upgradeManager, r, g.Key == Premium ? premiumTable.transform : upgradeTable.transform)).ToList());
        gc.upgrades = groups[Racer];
        gc.boosterUpgrades = groups[Booster];
        gc.premiumUpgrades = groups[Premium];
        gc.carUpgrades = groups[Car];
        gc.commonUpgrades = groups[Common];
        gc.petUpgrades = groups[Pet];
        // Five lit widgets sit on the background at y -120, using the same x spacing as the tabs.
        gc.widgets = Enumerable.Range(0, 5).Select(i => Sprite("Widget" + i, back, i * 140 - 280, -120)).Select(w =>
        {
            w.gameObject.AddComponent<LightAnimation>();
            return w.gameObject;
        }).ToList();
        for (int i = 0; i < 4; i++)
        {
            // Pet i is tied to petUpgrades[i], in Dog, Parrot, Dragon, Robot order. The pets are
            // placed at x 120, 180, 240 and 300. Each pet's sprite starts hidden.
            var pet = Obj("Pet" + i, race, 120 + 60 * i, 120).AddComponent<PetFlying>();
            SetPrivate(pet, "myPet", Sprite("PetSprite", pet.transform, active: false).gameObject);
            SetPrivate(pet, "myUpgrade", gc.petUpgrades[i]);
        }

        // Power-ups: the small ones unlocked by the premium upgrades, and their premium twins.
        var powers = Obj("PowerUps", screen.transform, -300, 300).transform;
        // All nine power-up components share one object. The object only groups them; each has its
        // own buttons.
        var smallCrit = powers.gameObject.AddComponent<SmallCrit>();
        var smallSpeed = powers.gameObject.AddComponent<SmallSpeed>();
        var moneyMult = powers.gameObject.AddComponent<MoneyMultiplierSmall>();
        var bigCrit = powers.gameObject.AddComponent<BigCrit>();
        var bigSpeed = powers.gameObject.AddComponent<BigSpeed>();
        var fifty = powers.gameObject.AddComponent<FiftyTaps>();
        var goldRain = powers.gameObject.AddComponent<GoldRain>();
        var teleport = powers.gameObject.AddComponent<Teleport>();
        var autoTaps = powers.gameObject.AddComponent<AutoTaps>();
        // Each small power-up takes its premium upgrade by position and points to its big twin
        // through myPremium. For example, index 2, Auto Taps, goes to TapTap, whose twin is
        // FiftyTaps.
        smallCrit.myUpgrade = gc.premiumUpgrades[0];
        smallCrit.myPremium = bigCrit;
        smallCrit.myBtns = new[] { Power("SmallCrit", powers, smallCrit, "ActivateMe", out smallCrit.myFades, out smallCrit.myCDs) };
        smallSpeed.myUpgrade = gc.premiumUpgrades[1];
        smallSpeed.myPremium = bigSpeed;
        smallSpeed.myBtns = new[] { Power("SmallSpeed", powers, smallSpeed, "ActivateMe", out smallSpeed.myFades, out smallSpeed.myCDs) };
        tapTap.myUpgrade = gc.premiumUpgrades[2];
        tapTap.myPremium = fifty;
        tapTap.myBtns = new[] { Power("SmallTapTap", powers, tapTap, "ActivateMe", out tapTap.myFades, out tapTap.myCDs) };
        moneyMult.myUpgrade = gc.premiumUpgrades[3];
        moneyMult.myPremium = goldRain;
        moneyMult.myBtns = new[] { Power("SmallMoney", powers, moneyMult, "ActivateMe", out moneyMult.myFades, out moneyMult.myCDs) };
        // The big power-ups discard their countdown label through out _, but the label is still
        // created in the scene.
        bigCrit.myBtns = new[] { Power("BigCrit", powers, bigCrit, "ActivateMe", out bigCrit.myFades, out _) };
        bigSpeed.myBtns = new[] { Power("BigSpeed", powers, bigSpeed, "ActivateMe", out bigSpeed.myFades, out _) };
        // The particle effect starts hidden until BigSpeed shows it.
        var effect = Obj("BigSpeedEffect", screen.transform, active: false);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<ParticleSystemRenderer>();
        effect.AddComponent<ParticleNoTimeScale>();
        bigSpeed.myEffect = effect;
        fifty.myBtns = new[] { Power("FiftyTaps", powers, fifty, "Activate50Taps", out fifty.myFades, out _) };
        goldRain.myBtns = new[] { Power("GoldRain", powers, goldRain, "ActivateGoldRain", out goldRain.myFades, out _) };
        goldRain.parent = screen;
        goldRain.prefab = coinPrefab;
        teleport.myBtns = new[] { Power("Teleport", powers, teleport, "ActivateTeleport", out teleport.myFades, out _) };
        teleport.myEffect = Sprite("TeleportEffect", screen.transform, active: false).gameObject;
        autoTaps.taptap = tapTap;
        // The auto-tap button is a plain Button with no fade or countdown, wired straight to
        // AutoTaps.
        Button("AutoTaps", powers, autoTaps, "ActivateAutoTaps");
        finishLine.goldRain = goldRain;

        // Prize menu: gold, crystals or both, and Get.
        var prizeMenuGo = Obj("PrizeMenu", root);
        var prizeMenu = prizeMenuGo.AddComponent<PrizeMenu>();
        prizeMenu.goldRain = goldRain;
        // The windows are gold, crystal and both. The first amount label of each kind sits in its
        // own window and the second in the "both" window.
        prizeMenu.windows = new[] { "GoldWindow", "CrystalWindow", "BothWindow" }.Select(n => Obj(n, prizeMenuGo.transform, active: false)).ToArray();
        prizeMenu.goldAmounts = new[] { Label("Gold", prizeMenu.windows[0].transform), Label("Gold", prizeMenu.windows[2].transform) };
        prizeMenu.crAmounts = new[] { Label("Crystals", prizeMenu.windows[1].transform), Label("Crystals", prizeMenu.windows[2].transform) };
        Button("Get", prizeMenuGo.transform, prizeMenu, "GetPrize");

        // Shop tab: chests, five crystals, daily reward, roulette, the lock shop.
        var shop = tabSwitcher.panels[0].transform;
        var chests = Obj("Chests", top, 0, -120).transform;
        var freeChest = chests.gameObject.AddComponent<FreeChest>();
        // The free chest has two buttons calling the same Click: one in the shop panel and one
        // icon in the top panel's chest row.
        freeChest.shopButton = Button("FreeChest", shop, freeChest, "Click");
        freeChest.fader = Sprite("FreeChestFade", shop);
        freeChest.cdText = Label("FreeChestTime", shop);
        freeChest.myButton = Button("FreeChestIcon", chests, freeChest, "Click").gameObject;
        freeChest.light = Sprite("FreeChestLight", chests).gameObject;
        freeChest.light.AddComponent<LightAnimation>();
        var adsChest = chests.gameObject.AddComponent<AdsChest>();
        adsChest.shopButton = Button("AdsChest", shop, adsChest, "Click");
        adsChest.fader = Sprite("AdsChestFade", shop);
        adsChest.cdText = Label("AdsChestTime", shop);
        adsChest.light = Sprite("AdsChestLight", chests).gameObject;
        adsChest.light.AddComponent<LightAnimation>();
        // The ad chest's confirmation uses the default AdsYes and AdsNo methods.
        adsChest.confirmation = Confirm("AdsChestConfirm", root, adsChest);
        var five = Sprite("FiveCrystals", shop).gameObject.AddComponent<FiveCrystals>();
        five.fader = Sprite("Fade", five.transform).gameObject;
        // The fade gets a 100 by 100 box and holds the countdown label as its child.
        Box(five.fader, 100, 100);
        five.cdText = Label("FiveCrystalsTime", five.fader.transform);
        five.confirmation = Confirm("FiveCrystalsConfirm", root, five);

        var daily = Popup("DailyReward", root);
        Open("DailyRewardOpen", shop, daily);
        var sevenDays = daily.AddComponent<SevenDays>();
        // Days are numbered 1 to 7 in the names. The Day buttons are hidden right after creation,
        // because Button takes no active flag.
        sevenDays.openedPins = Enumerable.Range(1, 7).Select(d => Sprite("Opened" + d, daily.transform, active: false).gameObject).ToArray();
        sevenDays.activePins = Enumerable.Range(1, 7).Select(d => Button("Day" + d, daily.transform, sevenDays, "OpenAvailable").gameObject).ToArray();
        foreach (var pin in sevenDays.activePins) pin.SetActive(false);

        var doubleMoney = Obj("DoubleMoneyManager", screen.transform).AddComponent<DoubleMoney>();
        doubleMoney.activate = Button("DoubleMoney", top, doubleMoney, "ActivateMe").gameObject;
        // The active-state holder starts hidden and holds the fill that shows the running
        // double-money time.
        doubleMoney.passive = Obj("DoubleMoneyActive", top, active: false);
        doubleMoney.fill = Sprite("DoubleMoneyFill", doubleMoney.passive.transform);
        doubleMoney.confirmation = Confirm("DoubleMoneyConfirm", root, doubleMoney);

        // Roulette popup: a wheel of prizes, spun free, for crystals or after a video.
        var roulettePopup = Popup("Roulette", root, UIController.Type.Roulette);
        Open("RouletteOpen", shop, roulettePopup, UIController.Type.Roulette);
        var rouletteManager = roulettePopup.AddComponent<RouletteManager>();
        var wheel = Obj("Wheel", roulettePopup.transform);
        var roulette = wheel.AddComponent<Roulette>();
        var spin = wheel.AddComponent<TweenRotation>();
        // The wheel spins by a 3-second rotation tween.
        spin.duration = 3;
        roulette.theButton = Button("Spin", roulettePopup.transform, roulette, "ApplyRotation");
        roulette.adsButton = Button("SpinVideo", roulettePopup.transform, roulette, "ApplyRotationAds");
        roulette.cryButton = Button("SpinCrystals", roulettePopup.transform, roulette, "ApplyRotationCrystals");
        // Child 0 is the Close button that Popup created first.
        roulette.btnClose = roulettePopup.transform.GetChild(0).GetComponent<UIButton>();
        roulette.myBtn = Sprite("SpinReady", shop).gameObject;
        roulette.freeRotateIn = Label("NextFreeSpin", roulettePopup.transform);
        roulette.prizePopup = Popup("RoulettePrize", roulettePopup.transform);
        roulette.prizeTxt = Label("Amount", roulette.prizePopup.transform);
        roulette.prizePic = Sprite("Picture", roulette.prizePopup.transform);
        roulette.professor = Add<Animator>("Professor", roulettePopup.transform);
        roulette.lamps = Add<Animator>("Lamps", roulettePopup.transform);
        var prizePrefab = Obj("Prize", prefabs).AddComponent<RoulettePrize>();
        prizePrefab.text = Label("Amount", prizePrefab.transform);
        prizePrefab.portrait = Sprite("Portrait", prizePrefab.transform);
        rouletteManager.prefab = prizePrefab.gameObject;
        rouletteManager.roulette = roulette;
        rouletteManager.gold = S("roulette_gold");
        rouletteManager.crystals = S("roulette_crystals");
        var gold = RewardManager.RewardType.money;
        var gems = RewardManager.RewardType.crystals;
        // Each tuple is (type, chance, quantity), giving eight slices. The chances add up to
        // 20+15+15+10+15+10+5+10 = 100.
        rouletteManager.items = new[] { (gold, 20, 1), (gems, 15, 2), (gold, 15, 2), (gems, 10, 3),
            (gold, 15, 5), (gems, 10, 5), (gems, 5, 1), (gold, 10, 10) }
            .Select(i => new RouletteManager.RouletteItem { type = i.Item1, chance = i.Item2, quantity = i.Item3 }).ToArray();

        // Offline money popup: x1 free, x2 after a video, x3 for crystals.
        var offlinePopup = Popup("OfflineMoney", root, UIController.Type.OfflineMoney);
        var offline = Obj("OfflineMoneyManager", root).AddComponent<OfflineMoney>();
        offline.myUpgrade = gc.premiumUpgrades[4];
        offline.myPopup = offlinePopup;
        offline.x1 = Label("X1Amount", offlinePopup.transform);
        offline.x2 = Label("X2Amount", offlinePopup.transform);
        offline.x3 = Label("X3Amount", offlinePopup.transform);
        // The price label's text is read from OfflineMoney's price once, at build time.
        offline.crPrice = Label("X3Price", offlinePopup.transform, offline.price.ToString());
        foreach (var (name, method) in new[] { ("X1", "GetX1"), ("X2", "GetX2"), ("X3", "GetX3") })
        {
            // Each X button first runs its GetX method through onClick. It also carries a
            // ClosePopup, so the choice closes the popup.
            var b = Button(name, offlinePopup.transform, offline, method).gameObject.AddComponent<ClosePopup>();
            b.popup = offlinePopup;
            b.type = UIController.Type.OfflineMoney;
        }

        // The Professor's DeLorian, the Earth-Moon, and their offer.
        adsManager.deLorian = Sprite("DeLorian", screen.transform, 1000, 350, false).gameObject;
        adsManager.deLorian.AddComponent<ClocksEvent>();
        var deLorianTween = adsManager.deLorian.AddComponent<TweenPosition>();
        deLorianTween.from = new Vector3(1000, 350, 0);
        deLorianTween.to = new Vector3(150, 350, 0);
        adsManager.earthMoon = Sprite("EarthMoon", screen.transform, -1000, 250, false).gameObject;
        adsManager.earthMoon.AddComponent<EarthMoonEvent>();
        var moonTween = adsManager.earthMoon.AddComponent<TweenPosition>();
        moonTween.from = new Vector3(-1000, 250, 0);
        moonTween.to = new Vector3(-150, 250, 0);
        adsManager.advMenu = Popup("Offer", root);
        // The offer popup holds both titles, one per event that opens it.
        adsManager.advTitleProf = Label("ProfessorTitle", adsManager.advMenu.transform, "The Professor has a gift!").gameObject;
        adsManager.advTitleMoon = Label("MoonTitle", adsManager.advMenu.transform, "The Earth-Moon has a gift!").gameObject;
        // The gift is given the four small power-ups and six icons: crit, tap, mult, speed, gold,
        // crystal.
        var gift = adsManager.advMenu.AddComponent<ProfessorReward>();
        gift.smallCrit = smallCrit;
        gift.tapTap = tapTap;
        gift.moneyMult = moneyMult;
        gift.smallSpeed = smallSpeed;
        gift.icon = Sprite("GiftIcon", adsManager.advMenu.transform);
        gift.icons = new[] { "crit", "tap", "mult", "speed", "gold", "crystal" }.Select(n => S("gift_" + n)).ToArray();
        gift.quant = Label("GiftAmount", adsManager.advMenu.transform);
        Button("Watch", adsManager.advMenu.transform, gift, "Click");

        // Achievements (tab 3), statistics (popup) and cards (tab 4).
        var achievePanel = tabSwitcher.panels[3].transform;
        // The achievement template lives under the inactive Prefabs holder. Its five dots match
        // the five levels.
        var achievePrefab = Obj("Achievement", prefabs);
        achievePrefab.AddComponent<UIWidget>().height = 120;
        achievePrefab.AddComponent<UIDragScrollView>();
        var achieve = achievePrefab.AddComponent<Achieve>();
        achieve.levels = new float[] { 100, 1000, 10000, 100000, 1000000 };
        achieve.btnGet = Button("Get", achievePrefab.transform, achieve, "GetReward").gameObject;
        achieve.icon = Sprite("Icon", achievePrefab.transform);
        achieve.label = Label("Label", achievePrefab.transform);
        achieve.rewardAmount = Label("Reward", achievePrefab.transform);
        achieve.statusFill = Sprite("Fill", achievePrefab.transform);
        achieve.dots = Enumerable.Range(0, 5).Select(i => Sprite("Dot" + i, achievePrefab.transform).gameObject).ToArray();
        SetPrivate(achieves, "achievePrefab", achievePrefab);
        SetPrivate(achieves, "par", Obj("Table", achievePanel).AddComponent<UITable>());
        SetPrivate(achieves, "scrollView", achievePanel.gameObject.AddComponent<UIScrollView>());
        // The names and level arrays pair up by index, eleven of each with five levels apiece. The
        // icons are achieve0 to achieve10.
        string[] achieveNames = { "Taps", "Time in Game", "Total Gold", "Total Crystals", "Races Won", "Roulette Taps",
            "Bosses Won", "Eras Opened", "Power Ups", "Prizes Opened", "Cards Found" };
        float[][] achieveLevels =
        {
            new float[] { 100, 1000, 10000, 100000, 1000000 }, new float[] { 600, 3600, 36000, 360000, 3600000 },
            new float[] { 1e4f, 1e6f, 1e8f, 1e10f, 1e12f }, new float[] { 10, 100, 500, 2000, 10000 },
            new float[] { 1, 10, 50, 200, 1000 }, new float[] { 1, 5, 20, 50, 100 }, new float[] { 1, 5, 10, 25, 50 },
            new float[] { 1, 3, 5, 10, 19 }, new float[] { 1, 10, 50, 100, 500 }, new float[] { 1, 5, 20, 50, 100 },
            new float[] { 5, 20, 50, 80, 105 },
        };
        achieves.achieveInfos = achieveNames.Select((n, i) => new AchieveManager.AchieveInfo
        {
            names = n, levels = achieveLevels[i], icon = S("achieve" + i),
        }).ToList();

        var statsPopup = Popup("Statistics", root);
        Open("StatisticsOpen", top, statsPopup);
        var statPrefab = Obj("Stat", prefabs);
        statPrefab.AddComponent<UIWidget>().height = 40;
        statPrefab.AddComponent<UIDragScrollView>();
        var statPanel = statPrefab.AddComponent<StatPanel>();
        statPanel.statName = Label("Name", statPrefab.transform);
        // The value label sits 300 units right of the name.
        statPanel.statValue = Label("Value", statPrefab.transform, "", 300);
        SetPrivate(stats, "statPrefab", statPrefab);
        SetPrivate(stats, "par", Obj("Table", statsPopup.transform).AddComponent<UITable>());
        SetPrivate(stats, "scrollView", statsPopup.AddComponent<UIScrollView>());

        var cardPanel = tabSwitcher.panels[4].transform;
        var cardPrefab = Sprite("Card", prefabs).gameObject;
        // Sprite would name the image "card". The card template overrides it with the empty card
        // image.
        cardPrefab.GetComponent<UI2DSprite>().sprite2D = S("card_empty");
        cardPrefab.AddComponent<UIDragScrollView>();
        cardPrefab.AddComponent<Card>();
        var cardTable = Obj("Table", cardPanel).AddComponent<UITable>();
        // The table has 5 columns, so the 105 card icons, card0 to card104, fill 21 rows.
        cardTable.columns = 5;
        SetPrivate(cards, "cardPrefab", cardPrefab);
        SetPrivate(cards, "cardsIcon", Sprites("card", 105));
        SetPrivate(cards, "emptyIcon", S("card_empty"));
        SetPrivate(cards, "table", cardTable.transform);
        SetPrivate(cards, "scrollView", cardPanel.gameObject.AddComponent<UIScrollView>());
        cards.cardInfo = Popup("CardInfo", root);
        cards.cardInfoSprite = Sprite("Art", cards.cardInfo.transform);

        // Settings popup: music and effects on and off.
        var settingsPopup = Popup("Settings", root);
        Open("SettingsOpen", top, settingsPopup);
        settings.musicIcon = Sprite("MusicIcon", settingsPopup.transform);
        settings.musicOn = S("music_on");
        settings.musicOff = S("music_off");
        // The button shown while music is on calls ToggleMusicOff, and the off button calls
        // ToggleMusicOn. The effect buttons follow the same pattern.
        settings.btnMusicOn = Button("MusicOn", settingsPopup.transform, settings, "ToggleMusicOff").gameObject;
        settings.btnMusicOff = Button("MusicOff", settingsPopup.transform, settings, "ToggleMusicOn").gameObject;
        settings.effectIcon = Sprite("EffectIcon", settingsPopup.transform);
        settings.effectOn = S("effect_on");
        settings.effectOff = S("effect_off");
        settings.btnEffectOn = Button("EffectsOn", settingsPopup.transform, settings, "ToggleEffectsOff").gameObject;
        settings.btnEffectOff = Button("EffectsOff", settingsPopup.transform, settings, "ToggleEffectsOn").gameObject;

        // Halloween, cheats, rate.
        var hallowButton = Button("Halloween", top, era, "ApplyBonusLevel");
        var hallow = hallowButton.gameObject.AddComponent<HallowCD>();
        hallow.fader = Sprite("Fade", hallowButton.transform).gameObject;
        Box(hallow.fader, 100, 100);
        hallow.cdText = Label("HalloweenTime", hallow.fader.transform);
        var hallowBack = Button("HallowBack", top, era, "DisableBonusLevel").gameObject;
        // The cheat objects carry only CheatButton with a step of +1 or -1, and no UIButton.
        Obj("CheatNext", top).AddComponent<CheatButton>().num = 1;
        Obj("CheatPrev", top).AddComponent<CheatButton>().num = -1;
        Sprite("Rate", top).gameObject.AddComponent<OpenUrl>().andoidURL = "market://details?id=com.example.taprace";

        // Eras: backgrounds, icons and the levels they open at.
        era.requiredLevel = Enumerable.Range(1, 20).Select(i => 5 * i).ToArray();
        era.spritesFor1 = Sprites("era_layer1_", 20);
        era.spritesFor2 = Textures("era_layer2_", 20);
        era.spritesFor3 = Textures("era_layer3_", 20);
        era.spritesFor4 = Textures("era_layer4_", 20);
        era.spritesFor5 = Sprites("era_layer5_", 20);
        // Each Halloween set holds a single entry.
        era.specialLevel1 = Sprites("hallow_layer1_", 1);
        era.specialLevel2 = Textures("hallow_layer2_", 1);
        era.specialLevel3 = Textures("hallow_layer3_", 1);
        era.specialLevel4 = Textures("hallow_layer4_", 1);
        era.specialLevel5 = Sprites("hallow_layer5_", 1);
        era.specialIcon = Sprites("hallow_icon", 1);
        era.eraIcon = Sprites("era_icon", 20);

        // Lock items and the shop currency (the lock shop popup).
        var lockShop = Popup("LockShop", root);
        Open("LockShopOpen", shop, lockShop);
        rvc.currencyLabel = Label("Currency", lockShop.transform, "0");
        rvc.multiplierLabel = Label("Multiplier", Obj("MultiplierBox", lockShop.transform, active: false).transform);
        rvc.simpleLockUI = Sprite("SimpleLock", lockShop.transform, active: false).gameObject;
        rvc.shopLockUI = Sprite("ShopLock", lockShop.transform, active: false).gameObject;
        rvc.simpleLockDialogUI = Confirm("SimpleLockDialog", root, rvc, "SimpleLockDialogYes", "CloseSimpleLockDialog");
        rvc.shopLockDialogUI = Confirm("ShopLockDialog", root, rvc, "ShopLockDialogYes", "CloseShopLockDialog");
        rvc.currentLockItemPriceLabel = Label("Price", rvc.shopLockDialogUI.transform);
        rvc.buyPriceLabel = Label("BuyPrice", rvc.shopLockDialogUI.transform);
        rvc.rewardDialogUI = Confirm("RewardDialog", root, rvc, "RewardDialogYes", "CloseRewardDialog");
        rvc.rewardAmountLabel = Label("Amount", rvc.rewardDialogUI.transform);
        // Clips are keyed by name. Two clips with the same name make ToDictionary throw, and a
        // missing "Prize" or "Click" makes the lookups below throw.
        var clips = Resources.LoadAll("Sounds").Cast<AudioClip>().ToDictionary(c => c.name);
        rvc.successSound = clips["Prize"];
        rvc.denySound = clips["Click"];
        var lockList = new ListOfList();
        // One list holds both lock items, Simple then Shop. Each item starts locked and uses only
        // its own lock UI.
        foreach (var type in new[] { TypeOfLock.Simple, TypeOfLock.Shop })
        {
            var item = Sprite(type + "Item", lockShop.transform).gameObject.AddComponent<LockItem>();
            item.typeLock = type;
            item.lockOnStart = true;
            item.useGlobalLock = false;
            // The overlay starts hidden (InitLockItem shows it for a locked item) and takes the touch.
            var overlay = Button("Lock", item.transform, item, "ShowLockDialog");
            overlay.gameObject.SetActive(false);
            item.localLockUI = overlay.gameObject;
            lockList.listItems.Add(new ListItem { lockItem = item });
        }
        rvc.lockItems.Add(lockList);
        // Each reward button runs two delegates in the order they were added: first
        // SetTimeBasedItem with its item, then ShowRewardDialog with its type.
        foreach (var type in new[] { TypeOfReward.Free, TypeOfReward.Video })
        {
            var rewardButton = Button(type + "Reward", lockShop.transform);
            var item = rewardButton.gameObject.AddComponent<TimeBasedItem>();
            item.rewardType = type;
            Wire(rewardButton, rvc, "SetTimeBasedItem", item);
            Wire(rewardButton, rvc, "ShowRewardDialog", type);
        }

        // The race HUD, the comic and the tutorial, wired to the UI controller.
        SetPrivate(ui, "tapCounter", Label("TapCounter", screen.transform, "0", 0, 150));
        // The tables are passed in the order upgrades, then premium.
        SetPrivate(ui, "tables", new[] { upgradeTable, premiumTable });
        SetPrivate(ui, "moneyText", money);
        SetPrivate(ui, "bonusText", Label("Bonus", top, "", -250, 40));
        SetPrivate(ui, "premiumText", crystals);
        SetPrivate(ui, "raceStatus", raceStatus);
        SetPrivate(ui, "enemyFace", Sprite("EnemyFace", raceStatus.transform).gameObject);
        SetPrivate(ui, "heroFace", Sprite("HeroFace", raceStatus.transform).gameObject);
        SetPrivate(ui, "eraArrow", Sprite("EraArrow", top, -150, -20));
        SetPrivate(ui, "eraCircle", Sprite("EraCircle", top, 150, -20));
        SetPrivate(ui, "curLevel", Label("CurLevel", top, "", -150, -60));
        SetPrivate(ui, "nextLevel", Label("NextLevel", top, "", 150, -60));
        SetPrivate(ui, "bossButton", bossButton);
        SetPrivate(ui, "bossRace", bossRace);
        SetPrivate(ui, "bossLeave", bossLeave);
        SetPrivate(ui, "news", news);
        SetPrivate(ui, "bossIcon", Sprite("BossIcon", top, 0, -20));
        // The boss icons go in the order none, small, big.
        SetPrivate(ui, "bossIcons", new[] { S("boss_none"), S("boss_small"), S("boss_big") });
        SetPrivate(ui, "ts", tabSwitcher);
        SetPrivate(ui, "hallowBack", hallowBack);

        var comic = Sprite("Comic", root).gameObject;
        // The comic's six frames start hidden.
        comic.AddComponent<ComicPlay>().frames = Enumerable.Range(0, 6).Select(i => Sprite("Frame" + i, comic.transform, active: false).gameObject).ToArray();
        SetPrivate(ui, "comicPanel", comic);
        var tutorial = Obj("Tutorial", root, active: false);
        var tutorialClicker = tutorial.AddComponent<TutorialClicker>();
        // The tutorial starts inactive with two tip buttons, and both call ClickMe.
        tutorialClicker.windows = new[] { "Tip0", "Tip1" }.Select(n => Button(n, tutorial.transform, tutorialClicker, "ClickMe").gameObject).ToArray();
        ui.tutorialPanel = tutorial;
    }

    /// <summary>Sets a [SerializeField] private field, as the inspector would.</summary>
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
}
