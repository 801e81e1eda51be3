using UnityEngine;

/// <summary>
/// The player's state. A new player starts from the scene's values; Database loads what was saved.
/// </summary>
public class Account : MonoBehaviour
{
    public static Account instance;

    #region Currencies
    public int SoftCurrency;
    public int HardCurrency;
    public int YakuzaTokens;
    public int ComptonTokens;
    public int RedneckTokens;
    public int CartelTokens;
    #endregion

    public bool MuteMusic;
    public bool MuteSound;

    public int CampaignLevel;
    public int PlayerLevel = 1;
    public int MaxLevel;
    public int Experience;
    /// <summary>
    /// Soft currency given at each level up.
    /// </summary>
    public int LevelUpReward;

    public LevelUpScreen levelUpScreen;

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Levels up once when the experience reaches requiredExperience and shows the level-up
    /// screen, whose close checks the next level.
    /// </summary>
    public void CheckExperience(int requiredExperience)
    {
        if (Experience < requiredExperience)
            return;
        PlayerLevel++;
        SoftCurrency += LevelUpReward;
        Save();
        levelUpScreen.ShowLevelUp(PlayerLevel, LevelUpReward);
    }

    public void Save()
    {
        Database.instance.Save();
    }
}
