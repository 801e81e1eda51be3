/*
 * Checks the game's menus, HUD and popups end to end, driving them through the same calls the
 * buttons make. Each test moves between screens, advances time with Engine.Run at the stub's fixed
 * 1/60 s per frame, and checks what is shown, played, printed or stored. Several tests call Start
 * a second time and then check what a purchase, cooldown or setting left behind, so they pass only
 * if that state survives the second Start. Timing checks assume the tweens run on unscaled time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, clicking as a user would.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartSetsUpTheManagersLoadsTheAccountAndShowsTheMainMenu()
    {
        // This is set before Start, and the expected 1,234,567 shows that the top bar reads it and
        // groups it by thousands.
        PlayerPrefs.SetInt("SoftCurrency", 1234567);
        Start();

        Assert.True(FadeManager.instance && SoundManager.instance && ConfirmPurchase.instance && CustomizeMenu.instance
            && SpawnManager.instance && UIManager.instance && Account.instance && Database.instance);
        Assert.Equal("1,234,567", Menu.topBar.SoftCurrency.text);
        Assert.True(Shown(Menu.MainMenu) && Shown(Menu.TopBar) && Shown(Menu.menuBar.thisObject));
        Assert.True(SoundManager.instance.MenuMusic.isPlaying);
    }

    [Fact]
    public void MenuBarOpensEachScreenAndIgnoresClicksWhileAFadeRuns()
    {
        MenuBar bar = Menu.menuBar;
        // Home is called right after Play with no frame between, while Play's fade still runs, so
        // it must be ignored: after 90 frames, 1.5 s, level select is still up.
        bar.Play();
        bar.Home();
        Engine.Run(90);
        Assert.True(Shown(Menu.LevelSelectionMenu));
        Assert.False(Shown(Menu.MainMenu));
        Assert.Equal("Play", bar.PlayButtonText.text);

        Click(bar.Home);
        Assert.True(Shown(Menu.MainMenu));
        // The Play button's label depends on the screen: Play on level select, Campaign on the
        // main menu.
        Assert.Equal("Campaign", bar.PlayButtonText.text);

        Click(bar.Weapons);
        Assert.True(Shown(Menu.WeaponDealerMenu));
        Click(bar.Home);
        Assert.True(Shown(Menu.MainMenu) && Shown(bar.thisObject));

        Click(bar.Customize);
        Assert.True(Shown(CustomizeMenu.instance.CustomizeItemScreen));
        Click(bar.Home);

        Click(bar.Consumables);
        Assert.True(Shown(Menu.ConsumablesMenu));
        // A second Consumables click hides the screen rather than opening it again.
        Click(bar.Consumables);
        Assert.False(Shown(Menu.ConsumablesMenu));

        Click(bar.Settings);
        Assert.True(Shown(Menu.SettingsMenu));
        // The store page is only printed, since Application.OpenURL in the stub writes to the
        // console.
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=WelbeVel", Printed(bar.MoreGames));
    }

    [Fact]
    public void CampaignButtonSelectsItsLevelAndTheWindowSnapsToATier()
    {
        Click(Menu.menuBar.Play);
        // Campaign1 is the second campaign button, and it shows number 2 and the name Yakuza 2, so
        // the shown level number counts from one.
        Click(Find<LevelSelectionButton>("Campaign1").ButtonClick);

        Assert.Equal("Yakuza 2", Select.LevelName.text);
        Assert.Equal("2", Select.LevelNumber.text);
        Assert.Equal("1,250", Select.Reward_SoftCurrencyText.text);
        Assert.Equal(0.1f, Select.Star1.fillAmount, 3);
        // After selecting campaign 1, the button sprites mark campaign 0 as played, 1 as selected,
        // 2 as open and 3 as still locked.
        Assert.Equal(new[] { "Played", "Selected", "Unlocked", "Locked" },
            Enumerable.Range(0, 4).Select(i => Find<Image>("Campaign" + i).sprite.name));
        Assert.True(Select.PlayButton.interactable);

        // Campaign5 is expected to be locked, so after selecting it Play must not start a game.
        Click(Find<LevelSelectionButton>("Campaign5").ButtonClick);
        Click(Menu.menuBar.Play);
        Assert.False(GameManager.instance.GameStarted);

        Assert.Equal(0, Select.DragableWindow.localPosition.x);
        // Snapping from a drag to -200 must land the window on the tier at -900.
        Select.DragableWindow.localPosition = new Vector3(-200, 0, 0);
        Click(Select.SnapToTier);
        Assert.Equal(-900, Select.DragableWindow.localPosition.x);
    }

    [Fact]
    public void DailyButtonSelectsItsDailyAndPlayingStartsItsCooldown()
    {
        Click(Menu.menuBar.Play);
        // Only the first daily is open at this point.
        Assert.Equal("Unlocked", Find<Image>("Daily0").sprite.name);
        Assert.Equal("Locked", Find<Image>("Daily1").sprite.name);

        Click(Find<LevelSelectionButton>("Daily0").DailyButtonClick);
        // A daily shows X instead of a level number, its own reward, a hard-currency icon and
        // token, and a full first star with the other three empty.
        Assert.Equal("10", Select.Reward_SoftCurrencyText.text);
        Assert.True(Shown(Select.HardIcon) && Shown(Select.Tokens[0]));
        Assert.Equal("X", Select.LevelNumber.text);
        Assert.Equal(new[] { 1f, 0, 0, 0 }, new[] { Select.Star1, Select.Star2, Select.Star3, Select.Star4 }.Select(s => s.fillAmount));

        // Playing the daily starts its cooldown, and after quitting and calling Start again, level
        // select must show a timer for it.
        Click(Menu.menuBar.Play);
        Click(UIManager.instance.QuitToMenu);
        Start();
        Click(Menu.menuBar.Play);
        Assert.True(Shown(Select.DailyTimers[0].gameObject));
        // The countdown starts from 24 hours, and the pattern also accepts 23:59:00 to 23:59:59,
        // which leaves up to a minute between starting the cooldown and reading the timer.
        Assert.Matches("^(24:00:00|23:59:[0-5][0-9])$", Select.DailyTimers[0].text);
    }

    [Fact]
    public void PlayStartsAnUnlockedCampaignWithTheHudAndTheEquippedScope()
    {
        // The first Play click opens level select and the second plays the level selected there.
        Click(Menu.menuBar.Play);
        Click(Menu.menuBar.Play);

        Assert.True(GameManager.instance.GameStarted);
        Assert.False(Shown(Menu.MainMenu) || Shown(Menu.LevelSelectionMenu) || Shown(Menu.TopBar) || Shown(Menu.menuBar.thisObject));
        Assert.True(Shown(UIManager.instance.InterfaceScreen));
        // The reticle shown on the HUD is the one the weapon's equipedScope indexes.
        Assert.True(UIManager.instance.Recticles[GameManager.instance.player.myWeapon.equipedScope].activeSelf);
        Assert.True(SoundManager.instance.ActionMusic.isPlaying);
        Assert.False(SoundManager.instance.MenuMusic.isPlaying);
    }

    [Fact]
    public void CustomizeBuysEquipsAndGoesBackToTheScreenItCameFrom()
    {
        CustomizeMenu customize = CustomizeMenu.instance;
        Click(Menu.menuBar.Play);
        Click(Menu.menuBar.Customize);
        Assert.True(Shown(customize.CustomizeItemScreen));
        Assert.Equal(MenuStage.MenuState.Customize, MenuStage.instance.State);

        // Outfit 1 is not owned, so both price buttons appear. BuyItem(true) pays in soft
        // currency, as the 7,500 soft balance checked afterwards shows.
        Click(() => customize.SelectWeapon(1));
        Assert.True(customize.SoftButton.activeSelf && customize.HardButton.activeSelf);
        Click(() => customize.BuyItem(true));
        Click(ConfirmPurchase.instance.ProcessPayment);
        Assert.True(customize.itemCategories[0].CustomizablesInCategory[1].Unlocked);
        // Buying also equips the item, both on the menu character and on the stage's outfits.
        Assert.Equal(1, Menu.PlayerCustomization.EquippedClothing);
        Assert.Equal(7500, Account.instance.SoftCurrency);
        Assert.True(MenuStage.instance.Outfits[1].activeSelf && Menu.PlayerCustomization.Clothing[1].activeSelf);

        Click(() => customize.SelectWeapon(0));
        Assert.True(customize.EquipButton.activeSelf);
        Click(customize.EquipItem);
        Assert.True(Menu.PlayerCustomization.Clothing[0].activeSelf);

        // Customize was opened from level select, so going back must return there and not to the
        // main menu.
        Click(customize.GoBack);
        Assert.True(Shown(Menu.LevelSelectionMenu));
        Assert.False(Shown(customize.CustomizeItemScreen));
    }

    [Fact]
    public void ConfirmPurchaseDeductsOnConfirmationAndSaves()
    {
        bool bought = false;
        // The account holds 40 hard currency here, so a price of 40 is affordable, and nothing is
        // taken until ProcessPayment runs.
        Click(() => ConfirmPurchase.instance.HandlePayment(40, false, () => bought = true));
        Assert.True(Shown(ConfirmPurchase.instance.EnoughCurrencyScreen));
        Assert.Equal("40", ConfirmPurchase.instance.AmountLabel.text);
        Assert.Equal(40, Account.instance.HardCurrency);

        Click(ConfirmPurchase.instance.ProcessPayment);
        Assert.True(bought);
        Assert.Equal(0, Account.instance.HardCurrency);
        Assert.Equal("0", Menu.topBar.HardCurrency.text);
        // The new balance is written to PlayerPrefs at once. The default of -1 makes a missing key
        // fail the check.
        Assert.Equal(0, PlayerPrefs.GetInt("HardCurrency", -1));
        Assert.False(Shown(ConfirmPurchase.instance.ConfirmPurchaseScreen));
    }

    [Fact]
    public void ConsumableItemShowsItselfAndBuyingAddsTheBundle()
    {
        BuyIAP buy = Find<BuyIAP>("BuyIAP");
        Click(Menu.menuBar.Consumables);
        Assert.Equal("Extra Ammo", buy.IAPName.text);
        Assert.Equal("BUY x5", buy.buyQuantity.text);

        // true pays in soft currency, and the purchase adds the whole bundle of 5 to the first
        // consumable's count.
        Click(() => buy.buyButtonIAP(true));
        string printed = Printed(ConfirmPurchase.instance.ProcessPayment);
        Assert.Contains("Bought IAP with Soft Currency", printed);
        Assert.Equal(5, buy.iapFunctions.IAPuses[0]);
        Assert.Equal("You already own 5 of these.", buy.inPossession.text);

        // After Start is called again, the consumable count and the soft balance must be
        // unchanged, so both have to be stored.
        Start();
        Assert.Equal(5, Find<IAPFunctions>("GameManager").IAPuses[0]);
        Assert.Equal(10500, Account.instance.SoftCurrency);
    }

    [Fact]
    public void HudPausesZoomsFiresAndShowsItsBars()
    {
        UIManager ui = UIManager.instance;
        Click(Menu.menuBar.Play);
        Click(Menu.menuBar.Play);

        // Pausing sets timeScale to 0, which in the stub also stops FixedUpdate calls, and the top
        // bar comes back over the pause screen.
        Click(ui.ShowPauseScreen);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(ui.PauseScreen) && Shown(Menu.TopBar) && ui.retryButton.interactable);
        Click(ui.OpenPauseOptions);
        Assert.True(Shown(Menu.SettingsMenu));
        Click(ui.ClosePauseScreen);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown(ui.PauseScreen) || Shown(Menu.SettingsMenu));

        Click(() => ui.ToggleZoom(true));
        Assert.True(Shown(ui.ScopesUI) && !Shown(ui.UnZoomedUI));
        Weapon weapon = GameManager.instance.player.myWeapon;
        // A held trigger fires once: two presses without a release lower the clip only from 5 to
        // 4, and after ReleaseFire the next press fires again, down to 3.
        Click(ui.PressFire);
        Click(ui.PressFire);
        Assert.Equal("4/5", weapon.ClipText.text);
        Click(ui.ReleaseFire);
        Click(ui.PressFire);
        Assert.Equal(3, weapon.Clip);
        // Reload refills the clip to its size of 5.
        Click(ui.PressReload);
        Assert.Equal("5/5", weapon.ClipText.text);

        Click(() => ui.PlayerArmorBar(30, 60));
        Assert.Equal(30, ui.PlayerArmor.value);
        GangMember gangster = Find<GangMember>("Gangster");
        Click(() => ui.AddStatsBar(gangster));
        // Exactly one stats bar must be added to the container for the gangster.
        Assert.Single(ui.CrimeBarContainer.Cast<Transform>());
        ui.targettedNPC = gangster;
        // The target's crime probability is only expected on the slider after a frame has run.
        Engine.Run(1);
        Assert.Equal(0.4f, ui.TargetCrimeProbability.value);
    }

    [Fact]
    public void QuittingPassesThroughTheLoadingScreenBackToTheMenus()
    {
        UIManager ui = UIManager.instance;
        Click(Menu.menuBar.Play);
        Click(Menu.menuBar.Play);
        // The quit runs through a loading screen, which must be up two frames later and show one
        // of the tip list's texts.
        ui.ShowPauseScreen();
        ui.QuitToMenu();
        Engine.Run(2);
        Assert.True(Shown(LoadingScreen.Instance.Screen));
        Assert.Contains(Find<Text>("Tip").text, Find<LoadingScreenTip>("Tip").LoadingTips);

        // A further 150 frames, 2.5 s, must be enough for the load to end, the game to stop, and
        // the menus and menu music to return with timeScale back at 1.
        Engine.Run(150);
        Assert.False(GameManager.instance.GameStarted || Shown(LoadingScreen.Instance.Screen) || Shown(ui.InterfaceScreen));
        Assert.True(Shown(Menu.MainMenu) && Shown(Menu.menuBar.thisObject));
        Assert.True(SoundManager.instance.MenuMusic.isPlaying);
        Assert.Equal(1, Time.timeScale);

        Click(Menu.menuBar.Play);
        Click(Menu.menuBar.Play);
        // QuitToCustomize ends on the customize screen instead, within 60 frames, which is one
        // second.
        Click(ui.QuitToCustomize);
        Engine.Run(60);
        Assert.True(Shown(CustomizeMenu.instance.CustomizeItemScreen));
    }

    [Fact]
    public void EndScreenShowsACampaignWinAndGrantsTheVideoRewardOnce()
    {
        EndScreen end = UIManager.instance.EndScreen;
        var stats = new LevelManager.CampaignStats { Reward = 100, XP = 50, ShotsFired = 3, Par = 5, ParReward = 50, VideoReward = 200 };
        // The expected 150 is Reward 100 plus ParReward 50, and the par bonus line must be
        // visible.
        Click(() => UIManager.instance.ShowEndScreen(stats, true));
        Assert.True(Shown(end.Victory) && Shown(end.ParReward));
        Assert.Equal("150", end.SoftReward.text);
        Assert.Equal("+50", end.ParRewardAmount.text);
        Assert.Equal("Shots Fired: 3", end.ShotsFiredText.text);

        // The 200 video reward can be taken once: its button is hidden afterwards and the amount
        // is shown.
        Click(end.ShowRewardVideo);
        Assert.Equal(12700, Account.instance.SoftCurrency);
        Assert.False(end.VideoReward.activeSelf);
        Assert.Equal("+200", end.VideoAmount.text);

        Click(end.CloseEndScreen);
        Assert.False(Shown(end.gameObject));
    }

    [Fact]
    public void LevelUpShowsEachLevelReachedInTurn()
    {
        LevelUpScreen levelUp = Find<LevelUpScreen>("LevelUpScreen");
        // 300 experience, checked against the first list entry, is enough for two level-ups, and
        // they are shown one screen at a time.
        Account.instance.Experience = 300;
        Click(() => Account.instance.CheckExperience(Database.instance.ExperienceList[0]));
        Assert.True(Shown(levelUp.gameObject));
        Assert.Equal("Level 2", levelUp.LevelText.text);
        Assert.Equal("+500", levelUp.RewardText.text);

        // The top bar rises by 500 only as a screen is closed, to 13,000 after the first and
        // 13,500 after the second, so each level's reward is credited when its screen closes.
        Click(levelUp.CloseLevelUp);
        Assert.Equal("Level 3", levelUp.LevelText.text);
        Assert.Equal("13,000", Menu.topBar.SoftCurrency.text);

        Click(levelUp.CloseLevelUp);
        Assert.False(Shown(levelUp.gameObject));
        Assert.Equal(3, Account.instance.PlayerLevel);
        Assert.Equal("13,500", Menu.topBar.SoftCurrency.text);
    }

    [Fact]
    public void FreeGoldIsOfferedOnceADayFromTheSecondLaunch()
    {
        FreeGoldPopup popup() => Find<FreeGoldPopup>("FreeGoldPopup");
        // There is no offer before the second Start. A third Start on the same day offers nothing
        // and leaves the balance at 45.
        Assert.False(Shown(popup().Canvas));

        Start();
        Assert.True(Shown(popup().Canvas));
        // Watching the video closes the popup and grants hard currency, which the top bar shows as
        // 45.
        Click(popup().ShowVideo);
        Assert.False(Shown(popup().Canvas));
        Assert.Equal("45", Menu.topBar.HardCurrency.text);

        Start();
        Assert.False(Shown(popup().Canvas));
        Assert.Equal(45, Account.instance.HardCurrency);
    }

    [Fact]
    public void MusicAndSoundSwitchesAreKeptAcrossARestart()
    {
        // Both switches must be stored: after Start every music source and effect is muted again,
        // and switching them back on restarts the menu music.
        Click(SoundManager.instance.StopMusic);
        Click(SoundManager.instance.MuteSound);
        Start();
        SoundManager sound = SoundManager.instance;
        Assert.True(sound.MenuMusic.mute && sound.ActionMusic.mute && sound.SneakMusic.mute);
        Assert.All(sound.fx, fx => Assert.True(fx.mute));

        Click(sound.PlayMusic);
        Click(sound.UnMuteSound);
        Assert.False(sound.MenuMusic.mute || sound.buySound.mute);
        Assert.True(sound.MenuMusic.isPlaying);
    }

    [Fact]
    public void SpawningClonesAnEnemyAtTheOriginAndHandsOutPooledOnes()
    {
        SpawnManager spawn = SpawnManager.instance;
        // The enemy is a new active clone of the pool's first entry, placed at the origin, while
        // characters and bosses come straight from their pools.
        spawn.SpawnEnemy(out GameObject enemy);
        Assert.NotSame(spawn.EnemiesPool[0], enemy);
        Assert.Equal("Enemy(Clone)", enemy.name);
        Assert.True(Shown(enemy));
        Assert.Equal(0, enemy.transform.position.x);
        Assert.Same(spawn.CharacterPool[0], spawn.GetCharacter(0));
        Assert.Same(spawn.BossPool[0], spawn.GetBoss(0));
    }

    [Fact]
    public void LoadingScreenShowsATipAndTweensItsAnimationAndTheMarkerPulses()
    {
        bool loaded = false;
        // The callback runs when the fake load ends. After 30 frames, half a second of unscaled
        // time, the spinner must be half full.
        LoadingScreen.Instance.LoadFake(() => loaded = true);
        Engine.Run(30);
        Assert.Equal(0.5f, Find<Image>("Spinner").fillAmount, 2);
        Assert.Contains(Find<Text>("Tip").text, Find<LoadingScreenTip>("Tip").LoadingTips);
        Engine.Run(100);
        Assert.True(loaded);
        Assert.False(Shown(LoadingScreen.Instance.Screen));

        Transform marker = Menu.menuBar.NewWeaponDealerContent.transform;
        // Ninety single frames, 1.5 s in all, sample the marker's scale, and its pulse must run
        // from about 1 up to 1.3.
        float[] scales = Enumerable.Range(0, 90).Select(_ =>
        {
            Engine.Run(1);
            return marker.localScale.x;
        }).ToArray();
        Assert.InRange(scales.Max(), 1.29f, 1.3f);
        Assert.InRange(scales.Min(), 1f, 1.01f);
    }
}
