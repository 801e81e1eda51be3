/*
 * Controls the in-game HUD through instance. ResetUI prepares the interface at level start,
 * clearing old crime bars and showing the reticle of the equipped scope. Pausing, quitting and the
 * end screen swap panels and set Time.timeScale, and the Press and Release methods forward input
 * to the player. While a game runs, FixedUpdate keeps the scanned target's crime probability
 * slider in step with targettedNPC.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public Transform CrimeBarContainer;
    public List<GameObject> Recticles = new List<GameObject>();
    public GameObject InterfaceScreen;
    public RectTransform crossHair;
    public Image PlayerHealth;
    public Slider PlayerArmor;
    public GameObject UnZoomedUI;
    public GameObject ZoomedUI;
    public GameObject ScopesUI;
    public GameObject DailyIAPs;
    public GameObject WaveScore;
    public GameObject ScannedTarget;
    public Slider TargetCrimeProbability;
    public GangMember targettedNPC;
    public Slider crimeBarTemplate;
    public List<NPCStats> npcStats = new List<NPCStats>();
    public EndScreen EndScreen;
    public GameObject BlackScreen;
    public GameObject PauseScreen;
    public Button retryButton;
    #region Init

    /// <summary>
    /// Read only by ResetUI in this class, which copies it into timeleft.
    /// </summary>
    private float updateInterval = 0.5f;
    public Text FPS;

    private float accum = 0.0f;
    private int frames = 0;
    private float timeleft;
    private bool axisSet;


    public void Init()
    {
        instance = this;

    }

    void FixedUpdate()
    {
        if (!GameManager.instance.GameStarted)
            return;

        // Updates only when a target is set, since UpdateStatsBars reads targettedNPC directly.
        if(targettedNPC != null)
        {
            UpdateStatsBars();
            
            
        }
        
    }
    #endregion
    #region InterfaceMethods

    public void ResetUI()
    {

        timeleft = updateInterval;
        InterfaceScreen.SetActive(true);
        EndScreen.gameObject.SetActive(false);
        PauseScreen.gameObject.SetActive(false);

        if (ScannedTarget != null)
            ScannedTarget.SetActive(false);

        MenuManager.instance.TopBar.SetActive(false);

        // Each crime bar object is destroyed before the list is emptied, so bars from the last
        // level do not stay under the container.
        foreach(NPCStats stat in npcStats)
        {
            Destroy(stat.CrimeBar.gameObject);
        }
        npcStats.Clear();



        ToggleZoom(false);
        foreach (GameObject o in Recticles)
        {
            o.SetActive(false);
        }

        // The equipped scope number picks the reticle by position, so it must be below the
        // Recticles count.
        Recticles[GameManager.instance.player.myWeapon.equipedScope].SetActive(true);

        if (TutorialManager.instance != null)
            TutorialManager.instance.ResetUI();
    }

    public void SetDaily(bool state)
    {
        WaveScore.SetActive(state);
    }

    public void ShowPauseScreen()
    {
        PauseScreen.SetActive(true);
        MenuManager.instance.TopBar.SetActive(true);
        InterfaceScreen.SetActive(false);

        retryButton.interactable = !LevelManager.instance.DailyMission;

        // A time scale of 0 stops time-scaled updates and physics until ClosePauseScreen restores
        // 1.
        Time.timeScale = 0;
    }

    public void ClosePauseScreen()
    {
        PauseScreen.SetActive(false);
        MenuManager.instance.TopBar.SetActive(false);
        InterfaceScreen.SetActive(true);
        // Also closes the settings menu opened from the pause screen through OpenPauseOptions.
        MenuManager.instance.SettingsMenu.SetActive(false);
        Time.timeScale = 1;
    }

    public void QuitToMenu()
    {
        // Time stays frozen during the fake loading screen; the callback stops the game, returns
        // to the menu and restores a time scale of 1.
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
    }

    private void QuitToMenuAfterLoadingScreen()
    {
        GameManager.instance.StopGame();
        MenuManager.instance.ShowMenu();
        SoundManager.instance.PlayMenu();
        Time.timeScale = 1;

    }

    public void QuitToCustomize()
    {
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(QuitToCustomizeAfterLoadingScreen);
    }

    private void QuitToCustomizeAfterLoadingScreen()
    {
        GameManager.instance.StopGame();
        MenuManager.instance.ShowMenu();
        SoundManager.instance.PlayMenu();
        // Time scale is restored before the customize menu is opened.
        Time.timeScale = 1;
        MenuManager.instance.ShowCustomizeMenu();

    }

    public void OpenPauseOptions()
    {
        MenuManager.instance.SettingsMenu.SetActive(true);
    }

    public void ShowEndScreen(LevelManager.CampaignStats stats, bool won)
    {
        InterfaceScreen.SetActive(false);
        EndScreen.ShowEndScreen(stats, won);
    }

    public void HideEndScreen()
    {
        EndScreen.CloseEndScreen();
    }

    #region NPCBars
    public void ToggleZoom(bool toggle)
    {

        // UnZoomedUI is optional: Unity's object null check skips it when it is not assigned.
        if (UnZoomedUI)
            UnZoomedUI.SetActive(!toggle);

        ZoomedUI.SetActive(toggle);
        ScopesUI.SetActive(toggle);
    }


    public void PlayerArmorBar(float currentArmor, float maxArmor)
    {
        // The maximum is set before the value because Slider clamps the value to its range. With
        // an old max of 100, setting 120 first would clip it to 100 before the max rose to 150.
        PlayerArmor.maxValue = maxArmor;
        PlayerArmor.value = currentArmor;
    }

    public void AddStatsBar(GangMember target)
    {

        if (crimeBarTemplate == null)
        {
            Debug.LogError("Crime bar template is null!");
            return;
        }

        //Spawns a health bar for the target.

        var NewCrimeBar = new NPCStats();
        // Copies the template at its own position and rotation, then parents the copy under the
        // container. npcStats keeps the target and slider so ResetUI can destroy the bar later.
        GameObject bar = Instantiate(crimeBarTemplate.gameObject, crimeBarTemplate.transform.position, crimeBarTemplate.transform.rotation) as GameObject;
        bar.transform.SetParent(CrimeBarContainer.transform);
        NewCrimeBar.Target = target;
        NewCrimeBar.CrimeBar = bar.GetComponent<Slider>();

        npcStats.Add(NewCrimeBar);
    }

    public void UpdateStatsBars()
    {

        TargetCrimeProbability.value = targettedNPC.crimeProbability;
    }

    public void EnemyHealthbar(NPC enemy)
    {

    }

    public class NPCStats
    {
        public Slider CrimeBar;
        public GangMember Target;
    }
    #endregion
    #endregion
    #region GameMethods
    /// <summary>
    /// Reloads current loaded weapon
    /// </summary>
    public void PressReload()
    {
        GameManager.instance.player.Reload();
    }

    /// <summary>
    /// Fires weapon
    /// </summary>
    public void PressFire()
    {
        GameManager.instance.player.StartFiring();
    }

    /// <summary>
    /// Stops firing
    /// </summary>
    public void ReleaseFire()
    {
        GameManager.instance.player.StopFiring();
    }
    #endregion
    public string ConvertToTime(float time)
    {

        // Minutes are neither padded nor capped: 125 seconds gives "2:05" and 3725 gives "62:05".
        return string.Format("{0:0}:{1:00}", Mathf.Floor(time / 60), Mathf.Floor(time % 60));
    }
}
