using System.Globalization;
using System.Linq;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;

    #region Panels
    public GameObject MainMenu;
    public GameObject LevelSelectionMenu;
    public GameObject WeaponDealerMenu;
    public GameObject ConsumablesMenu;
    public GameObject SettingsMenu;
    public GameObject TopBar;
    #endregion

    public TopBar topBar;
    public MenuBar menuBar;
    public PlayerCustomization PlayerCustomization;

    public bool lastScreenIsLevelSelect;
    public bool AskToRate;

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Groups thousands: 12500 gives "12,500".
    /// </summary>
    public string ConvertToSortedString(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public void UpdateTopbar()
    {
        topBar.UpdateTopBar();
    }

    #region Screens
    public void ShowMainMenu()
    {
        ShowScreen(MainMenu);
    }

    public void ShowLevelSelectionMenu()
    {
        lastScreenIsLevelSelect = true;
        ShowScreen(LevelSelectionMenu);
    }

    /// <summary>
    /// Fades out whichever menu screen is active, then fades the given one in, with the menu's
    /// stage behind it.
    /// </summary>
    public void ShowScreen(GameObject screen)
    {
        GameObject active = new[] { MainMenu, LevelSelectionMenu, WeaponDealerMenu, CustomizeMenu.instance.CustomizeItemScreen }
            .FirstOrDefault(s => s.activeSelf && s != screen);
        FadeManager.instance.DoFade(active ? active.GetComponent<CanvasGroup>() : null, screen.GetComponent<CanvasGroup>());
        MenuStage.instance.ShowMenu();
    }

    public void ShowCustomizeMenu()
    {
        CustomizeMenu.instance.ShowCustomizeMenu();
    }

    public void ShowConsumablesMenu()
    {
        FadeManager.instance.DoFade(null, ConsumablesMenu.GetComponent<CanvasGroup>());
    }

    public void CloseConsumablesMenu()
    {
        FadeManager.instance.DoFade(ConsumablesMenu.GetComponent<CanvasGroup>(), null);
    }

    public void ShowSettingsMenu()
    {
        SettingsMenu.SetActive(true);
    }

    /// <summary>
    /// Before a run: the menu screens, menu bar and stage go.
    /// </summary>
    public void HideMenu()
    {
        MainMenu.SetActive(false);
        LevelSelectionMenu.SetActive(false);
        ConsumablesMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        menuBar.thisObject.SetActive(false);
        MenuStage.instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Back from a run: main menu, top bar, menu bar and stage.
    /// </summary>
    public void ShowMenu()
    {
        MainMenu.SetActive(true);
        TopBar.SetActive(true);
        menuBar.SetMenu();
        menuBar.ShowMenuBar();
        MenuStage.instance.ShowMenu();
    }
    #endregion

    /// <summary>
    /// Dresses the player's character in the equipped clothing.
    /// </summary>
    public void CustomizeCharacter()
    {
        for (int i = 0; i < PlayerCustomization.Clothing.Count; i++)
        {
            PlayerCustomization.Clothing[i].SetActive(i == PlayerCustomization.EquippedClothing);
        }
    }
}
