/*
 * Drives one campaign or daily button in the level selection screen. Clicks are forwarded to the
 * menu, which records the selection and then redraws every button. The Set methods switch sprite,
 * colour, label and the locked flag. Daily buttons keep their own label, while campaign buttons
 * show a one-based number.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour {

    public LevelSelectionMenu ML;
    public int CampaignNumber;
    
    public Text CampaignNumberText;
    public Sprite Selected;
    public Sprite Played;
    public Sprite Locked;
    public Sprite Unlocked;

    public Image Background;

    public Color SelectedColor;
    public Color PlayedColor;
    public Color LockedColor;
    public Color UnlockedColor;

    public bool locked;
    public bool isDaily = false;

    /// <summary>
    /// Found lazily in SetSelected when not assigned, separate from ML, which handles clicks.
    /// </summary>
    public LevelSelectionMenu levelSelectionMenu;

    void Start()
    {
        if (ML == null)
        {
            Debug.LogError("Level Selection Menu not assigned! | " + this.gameObject.name);
        }
    }

    public void UpdateButton()
    {
        if(!isDaily)
        {
            // CampaignNumber is zero-based, so button 0 shows "1".
            CampaignNumberText.text = (CampaignNumber + 1).ToString();
        }        
    }

    public void ButtonClick()
    {
        ML.SelectedCampaign(this.CampaignNumber);
        ML.UpdateLevelSelectionMenu();
    }

    public void DailyButtonClick()
    {
        ML.SelectDaily(this.CampaignNumber);
        ML.UpdateLevelSelectionMenu();
    }

    public void SetUnlocked()
    {
        Background.sprite = Unlocked;
        Background.color = UnlockedColor;
        if (!isDaily)
        {
            CampaignNumberText.text = (CampaignNumber + 1).ToString();
        }
        locked = false;
    }
    public void SetLocked()
    {
        Background.sprite = Locked;
        Background.color = LockedColor;
        if (!isDaily)
        {
            // A locked campaign button shows no number.
            CampaignNumberText.text = string.Empty;
        }
        locked = true;
    }
    public void SetSelected()
    {
        // Cached after the first scene search so later selections skip the search.
        if(levelSelectionMenu == null)
        {
            levelSelectionMenu = FindObjectOfType(typeof(LevelSelectionMenu))as LevelSelectionMenu;
        }
        if (locked)
        {
            // A locked button can be selected but cannot be played, so only the play button
            // changes.
            levelSelectionMenu.PlayButton.interactable = false;
        }
        else
        {
            Background.sprite = Selected;
            levelSelectionMenu.PlayButton.interactable = true;
        }
    }
    public void SetPlayed()
    {
        Background.sprite = Played;
        Background.color = PlayedColor;
        locked = false;
    }
}
