using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one save path: the account, the equipped clothing and unlocked customize items, the
/// consumables owned and the daily cooldowns, kept in PlayerPrefs and loaded back at start.
/// </summary>
public class Database : MonoBehaviour
{
    public static Database instance;

    /// <summary>
    /// The experience each level needs: index 0 takes level 1 to level 2.
    /// </summary>
    public List<int> ExperienceList = new List<int>();
    public IAPFunctions iapFunctions;

    /// <summary>
    /// After Account, MenuManager, CustomizeMenu and LevelManager.
    /// </summary>
    public void Init()
    {
        instance = this;
        Keep(true);
    }

    public void Save()
    {
        Keep(false);
    }

    /// <summary>
    /// Loads each value, or saves it, under one key.
    /// </summary>
    void Keep(bool load)
    {
        int Value(string key, int value)
        {
            if (load)
                return PlayerPrefs.GetInt(key, value);
            PlayerPrefs.SetInt(key, value);
            return value;
        }
        bool Flag(string key, bool value) => Value(key, value ? 1 : 0) == 1;

        Account account = Account.instance;
        account.SoftCurrency = Value("SoftCurrency", account.SoftCurrency);
        account.HardCurrency = Value("HardCurrency", account.HardCurrency);
        account.YakuzaTokens = Value("YakuzaTokens", account.YakuzaTokens);
        account.ComptonTokens = Value("ComptonTokens", account.ComptonTokens);
        account.RedneckTokens = Value("RedneckTokens", account.RedneckTokens);
        account.CartelTokens = Value("CartelTokens", account.CartelTokens);
        account.MuteMusic = Flag("MuteMusic", account.MuteMusic);
        account.MuteSound = Flag("MuteSound", account.MuteSound);
        account.CampaignLevel = Value("CampaignLevel", account.CampaignLevel);
        account.PlayerLevel = Value("PlayerLevel", account.PlayerLevel);
        account.Experience = Value("Experience", account.Experience);

        PlayerCustomization customization = MenuManager.instance.PlayerCustomization;
        customization.EquippedClothing = Value("EquippedClothing", customization.EquippedClothing);
        foreach (CustomizeMenu.ItemCategory category in CustomizeMenu.instance.itemCategories)
        {
            foreach (CustomizeItem item in category.CustomizablesInCategory)
            {
                item.Unlocked = Flag("Unlocked" + category.Name + item.Index, item.Unlocked);
            }
        }

        for (int i = 0; i < iapFunctions.IAPuses.Length; i++)
        {
            iapFunctions.IAPuses[i] = Value("IAPuses" + i, iapFunctions.IAPuses[i]);
        }

        for (int i = 0; i < LevelManager.instance.Daily.Count; i++)
        {
            WaveSettings daily = LevelManager.instance.Daily[i];
            daily.cooldownStarted = Flag("DailyCooldown" + i, daily.cooldownStarted);
            daily.cooldownStartDay = Value("DailyStartDay" + i, daily.cooldownStartDay);
            daily.cooldownStartTime = Value("DailyStartTime" + i, daily.cooldownStartTime);
        }
    }
}
