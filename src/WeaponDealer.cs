using UnityEngine;

public class WeaponDealer : MonoBehaviour
{
    public static WeaponDealer instance;
    public GameObject WeaponDealerScreen;

    public void Init()
    {
        instance = this;
    }

    public void ShowWeaponDealer()
    {
        MenuManager.instance.ShowScreen(WeaponDealerScreen);
    }

    /// <summary>
    /// Back to level select when the player came from it, else to the main menu.
    /// </summary>
    public void GoBack()
    {
        if (MenuManager.instance.lastScreenIsLevelSelect)
        {
            MenuManager.instance.ShowLevelSelectionMenu();
        }
        else
        {
            MenuManager.instance.ShowMainMenu();
        }
        MenuManager.instance.menuBar.ShowMenuBar();
    }
}
