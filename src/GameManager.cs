using System;
using UnityEngine;

/// <summary>
/// The start: Unity calls its Awake first, which sets up every manager of the scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool GameStarted;
    public Player player;

    #region Managers
    public FadeManager fadeManager;
    public MenuManager menuManager;
    public MenuStage menuStage;
    public CustomizeMenu customizeMenu;
    public WeaponDealer weaponDealer;
    public LevelManager levelManager;
    public WaveManager waveManager;
    public ConfirmPurchase confirmPurchase;
    public SpawnManager spawnManager;
    public UIManager uiManager;
    public LoadingScreen loadingScreen;
    public Account account;
    public Database database;
    public SoundManager soundManager;
    #endregion

    #region Init
    void Awake()
    {
        instance = this;
        fadeManager.Init();
        menuManager.Init();
        menuStage.Init();
        customizeMenu.Init();
        weaponDealer.Init();
        levelManager.Init();
        waveManager.Init();
        confirmPurchase.Init();
        spawnManager.Init();
        uiManager.Init();
        loadingScreen.Init();
        // Account and Database before SoundManager, which applies the saved mute flags.
        account.Init();
        database.Init();
        soundManager.Init();

        menuManager.CustomizeCharacter();
        soundManager.PlayMenu();
    }
    #endregion

    /// <summary>
    /// Starts a run of the campaign or daily that level select chose. A daily starts its cooldown.
    /// </summary>
    public void StartGame()
    {
        bool daily = LevelManager.instance.DailyMission;
        GameStarted = true;
        UIManager.instance.ResetUI();
        UIManager.instance.SetDaily(daily);
        WaveManager.instance.currSettings = daily ? LevelManager.instance.currentWaveSet : null;
        player.Reload();
        SoundManager.instance.PlayAction();

        if (daily)
        {
            WaveSettings settings = LevelManager.instance.currentWaveSet;
            settings.cooldownStarted = true;
            settings.cooldownStartDay = DateTime.Now.DayOfYear;
            // Seconds since local midnight, as LevelSelectionMenu counts them.
            settings.cooldownStartTime = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
            LevelManager.instance.SaveDailies();
        }
    }

    /// <summary>
    /// Ends the run and hides the in-game screens.
    /// </summary>
    public void StopGame()
    {
        GameStarted = false;
        UIManager.instance.InterfaceScreen.SetActive(false);
        UIManager.instance.PauseScreen.SetActive(false);
        UIManager.instance.EndScreen.gameObject.SetActive(false);
    }
}
