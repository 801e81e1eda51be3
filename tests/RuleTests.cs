/*
 * Checks game rules end to end on a freshly built scene: each test drives the UI through Click,
 * which makes a call and then runs 90 frames, and then reads singletons such as Account.instance,
 * ConfirmPurchase.instance and UIManager.instance to assert what is shown and what changed. The
 * tests cover paying with currency or tokens, the end screen, level selection, the shop, fades and
 * pausing. The base constructor clears saved prefs before the scene is built, so every test starts
 * from the same defaults.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConfirmPurchaseRules : SceneTest
{
    [Fact]
    public void OneShortOfThePriceShowsNotEnoughAndDeductsNothing()
    {
        bool bought = false;
        Click(() => ConfirmPurchase.instance.HandlePayment(12501, true, () => bought = true));
        Assert.True(Shown(ConfirmPurchase.instance.NotEnoughCurrencyScreen));
        Assert.False(Shown(ConfirmPurchase.instance.EnoughCurrencyScreen));
        // Closing the refusal screen still leaves the callback unrun and the balance untouched.
        Click(ConfirmPurchase.instance.CloseNotEnoughCurrency);
        Assert.False(bought);
        Assert.Equal(12500, Account.instance.SoftCurrency);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void EachTokenKindIsCheckedAndDeductedAlone(int token)
    {
        Account account = Account.instance;
        // The chained assignment gives all four token kinds a balance of 2.
        account.YakuzaTokens = account.ComptonTokens = account.RedneckTokens = account.CartelTokens = 2;
        // Asking for 3 against a balance of 2 is refused, so the null callback is never reached.
        Click(() => ConfirmPurchase.instance.HandleTokens(token, 3, null));
        Assert.True(Shown(ConfirmPurchase.instance.NotEnoughCurrencyScreen));
        Click(ConfirmPurchase.instance.CloseNotEnoughCurrency);

        // Asking for exactly 2 passes the check and opens the confirm panel for this token kind.
        Click(() => ConfirmPurchase.instance.HandleTokens(token, 2, () => { }));
        Assert.True(Shown(ConfirmPurchase.instance.Tokens[token]));
        Click(ConfirmPurchase.instance.ProcessPayment);
        int[] left = { account.YakuzaTokens, account.ComptonTokens, account.RedneckTokens, account.CartelTokens };
        // For token 1 the expected balances are 2, 0, 2, 2, so only the chosen kind is drawn down.
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i == token ? 0 : 2), left);
    }
}

public class EndScreenRules : SceneTest
{
    /// <summary>
    /// Shortcut for the end screen under test.
    /// </summary>
    static EndScreen End => UIManager.instance.EndScreen;

    [Fact]
    public void NoParBonusPastPar()
    {
        // Six shots against a par of five earns no par bonus, so only the base reward of 100 is
        // shown.
        Click(() => UIManager.instance.ShowEndScreen(new LevelManager.CampaignStats { Reward = 100, ShotsFired = 6, Par = 5, ParReward = 50 }, true));
        Assert.Equal("100", End.SoftReward.text);
        Assert.False(Shown(End.ParReward));
    }

    [Fact]
    public void DailyWinGrantsItsTokensAndHardReward()
    {
        var stats = new LevelManager.CampaignStats { isDaily = true, YakuzaToken = 1, CartelToken = 2, HardReward = 15 };
        Click(() => UIManager.instance.ShowEndScreen(stats, true));
        Assert.Equal(1, Account.instance.YakuzaTokens);
        Assert.Equal(2, Account.instance.CartelTokens);
        Assert.Equal("15", End.HardReward.text);
        // The token images for the two kinds this daily grants are lit, and the one for a kind it
        // does not grant is off.
        Assert.True(End.tokenImages[0].enabled && End.tokenImages[2].enabled && !End.tokenImages[1].enabled);
        Assert.True(Shown(End.HardCurrency) && !Shown(End.SoftCurrency) && !Shown(End.ShotsFiredText.gameObject) && !Shown(End.VideoReward));
    }

    [Theory]
    [InlineData(false, "A crime was committed!")]
    [InlineData(true, "Too many prisoners escaped!")]
    public void DefeatShowsWhyAndOffersRetryOnlyInACampaign(bool daily, string header)
    {
        // A loss shows 0 even though the stats carry a reward of 100.
        Click(() => UIManager.instance.ShowEndScreen(new LevelManager.CampaignStats { isDaily = daily, Reward = 100 }, false));
        Assert.True(Shown(End.Defeat) && !Shown(End.Victory));
        Assert.Equal(header, End.LoseHeader.text);
        Assert.Equal(!daily, End.LoseRetry.activeSelf);
        Assert.Equal("0", End.SoftReward.text);
        Assert.False(Shown(End.VideoReward));
    }

    [Fact]
    public void InfiniteWavesShowTheBaseWaveValues()
    {
        WaveManager.instance.currSettings = LevelManager.instance.Daily[3];
        // The stats carry 100 and 10, yet 300 and 40 are expected, so the values shown come from
        // the wave settings assigned above.
        Click(() => UIManager.instance.ShowEndScreen(new LevelManager.CampaignStats { Reward = 100, XP = 10 }, true));
        Assert.Equal("300", End.SoftReward.text);
        Assert.Equal("40", End.XPReward.text);
    }
}

public class LevelSelectionRules : SceneTest
{
    [Fact]
    public void EachTenCampaignsFillOneStar()
    {
        Click(Menu.menuBar.Play);
        Click(Find<LevelSelectionButton>("Campaign25").ButtonClick);
        // Level 25 at ten per star fills 10, 10, 5 and 0 tenths. Rounding to three places keeps
        // float noise in fillAmount out of the comparison.
        Assert.Equal(new[] { 1, 1, 0.5, 0 }, new[] { Select.Star1, Select.Star2, Select.Star3, Select.Star4 }.Select(s => System.Math.Round(s.fillAmount, 3)));
    }

    [Fact]
    public void OneDailyOpensPerTenCampaignsReached()
    {
        // With 15 campaigns unlocked, the first two dailies are expected open and the last two
        // locked.
        for (int i = 0; i < 15; i++)
            LevelManager.instance.Campaign[i].Unlocked = true;
        Click(Menu.menuBar.Play);
        Assert.Equal(new[] { "Unlocked", "Unlocked", "Locked", "Locked" },
            Enumerable.Range(0, 4).Select(i => Find<Image>("Daily" + i).sprite.name));
    }

    [Fact]
    public void ACooldownEndsAtAChangeOfDayAndADailyOnCooldownDoesNotStart()
    {
        WaveSettings daily = LevelManager.instance.Daily[0];
        daily.cooldownStarted = true;
        // A cooldown that starts today blocks the daily, so PlayGame must not start a game and the
        // timer stays visible.
        daily.cooldownStartDay = System.DateTime.Now.DayOfYear;
        Click(Menu.menuBar.Play);
        Click(Find<LevelSelectionButton>("Daily0").DailyButtonClick);
        Click(Select.PlayGame);
        Assert.False(GameManager.instance.GameStarted);
        Assert.True(Shown(Select.DailyTimers[0].gameObject));

        // Moving the start day back one day stands in for a change of day. A single frame is
        // enough for the cooldown to clear and store 0 under its key; the -1 default tells a
        // missing key apart.
        daily.cooldownStartDay -= 1;
        Engine.Run(1);
        Assert.False(daily.cooldownStarted);
        Assert.False(Shown(Select.DailyTimers[0].gameObject));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyCooldown0", -1));
    }

    [Fact]
    public void TheWindowCentresOnTheTierOfTheLevelReached()
    {
        Account.instance.CampaignLevel = 15;
        Click(Menu.menuBar.Play);
        // Reaching level 15 is expected to centre the window at x = -900.
        Assert.Equal(-900, Select.DragableWindow.localPosition.x);
    }

    [Fact]
    public void ADragSnapsBackWithinFifteenPercentAndNeverPastTheEndTiers()
    {
        Click(Menu.menuBar.Play);
        RectTransform window = Select.DragableWindow;
        float SnapFrom(float x)
        {
            window.localPosition = new Vector3(x, 0, 0);
            Click(Select.SnapToTier);
            return window.localPosition.x;
        }
        // -100 is a short drag from the first tier and snaps back to 0. 200 is past the first tier
        // and is held at 0.
        Assert.Equal(0, SnapFrom(-100));
        Assert.Equal(0, SnapFrom(200));
        // -2600 is 100 short of the last tier and snaps to -2700. -2900 is past the last tier and
        // is held at -2700.
        Assert.Equal(-2700, SnapFrom(-2600));
        Assert.Equal(-2700, SnapFrom(-2900));
    }
}

public class ShopRules : SceneTest
{
    [Fact]
    public void CustomizeButtonsFollowTheItemsState()
    {
        CustomizeMenu customize = CustomizeMenu.instance;
        customize.itemCategories[0].CustomizablesInCategory[2].Unlocked = true;
        Click(Menu.ShowCustomizeMenu);
        // Keeps the order Equip, Soft, Hard, so each expected array can be compared in sequence.
        GameObject[] Buttons() => new[] { customize.EquipButton, customize.SoftButton, customize.HardButton }.Where(b => b.activeSelf).ToArray();

        Assert.Empty(Buttons());
        // Item 2 was unlocked above, so only Equip appears. Locked item 1 offers both prices, and
        // item 3 offers hard currency only while its outfit is shown on the stage.
        customize.SelectWeapon(2);
        Assert.Equal(new[] { customize.EquipButton }, Buttons());
        customize.SelectWeapon(1);
        Assert.Equal(new[] { customize.SoftButton, customize.HardButton }, Buttons());
        Assert.Equal("5,000", customize.SoftPrice.text);
        customize.SelectWeapon(3);
        Assert.Equal(new[] { customize.HardButton }, Buttons());
        Assert.True(MenuStage.instance.Outfits[3].activeSelf);
    }

    [Fact]
    public void AConsumableShowsItsOwnCountAndNoSoftPriceWhenNegative()
    {
        BuyIAP buy = Find<BuyIAP>("BuyIAP");
        buy.iapFunctions.IAPuses[0] = 5;
        Click(Menu.menuBar.Consumables);
        Assert.True(buy.SoftButton.activeSelf);

        // Slot 0 holds 5 uses, yet this item reports 0, so the count comes from the item itself.
        // Its soft button is hidden.
        Click(() => buy.setData(Find<IAPData>("IAPData1")));
        Assert.Equal("You already own 0 of these.", buy.inPossession.text);
        Assert.False(buy.SoftButton.activeSelf);
    }
}

public class FadeAndHudRules : SceneTest
{
    [Fact]
    public void AFadeRunsOutThenInThenCallsBack()
    {
        CanvasGroup from = Menu.MainMenu.GetComponent<CanvasGroup>();
        CanvasGroup to = Menu.ConsumablesMenu.GetComponent<CanvasGroup>();
        int calls = 0;
        FadeManager.instance.DoFade(from, to, () => calls++);
        Engine.Run(10);
        // The range leaves out both ends, which proves the fade is partway through after 10 frames
        // and the target is still hidden.
        Assert.InRange(from.alpha, 0.01f, 0.99f);
        Assert.False(to.gameObject.activeSelf);
        Assert.True(FadeManager.instance.inTransition);

        // After 50 more frames the panels have swapped, the target is fully opaque, the callback
        // has run once and the transition flag is cleared.
        Engine.Run(50);
        Assert.False(from.gameObject.activeSelf);
        Assert.True(to.gameObject.activeSelf);
        Assert.Equal(1, to.alpha);
        Assert.Equal(1, calls);
        Assert.False(FadeManager.instance.inTransition);
    }

    [Fact]
    public void RetryIsOffWhenPausingADaily()
    {
        Click(Menu.menuBar.Play);
        Click(Find<LevelSelectionButton>("Daily0").DailyButtonClick);
        // Play is pressed again with the daily selected, which starts the daily level.
        Click(Menu.menuBar.Play);
        Assert.True(Shown(UIManager.instance.WaveScore));
        Click(UIManager.instance.ShowPauseScreen);
        Assert.False(UIManager.instance.retryButton.interactable);
    }
}
