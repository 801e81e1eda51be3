/*
 * Shows the level-up panel with the new level and reward. On close it refreshes the menu and
 * checks experience against the requirement for the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpScreen : MonoBehaviour {

    public Text LevelText;
    public Text RewardText;
    public Text IAPLeft;

    public void ShowLevelUp(int level, int reward)
    {
        this.gameObject.SetActive(true);
        LevelText.text = "Level " + level;
        RewardText.text = "+" + reward;
    }

    public void CloseLevelUp()
    {
        this.gameObject.SetActive(false);
        MenuManager.instance.UpdateTopbar();
        MenuManager.instance.menuBar.CheckNewContent();
        if (Account.instance.PlayerLevel < Account.instance.MaxLevel)
        {
            // ExperienceList is zero-based, so level 1 reads entry 0; the MaxLevel guard keeps the
            // index inside the list.
            int requiredExperience = Database.instance.ExperienceList[Account.instance.PlayerLevel - 1];
            Account.instance.CheckExperience(requiredExperience);
        }
    }
}
