/*
 * Runs the level selection screen: campaign and daily buttons, the reward and difficulty display,
 * daily cooldown timers and a draggable window paged in tiers of ten levels. Selecting a level
 * writes it into LevelManager and redraws the buttons through UpdateLevelSelectionMenu. PlayGame
 * copies the selection into Account and starts the game. Tier paging uses 900 units per tier, with
 * window x going more negative for higher tiers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelSelectionMenu : MonoBehaviour
{
    public static LevelSelectionMenu instance;
    public MenuManager MM;

    public GameObject DifficultyStar_1;
    public GameObject DifficultyStar_2;
    public GameObject DifficultyStar_3;
    public GameObject DifficultyStar_4;

    public Image Star1;
    public Image Star2;
    public Image Star3;
    public Image Star4;

    public Text TokenAmount;

    public GameObject SoftIcon;
    public GameObject HardIcon;

    public Text Reward_SoftCurrencyText;

    /// <summary>
    /// Index of the chosen campaign level, or of the chosen daily when SelectedIsDaily is true.
    /// </summary>
    public int SelectedButton;
    public bool SelectedIsDaily;
    public LevelSelectionButton[] ButtonList;
    public GameObject SelectionPopup;
    public Text LevelName;
    public Text LevelNumber;
    public Button PlayButton;

    private Vector3 DragableWindowStartPosition;
    public RectTransform DragableWindow;
    public List<GameObject> Tokens = new List<GameObject>();
    public List<Text> DailyTimers = new List<Text>();

    public AnimationCurve TierEase;
    Tween tierTween;
    /// <summary>
    /// Tier the window last snapped to: 0 for the first tier and down to -3 for the highest.
    /// </summary>
    int curTier = 0;

    void Start()
    {
        if (MM == null)
        {
            Debug.LogError("Menu Manager not assigned! | " + this.gameObject.name);
        }
        ButtonList = FindObjectsOfType(typeof(LevelSelectionButton))as LevelSelectionButton[];
        // Sorting by CampaignNumber lets later code treat the array in level order rather than
        // scene order.
        ButtonList = ButtonList.OrderBy(go => go.GetComponent<LevelSelectionButton>().CampaignNumber).ToArray();
        SelectedCampaign(Account.instance.CampaignLevel);
        UpdateLevelSelectionMenu();
    }

    void OnEnable()
    {
        // Re-selects the saved campaign level each time the screen opens, dropping any daily
        // selection.
        SelectedCampaign(Account.instance.CampaignLevel);
        UpdateLevelSelectionMenu();
        if(instance == null)
        {
            instance = this;
        }
        for (int i = 0; i < DailyTimers.Count; i++)
        {
            // DailyTimers and LevelManager.instance.Daily are read with the same index, so they
            // must stay paired one to one.
            DailyTimers[i].gameObject.SetActive(LevelManager.instance.Daily[i].cooldownStarted);
        }
        SetCenter();
    }

    void FixedUpdate()
    {
        for (int i = 0; i < LevelManager.instance.Daily.Count; i++)
        {
            WaveSettings daily = LevelManager.instance.Daily[i];
            if(!daily.cooldownStarted)
            {
                continue;
            }
            // A cooldown ends as soon as the calendar day changes. The return stops the loop, so
            // other dailies are checked on the next tick.
            if (Mathf.Abs(System.DateTime.Now.DayOfYear - daily.cooldownStartDay) > 0)
            {
                //reset, finished cooldown
                TimerCompleted(daily, i);
                return;
            }

            int total = 86400;
            // Seconds since midnight, from 0 to 86399.
            int now = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;
            // Time left until the start time one day later: starting at 10:00 (36000) with now at
            // 15:00 (54000) leaves 68400 seconds.
            int diff = (daily.cooldownStartTime + total) - now;

            if(daily.cooldownStartTime + total <= now)
            {
                TimerCompleted(daily,i);
            }
            else
            {
                // Shown as hours:minutes:seconds; 3725 seconds becomes "1:02:05".
                DailyTimers[i].text = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(diff / 3600), Mathf.Floor((diff % 3600) / 60), Mathf.Floor((diff % (3600) % 60)));
            }
        }  
    }

    private void TimerCompleted(WaveSettings setting, int i)
    {
        setting.cooldownStarted = false;
        DailyTimers[i].gameObject.SetActive(false);
        // Saved at once so a restart does not bring back the finished cooldown.
        LevelManager.instance.SaveDailies();
    }  

    private void SetCenter()
    {
        if(ButtonList.Length == 0)
        {
            return;
        }

        // Tiers are ten levels each: levels 10 to 19 give tier 1, which puts the window at -900.
        var preferedTier = Account.instance.CampaignLevel / 10;
        var dist = preferedTier * -900;
        // Only x changes; y and z keep their values.
        DragableWindow.transform.localPosition = new Vector3(dist, DragableWindow.transform.localPosition.y, DragableWindow.transform.localPosition.z);
  
    }

    public void StartTierDrag()
    {
        // Stops a snap still in progress so it does not fight the new drag.
        if(tierTween != null)
        {
            tierTween.Kill();
        }
    }

    public void SnapToTier()
    {
        // Window x in tier units, so -900 is -1.0 and -1200 is about -1.33.
        float preferedTier = DragableWindow.localPosition.x / 900;
        int preferedPos = Mathf.RoundToInt(preferedTier);
        // A drag that rounds back to the current tier but moved more than 0.15 of a tier moves one
        // tier that way. From tier 0, x = -200 gives -0.22, which becomes tier -1.
        if (preferedPos == curTier && Mathf.Abs(preferedTier - preferedPos) > 0.15f)
        {
            // -3 and 0 are the outer tiers, so the step is skipped there.
            if (Mathf.Sign(preferedTier - preferedPos) < 0.0f && preferedPos != -3)
            {
                Debug.Log("HigherTier!");
                preferedPos--;
            }else if(Mathf.Sign(preferedTier - preferedPos) > 0.0f && preferedPos != 0)
            {
                Debug.Log("LowerTier!");
                preferedPos++;
            }
        }

        curTier = preferedPos;
        // Glides to the tier position over one second with the inspector curve; snapping rounds
        // the positions to whole units.
        tierTween = DragableWindow.DOLocalMoveX(preferedPos * 900, 1, true).SetEase(TierEase);
    }

    public void SelectDaily(int index)
    {
        var setting = LevelManager.instance.Daily[index];
        LevelManager.instance.DailyMission = true;
        // The objective set comes from a component on the daily's own GameObject.
        LevelManager.instance.currentObjectiveSet = setting.gameObject.GetComponent<ObjectiveSet>();
        LevelManager.instance.currentWaveSet = setting;
        SelectedButton = index;
        SelectedIsDaily = true;
        //set values
        Reward_SoftCurrencyText.text = MM.ConvertToSortedString(LevelManager.instance.Daily[SelectedButton].everyDay[0].gold);
        SoftIcon.SetActive(false);
        HardIcon.SetActive(true);
        LevelNumber.text = "X";
        // Each daily takes the name of the first campaign level of its tier: daily 2 uses
        // Campaign[20].
        LevelName.text = LevelManager.instance.Campaign[SelectedButton*10].Name;
        Star1.fillAmount = 0;
        Star2.fillAmount = 0;
        Star3.fillAmount = 0;
        Star4.fillAmount = 0;
        // Dailies fill whole stars by index: daily 0 lights one star and daily 3 lights all four.
        float value = SelectedButton + 1;
        Star1.fillAmount = 1;

        if(value > 1)
        {
            Star2.fillAmount = 1;
        }
        if(value > 2)
        {
            Star3.fillAmount = 1;
        }
        if (value > 3)
        {
            Star4.fillAmount = 1;
        }

        foreach(var token in Tokens)
        {
            token.SetActive(false);
        }
        // Tokens is indexed by daily index, so it needs an entry for each daily.
        Tokens[SelectedButton].SetActive(true);
        TokenAmount.text = "1";
    }


    public void SelectedCampaign(int Campaign)
    {
        LevelManager.instance.DailyMission = false;
        // Clamping keeps an out-of-range saved level on a valid entry.
        SelectedButton = Mathf.Clamp(Campaign, 0, LevelManager.instance.Campaign.Count - 1);
        SelectedIsDaily = false;
        if (LevelManager.instance.Campaign[SelectedButton] != null)
        {
            SoftIcon.SetActive(true);
            HardIcon.SetActive(false);
            Reward_SoftCurrencyText.text = MM.ConvertToSortedString(LevelManager.instance.Campaign[SelectedButton].BaseReward);

            Star1.fillAmount = 0;
            Star2.fillAmount = 0;
            Star3.fillAmount = 0;
            Star4.fillAmount = 0;

            // Each star spans ten levels: index 25 gives 2.5, so two stars are full, the third is
            // half full and the fourth is empty.
            float value = (SelectedButton * 0.1f);
            if (value >= 1)
            {
                Star1.fillAmount = 1;
            }
            else
            {
                Star1.fillAmount = value;
            }
            if (value >= 2)
            {
                Star2.fillAmount = 1;
            }
            else if (value > 1)
            {
                Star2.fillAmount = value - 1;
            }
            if (value >= 3)
            {
                Star3.fillAmount = 1;
            }
            else if (value > 2)
            {
                Star3.fillAmount = value - 2;
            }
            if (value >= 4)
            {
                Star4.fillAmount = 1;
            }
            else if (value > 3)
            {
                Star4.fillAmount = value - 3;
            }
        }
        foreach (var token in Tokens)
        {
            token.SetActive(false);
        }

        CampaignLevel tempCampaign = LevelManager.instance.Campaign[SelectedButton];
        ObjectiveSet tempObjectives = tempCampaign.ObjectiveSets[0];

        LevelName.text = tempCampaign.Name;
        
        if (LevelNumber != null)
        { 
            // Shown one-based, like the buttons.
            LevelNumber.text = (SelectedButton + 1).ToString();
        }
    }

    public void PlayGame()
    {
        // A daily also checks Campaign at its own index, so it uses the same unlock check as that
        // campaign level.
        if (!LevelManager.instance.Campaign[SelectedButton].Unlocked)
            return;
        if (SelectedIsDaily)
            if (LevelManager.instance.Daily[SelectedButton].cooldownStarted)
                return;
        // The chosen index is stored as the campaign level that is read when the game starts.
        Account.instance.CampaignLevel = SelectedButton;
        MenuManager.instance.HideMenu();
        GameManager.instance.StartGame();
    }

    public void UpdateLevelSelectionMenu()
    {
        // Counts unlocked levels and subtracts one, so 23 unlocked gives 22 and none unlocked
        // gives -1. This is the last reached index when unlocked levels form a prefix.
        int MaxLevelReached = -1;

        for(int i = 0; i < LevelManager.instance.Campaign.Count; i++)
        {
            if (LevelManager.instance.Campaign[i].Unlocked)
            {
                MaxLevelReached++;
            }
        }

        for (int i = 0; i < ButtonList.Length; i++)
        {
            ButtonList[i].UpdateButton();
            if (ButtonList[i].CampaignNumber == SelectedButton && !ButtonList[i].isDaily)
            {
                // The selected campaign button is always drawn unlocked, whatever its progress.
                ButtonList[i].SetUnlocked();
                if (!SelectedIsDaily)
                {
                    ButtonList[i].SetSelected();
                }
            }
            else if (ButtonList[i].isDaily)
            {
                // A daily opens with its tier: with MaxLevelReached 22, 22 / 10 = 2 unlocks
                // dailies 0 to 2.
                if (ButtonList[i].CampaignNumber <= MaxLevelReached / 10)
                {
                    ButtonList[i].SetUnlocked();
                    if (SelectedIsDaily && ButtonList[i].CampaignNumber == SelectedButton)
                    {
                        ButtonList[i].SetSelected();
                    }
                }
                else
                {
                    ButtonList[i].SetLocked();
                }
            }
            else
            {
                // Levels before the furthest one count as played, the furthest is open and later
                // ones are locked.
                if (ButtonList[i].CampaignNumber < MaxLevelReached)
                {
                    ButtonList[i].SetPlayed();
                }
                else if (ButtonList[i].CampaignNumber == MaxLevelReached)
                {
                    ButtonList[i].SetUnlocked();
                }
                else
                {
                    ButtonList[i].SetLocked();
                }

                if (ButtonList[i].CampaignNumber > MaxLevelReached)
                {
                    ButtonList[i].SetLocked();
                }
            }           
        }
    }
}
