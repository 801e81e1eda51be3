/*
 * Handles the main menu bar buttons that move between screens. Each handler returns early while
 * FadeManager reports a fade in progress, so two fades never overlap. Screen changes go through
 * FadeManager.DoFade or the target screen's own show and back methods. The play button's label and
 * action depend on whether level selection is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBar : MonoBehaviour
{
    public Text PlayButtonText;
    public GameObject thisObject;
    public GameObject NewWeaponDealerContent;

    public void ShowMenuBar()
    {
        // A null from fades this bar in without fading anything out.
        FadeManager.instance.DoFade(null, thisObject.GetComponent<CanvasGroup>());
        CheckNewContent();
    }

    public void SetLevelSelect()
    {
        PlayButtonText.text = "Play";
    }

    public void SetMenu()
    {
        PlayButtonText.text = "Campaign";
        MenuManager.instance.lastScreenIsLevelSelect = false;
    }

    public void Home()
    {
        if (FadeManager.instance.inTransition == true) return;
        // Home checks the open screen in a fixed order: level selection, then weapon dealer, then
        // customize. Only the first match goes back.
        if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), MenuManager.instance.MainMenu.GetComponent<CanvasGroup>());                       
            MenuManager.instance.menuBar.SetMenu();
            MenuStage.instance.ShowMenu();
        }
        else if (WeaponDealer.instance.WeaponDealerScreen.activeSelf)
        {
            WeaponDealer.instance.GoBack();
        }
        else if (CustomizeMenu.instance.CustomizeItemScreen.activeSelf)
        {
            CustomizeMenu.instance.GoBack();
        }
    }

    public void CheckNewContent()
    {
    }

    public void Weapons()
    {
        if (FadeManager.instance.inTransition == true) return;
        //go to weaponsmenu
        WeaponDealer.instance.ShowWeaponDealer();
        // The target screen is opened first, then the bar fades out with nothing fading in.
        FadeManager.instance.DoFade(thisObject.GetComponent<CanvasGroup>(), null);
    }

    public void Customize()
    {
        if (FadeManager.instance.inTransition == true) return;
        MenuManager.instance.ShowCustomizeMenu();
        FadeManager.instance.DoFade(thisObject.GetComponent<CanvasGroup>(), null);
    }

    public void Play()
    {
        if (FadeManager.instance.inTransition == true) return;
        // With level selection open, the same button starts the selected level instead of opening
        // the screen.
        if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            LevelSelectionMenu.instance.PlayGame();
        }
        else
        {
            //go to missionselect
            MenuManager.instance.ShowLevelSelectionMenu();
            SetLevelSelect();
        }
    }

    public void Consumables()
    {
        if (FadeManager.instance.inTransition == true) return;
        // Toggles the consumables menu on each press.
        if (MenuManager.instance.ConsumablesMenu.activeSelf)
        {
            MenuManager.instance.CloseConsumablesMenu();
        }
        else
        {
            MenuManager.instance.ShowConsumablesMenu();
        }
    }

    public void MoreGames()
    {
        if (FadeManager.instance.inTransition == true) return;

        string url = "https://play.google.com/store/apps/developer?id=WelbeVel";

        // If opening the web store page throws, the catch switches to the store app scheme and
        // opens that instead.
        try
        {
            Application.OpenURL(url);
            return;
        }
        catch
        {
            url = "market://search?q=pub:WelbeVel";
        }

        Application.OpenURL(url);
    }

    public void Settings()
    {
        if (FadeManager.instance.inTransition == true) return;
        MenuManager.instance.ShowSettingsMenu();
    }
}
