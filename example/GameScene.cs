/*
 * Builds the game scene in code: one root object carrying GameManager and the core managers, then
 * the menu, shop, HUD, loading and popup objects, with the fields those components read filled in.
 * Small helpers create a named object under an optional parent, add a component or a text label,
 * and give fading panels a CanvasGroup. The gang list and the clothing and hat arrays each feed
 * several components, so their order and indices have to stay in step across all of them. Build
 * must keep its order, because later steps read fields set earlier, such as game.player inside
 * BuildHud.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene, built in code as a Unity scene file would hold it: objects, components, references
/// and the level and shop data. Art is left blank. GameManager is created first.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Index order links the token lists, the campaign tier names (ten levels per gang) and the
    /// dailies, whose saved keys are numbered by this same position.
    /// </summary>
    static readonly string[] Gangs = { "Yakuza", "Compton", "Redneck", "Cartel" };

    public static void Build()
    {
        // GameManager and the managers it starts in Awake all sit on this one root object, so they
        // share a GameObject.
        GameObject root = Obj("GameManager");
        GameManager game = root.AddComponent<GameManager>();
        game.fadeManager = root.AddComponent<FadeManager>();
        MenuManager menu = game.menuManager = root.AddComponent<MenuManager>();
        LevelManager levels = game.levelManager = root.AddComponent<LevelManager>();
        game.waveManager = root.AddComponent<WaveManager>();
        Account account = game.account = root.AddComponent<Account>();
        // These are a new player's starting values. Database.Init passes each one to
        // PlayerPrefs.GetInt as the default, so a saved value replaces it and a missing key keeps
        // it.
        account.SoftCurrency = 12500;
        account.HardCurrency = 40;
        account.MaxLevel = 6;
        account.LevelUpReward = 500;
        Database database = game.database = root.AddComponent<Database>();
        // The five entries cover the five steps from level 1 up to MaxLevel 6. For example, index
        // 1 (250) takes level 2 to level 3.
        database.ExperienceList = new List<int> { 100, 250, 500, 1000, 2000 };
        IAPFunctions iap = database.iapFunctions = root.AddComponent<IAPFunctions>();
        // Starts at zero owned of each consumable. Database saves and loads one key per slot,
        // IAPuses0 to IAPuses2, and the slots match IAPTitle by index.
        iap.IAPuses = new int[3];
        iap.IAPTitle = new[] { "Extra Ammo", "Armor Kit", "Slow Motion" };

        // Inactive, so the templates placed under it stay out of the live scene.
        GameObject prefabs = Obj("Prefabs", null, false);
        SpawnManager spawn = game.spawnManager = Add<SpawnManager>("SpawnManager");
        spawn.EnemiesPool.Add(Obj("Enemy", prefabs));
        spawn.CharacterPool.Add(Obj("Character0", prefabs));
        spawn.BossPool.Add(Obj("Boss0", prefabs));
        // The value is kept between 0 and 1 for the crime bars.
        Add<GangMember>("Gangster", Obj("NPCs")).crimeProbability = 0.4f;

        SoundManager sound = game.soundManager = Add<SoundManager>("SoundManager");
        sound.MenuMusic = Add<AudioSource>("MenuMusic", sound.gameObject);
        sound.ActionMusic = Add<AudioSource>("ActionMusic", sound.gameObject);
        sound.SneakMusic = Add<AudioSource>("SneakMusic", sound.gameObject);
        sound.lootPickup = Add<AudioSource>("LootPickup", sound.gameObject);
        sound.death = Add<AudioSource>("Death", sound.gameObject);
        sound.Alarm = Add<AudioSource>("Alarm", sound.gameObject);
        sound.buySound = Add<AudioSource>("BuySound", sound.gameObject);
        // Only the four effect sources are grouped here; the three music sources stay separate.
        sound.fx = new[] { sound.lootPickup, sound.death, sound.Alarm, sound.buySound };

        // Customize items stand at list positions equal to their Index.
        CustomizeItem[] clothing =
        {
            Item("Street", 0, true, 0, 0), Item("Tracksuit", 1, false, 50, 5000),
            Item("Suit", 2, false, 120, 12500), Item("GoldenSuit", 3, false, 300, 0),
        };
        CustomizeItem[] hats = { Item("NoHat", 0, true, 0, 0), Item("Cap", 1, false, 10, 1000), Item("Crown", 2, false, 500, 0) };

        Player player = game.player = Add<Player>("Player");
        menu.PlayerCustomization = player.gameObject.AddComponent<PlayerCustomization>();
        // Makes one child object per clothing item, with only Index 0 active. CustomizeCharacter
        // later switches on the object whose list position equals EquippedClothing, which is why
        // positions must match Index.
        menu.PlayerCustomization.Clothing = clothing.Select(c => Obj(c.Name, player.gameObject, c.Index == 0)).ToList();
        player.myWeapon = Add<Weapon>("Rifle", player.gameObject);
        // ClipSize 5 means Reload refills Clip to 5 and each trigger pull in StartFiring takes one
        // round, so five pulls empty it.
        player.myWeapon.equipedScope = 1;
        player.myWeapon.ClipSize = 5;

        MenuStage stage = game.menuStage = Add<MenuStage>("MenuStage");
        stage.MenuView = Obj("MenuView", stage.gameObject);
        stage.CustomizeView = Obj("CustomizeView", stage.gameObject, false);
        GameObject character = Obj("Character", stage.gameObject);
        // This is the same clothing list again, mirrored on the menu's character for
        // UpdateCharacter(index).
        stage.Outfits = clothing.Select(c => Obj(c.Name, character, c.Index == 0)).ToList();

        TopBar topBar = menu.topBar = Add<TopBar>("TopBar");
        // menu.TopBar is the GameObject that ShowMenu switches on; menu.topBar is the component
        // that refreshes the labels.
        menu.TopBar = topBar.gameObject;
        topBar.SoftCurrency = Label("Soft", menu.TopBar);
        topBar.HardCurrency = Label("Hard", menu.TopBar);

        // MainMenu is the only fadeable menu screen that starts active, so the first ShowScreen
        // call fades it out.
        menu.MainMenu = Screen("MainMenu", null, true);
        Label("Title", menu.MainMenu, "Main Menu");
        menu.LevelSelectionMenu = Screen("LevelSelectionMenu", null, false);
        // This has to follow the line above, because BuildLevelSelection adds its components to
        // LevelSelectionMenu.
        BuildLevelSelection(menu, levels);

        CustomizeMenu customize = game.customizeMenu = Add<CustomizeMenu>("CustomizeMenu");
        GameObject customizeScreen = customize.CustomizeItemScreen = Screen("CustomizeItemScreen", customize.gameObject, false);
        customize.itemCategories.Add(new CustomizeMenu.ItemCategory { Name = "Clothing", CustomizablesInCategory = clothing.ToList() });
        customize.itemCategories.Add(new CustomizeMenu.ItemCategory { Name = "Hats", CustomizablesInCategory = hats.ToList() });
        customize.WeaponName = Label("WeaponName", customizeScreen);
        customize.SoftButton = Button("SoftButton", customizeScreen);
        customize.SoftPrice = Label("Price", customize.SoftButton);
        customize.HardButton = Button("HardButton", customizeScreen);
        customize.HardPrice = Label("Price", customize.HardButton);
        customize.EquipButton = Button("EquipButton", customizeScreen);
        // The five weapon slots below are parented under this scroll object.
        customize.ScrollBar = (RectTransform)Obj("Scroll", customizeScreen).transform;
        for (int i = 0; i < 5; i++)
        {
            WeaponSlot slot = Add<WeaponSlot>("Slot" + i, customize.ScrollBar.gameObject);
            slot.ItemName = Label("Name", slot.gameObject);
            slot.Locked = Obj("Locked", slot.gameObject);
            customize.ItemSlots.Add(slot);
        }
        // Slot points at the first slot's transform and sets its size to 200 by 200.
        customize.Slot = (RectTransform)customize.ItemSlots[0].transform;
        customize.Slot.sizeDelta = new Vector2(200, 200);

        WeaponDealer dealer = game.weaponDealer = Add<WeaponDealer>("WeaponDealer");
        // The chained assignment makes the menu and the dealer share one screen object.
        menu.WeaponDealerMenu = dealer.WeaponDealerScreen = Screen("WeaponDealerScreen", dealer.gameObject, false);
        Label("Title", menu.WeaponDealerMenu, "Weapon Dealer");

        menu.ConsumablesMenu = Screen("ConsumablesMenu", null, false);
        BuyIAP buy = Add<BuyIAP>("BuyIAP", menu.ConsumablesMenu);
        buy.iapFunctions = iap;
        buy.IAPName = Label("IAPName", buy.gameObject);
        buy.Description = Label("Description", buy.gameObject);
        buy.SoftButton = Button("SoftButton", buy.gameObject);
        buy.softText = Label("Price", buy.SoftButton);
        buy.hardText = Label("Price", Button("HardButton", buy.gameObject));
        buy.inPossession = Label("InPossession", buy.gameObject);
        buy.buyQuantity = Label("BuyQuantity", buy.gameObject);
        GameObject items = Obj("Items", menu.ConsumablesMenu);
        // Row i holds the soft price, hard price and buy quantity for IAP i. Row 0, for example,
        // gives Extra Ammo at 2000 soft or 10 hard, and its description reads "A bundle of 5 Extra
        // Ammo".
        int[,] prices = { { 2000, 10, 5 }, { -1, 25, 1 }, { 5000, 40, 3 } };
        for (int i = 0; i < 3; i++)
        {
            IAPData data = Add<IAPData>("IAPData" + i, items);
            data.gameObject.AddComponent<Button>();
            data.Name = iap.IAPTitle[i];
            data.IAPIndex = i;
            data.softPrice = prices[i, 0];
            data.hardPrice = prices[i, 1];
            data.buyQuantity = prices[i, 2];
            data.Description = "A bundle of " + prices[i, 2] + " " + iap.IAPTitle[i];
            // Only the first entry gets SetOnAwake.
            data.SetOnAwake = i == 0;
        }

        // Built without a CanvasGroup, because ShowSettingsMenu only toggles it with SetActive
        // instead of fading it.
        menu.SettingsMenu = Obj("SettingsMenu", null, false);
        Label("Title", menu.SettingsMenu, "Settings");

        MenuBar bar = menu.menuBar = Add<MenuBar>("MenuBar");
        // HideMenu turns the bar off through this reference to its own object.
        bar.thisObject = bar.gameObject;
        bar.gameObject.AddComponent<CanvasGroup>();
        bar.PlayButtonText = Label("Label", Button("PlayButton", bar.gameObject), "Campaign");
        bar.NewWeaponDealerContent = Obj("NewWeapons", bar.gameObject);
        bar.NewWeaponDealerContent.AddComponent<ExclamationTween>();

        ConfirmPurchase confirm = game.confirmPurchase = Add<ConfirmPurchase>("ConfirmPurchase");
        // Unlike the other screens, this one is created active.
        confirm.ConfirmPurchaseScreen = Screen("ConfirmPurchaseScreen", confirm.gameObject, true);
        confirm.EnoughCurrencyScreen = Obj("Enough", confirm.ConfirmPurchaseScreen);
        confirm.AmountLabel = Label("Amount", confirm.EnoughCurrencyScreen);
        confirm.SoftIcon = Obj("SoftIcon", confirm.EnoughCurrencyScreen);
        confirm.HardIcon = Obj("HardIcon", confirm.EnoughCurrencyScreen);
        // The token objects follow the order of Gangs.
        confirm.Tokens = Gangs.Select(g => Obj(g + "Token", confirm.EnoughCurrencyScreen)).ToList();
        confirm.NotEnoughCurrencyScreen = Obj("NotEnough", confirm.ConfirmPurchaseScreen);
        Label("Title", confirm.NotEnoughCurrencyScreen, "Not enough currency");

        // Needs game.player, set above, because the HUD clip label is assigned to the player's
        // weapon.
        BuildHud(game, prefabs);

        LoadingScreen loading = game.loadingScreen = Add<LoadingScreen>("LoadingScreen");
        // Created inactive; LoadFake switches it on for the wait and off again after onLoaded
        // runs.
        loading.Screen = Obj("Screen", loading.gameObject, false);
        LoadingScreenTip tip = Add<LoadingScreenTip>("Tip", loading.Screen);
        tip.textContainer = tip.gameObject.AddComponent<Text>();
        tip.LoadingTips = new List<string> { "Aim for the gang leader first.", "Armor kits keep you in the fight.", "Fewer shots, bigger reward." };
        LoadingAnimation spinner = Add<LoadingAnimation>("Spinner", loading.Screen);
        spinner.image = spinner.gameObject.AddComponent<Image>();

        FreeGoldPopup freeGold = Add<FreeGoldPopup>("FreeGoldPopup");
        freeGold.Canvas = Obj("FreeGoldCanvas", freeGold.gameObject, false);
        Label("Offer", freeGold.Canvas, "Watch a video for 5 free gold");
        Add<ShowAdOnLoad>("AdOnLoad");

        // Created inactive; Account.CheckExperience calls ShowLevelUp on it when the player levels
        // up.
        LevelUpScreen levelUp = account.levelUpScreen = Add<LevelUpScreen>("LevelUpScreen", null, false);
        levelUp.LevelText = Label("Level", levelUp.gameObject);
        levelUp.RewardText = Label("Reward", levelUp.gameObject);
    }

    /// <summary>
    /// 40 campaigns in 4 tiers of ten, the first three unlocked, and a daily for each gang in token
    /// order.
    /// </summary>
    static void BuildLevelSelection(MenuManager menu, LevelManager levels)
    {
        GameObject screen = menu.LevelSelectionMenu;
        LevelSelectionMenu select = screen.AddComponent<LevelSelectionMenu>();
        select.MM = menu;
        select.LevelName = Label("LevelName", screen);
        select.LevelNumber = Label("LevelNumber", screen);
        select.Reward_SoftCurrencyText = Label("Reward", screen);
        select.SoftIcon = Obj("SoftIcon", screen);
        select.HardIcon = Obj("HardIcon", screen);
        select.Star1 = Add<Image>("Star1", screen);
        select.Star2 = Add<Image>("Star2", screen);
        select.Star3 = Add<Image>("Star3", screen);
        select.Star4 = Add<Image>("Star4", screen);
        select.Tokens = Gangs.Select(g => Obj(g + "Token", screen)).ToList();
        select.TokenAmount = Label("TokenAmount", screen);
        select.PlayButton = Add<Button>("PlayButton", screen);
        select.DragableWindow = (RectTransform)Obj("Window", screen).transform;
        select.TierEase = new AnimationCurve();

        // The sprite order is Selected, Played, Locked, Unlocked, which LevelButton reads as
        // indices 0 to 3.
        Sprite[] looks = new[] { "Selected", "Played", "Locked", "Unlocked" }.Select(n => new Sprite { name = n }).ToArray();
        List<LevelSelectionButton> buttons = new List<LevelSelectionButton>();
        // Inactive holder for the objective sets and daily wave settings.
        GameObject levelData = Obj("Levels", null, false);
        GameObject tier = null;
        for (int i = 0; i < 40; i++)
        {
            // A new tier object starts every ten levels: i = 0, 10, 20 and 30 give Tier0 to Tier3.
            if (i % 10 == 0)
                tier = Obj("Tier" + i / 10, select.DragableWindow.gameObject);
            buttons.Add(LevelButton("Campaign" + i, tier, select, i, looks));
            // For i = 13: the name is Gangs[1] + " 4" = "Compton 4", BaseReward is 1000 + 250*13 =
            // 4250, and Unlocked is false, since only i below 3 starts unlocked.
            CampaignLevel level = new CampaignLevel { Name = Gangs[i / 10] + " " + (i % 10 + 1), BaseReward = 1000 + 250 * i, Unlocked = i < 3 };
            level.ObjectiveSets.Add(Add<ObjectiveSet>("Objectives" + i, levelData));
            levels.Campaign.Add(level);
        }
        GameObject dailies = Obj("Dailies", screen);
        for (int i = 0; i < 4; i++)
        {
            // Daily buttons reuse CampaignNumber 0 to 3 and are told apart by isDaily. They are
            // appended after the 40 campaign buttons, so they sit at ButtonList 40 to 43.
            LevelSelectionButton button = LevelButton("Daily" + i, dailies, select, i, looks);
            button.isDaily = true;
            button.CampaignNumberText.text = Gangs[i];
            buttons.Add(button);
            // DailyTimers[i] lines up with Daily[i] and starts hidden.
            select.DailyTimers.Add(Label("Timer", button.gameObject));
            select.DailyTimers[i].gameObject.SetActive(false);

            WaveSettings daily = Add<WaveSettings>(Gangs[i] + "Daily", levelData);
            daily.gameObject.AddComponent<ObjectiveSet>();
            // Gold rises by gang position: 10, 20, 30, 40.
            daily.everyDay.Add(new WaveSettings.DailyReward { gold = 10 * (i + 1) });
            // Only the fourth gang's daily (Cartel) uses the Infinit style; the others use Waves.
            daily.spawnStyle = i == 3 ? WaveSettings.WavesStyle.Infinit : WaveSettings.WavesStyle.Waves;
            daily.currOneWave = new OneWave { BaseReward = 300, BaseXP = 40 };
            // The position in Daily is the number in the saved keys DailyCooldown, DailyStartDay
            // and DailyStartTime.
            levels.Daily.Add(daily);
        }
        select.ButtonList = buttons.ToArray();
    }

    /// <summary>
    /// looks must hold the four sprites in the order built above.
    /// </summary>
    static LevelSelectionButton LevelButton(string name, GameObject parent, LevelSelectionMenu select, int number, Sprite[] looks)
    {
        LevelSelectionButton button = Add<LevelSelectionButton>(name, parent);
        button.ML = select;
        button.CampaignNumber = number;
        button.Background = button.gameObject.AddComponent<Image>();
        button.CampaignNumberText = Label("Number", button.gameObject);
        button.Selected = looks[0];
        button.Played = looks[1];
        button.Locked = looks[2];
        button.Unlocked = looks[3];
        return button;
    }

    /// <summary>
    /// The in-game HUD, pause screen and end screen.
    /// </summary>
    static void BuildHud(GameManager game, GameObject prefabs)
    {
        // InterfaceScreen, PauseScreen and EndScreen all start inactive; StopGame hides the same
        // three.
        UIManager ui = game.uiManager = Add<UIManager>("UIManager");
        GameObject hud = ui.InterfaceScreen = Obj("Interface", ui.gameObject, false);
        ui.crossHair = (RectTransform)Obj("Crosshair", hud).transform;
        ui.PlayerHealth = Add<Image>("Health", hud);
        ui.PlayerArmor = Add<Slider>("Armor", hud);
        ui.UnZoomedUI = Obj("UnZoomed", hud);
        ui.ZoomedUI = Obj("Zoomed", hud);
        ui.ScopesUI = Obj("Scopes", hud);
        for (int i = 0; i < 3; i++)
            ui.Recticles.Add(Obj("Reticle" + i, hud));
        ui.WaveScore = Obj("WaveScore", hud);
        ui.ScannedTarget = Obj("ScannedTarget", hud);
        ui.TargetCrimeProbability = Add<Slider>("TargetCrime", hud);
        ui.CrimeBarContainer = Obj("CrimeBars", hud).transform;
        ui.crimeBarTemplate = Add<Slider>("CrimeBar", prefabs);
        ui.FPS = Label("FPS", hud);
        // The clip label sits in the HUD but is owned by the player's weapon, which updates it.
        game.player.myWeapon.ClipText = Label("Clip", hud);
        ui.PauseScreen = Obj("PauseScreen", ui.gameObject, false);
        ui.retryButton = Add<Button>("Retry", ui.PauseScreen);

        EndScreen end = ui.EndScreen = Add<EndScreen>("EndScreen", ui.gameObject, false);
        // The end screen's holder is its own GameObject.
        GameObject holder = end.EndScreenHolder = end.gameObject;
        holder.AddComponent<CanvasGroup>();
        end.Victory = Obj("Victory", holder);
        end.Header = Label("Header", end.Victory);
        end.Defeat = Obj("Defeat", holder);
        end.LoseHeader = Label("LoseHeader", end.Defeat);
        end.LoseRetry = Button("Retry", end.Defeat);
        end.SoftCurrency = Obj("SoftCurrency", holder);
        end.SoftReward = Label("SoftReward", end.SoftCurrency);
        end.HardCurrency = Obj("HardCurrency", holder);
        end.HardReward = Label("HardReward", end.HardCurrency);
        end.XP = Obj("XP", holder);
        end.XPReward = Label("XPReward", end.XP);
        end.tokenReward = Label("TokenReward", holder);
        end.tokenImages = new[] { "Yakuza", "Compton", "Cartel", "Redneck" }.Select(g => Add<Image>(g + "TokenImage", holder)).ToArray();
        end.ShotsFiredText = Label("ShotsFired", holder);
        end.ParRewardText = Label("TargetShots", holder);
        end.ParReward = Obj("ParReward", holder);
        end.ParRewardAmount = Label("Amount", end.ParReward);
        end.VideoReward = Button("VideoReward", holder);
        end.VideoAmount = Label("VideoAmount", holder);
    }

    /// <summary>
    /// Argument order puts hardPrice before softPrice: Item("Tracksuit", 1, false, 50, 5000) gives
    /// HardPrice 50 and SoftPrice 5000.
    /// </summary>
    static CustomizeItem Item(string name, int index, bool unlocked, int hardPrice, int softPrice) =>
        new CustomizeItem { Name = name, Index = index, Unlocked = unlocked, HardPrice = hardPrice, SoftPrice = softPrice };

    /// <summary>
    /// Returns the first object in Engine.Objects with that name, or null if none matches. Names
    /// such as Title, Price or Retry are shared, so only the first of them is found.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.name == name);

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent goes through as a null transform, which leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The object is created with the given active state first, then the component is added to it.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The label text defaults to empty when none is given.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Returns the GameObject rather than the Button, so callers can hang Price or Label children
    /// under it.
    /// </summary>
    static GameObject Button(string name, GameObject parent) => Add<Button>(name, parent).gameObject;

    /// <summary>
    /// A panel that FadeManager fades: it carries a CanvasGroup.
    /// </summary>
    static GameObject Screen(string name, GameObject parent, bool active)
    {
        GameObject screen = Obj(name, parent, active);
        // MenuManager.ShowScreen and the consumables fades look up this CanvasGroup with
        // GetComponent.
        screen.AddComponent<CanvasGroup>();
        return screen;
    }
}
