using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene behind the menus: the menu's character, seen from the menu's view or the customize
/// view.
/// </summary>
public class MenuStage : MonoBehaviour
{
    public static MenuStage instance;

    public enum MenuState { Menu, Customize };
    public MenuState State;

    public GameObject MenuView;
    public GameObject CustomizeView;
    public List<GameObject> Outfits = new List<GameObject>();

    public void Init()
    {
        instance = this;
    }

    public void SwitchState(MenuState state)
    {
        State = state;
        MenuView.SetActive(state == MenuState.Menu);
        CustomizeView.SetActive(state == MenuState.Customize);
    }

    public void ShowMenu()
    {
        gameObject.SetActive(true);
        SwitchState(MenuState.Menu);
    }

    /// <summary>
    /// Shows the outfit at index on the menu's character and hides the others.
    /// </summary>
    public void UpdateCharacter(int index)
    {
        for (int i = 0; i < Outfits.Count; i++)
        {
            Outfits[i].SetActive(i == index);
        }
    }
}
