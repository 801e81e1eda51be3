/*
 * Drives the clothing customization screen. ShowCustomizeMenu fades in from whichever menu is open
 * and lists category 0. ShowCustomizeItemCategory fills the item slots, and SelectWeapon previews
 * an item on the menu character and shows its equip or buy buttons. Buying goes through
 * ConfirmPurchase with UnlockItem as the callback, which unlocks and equips the item. curCategory
 * and curItem hold the selection these methods share, and closing puts the equipped outfit back on
 * the character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeMenu : MonoBehaviour {
    public static CustomizeMenu instance;

    [Serializable]
    public enum CustomizeType { Clothing, Hats };

    [Serializable]
    public class ItemCategory {
        public string Name;
        public CustomizeType customizeType;
        public List<CustomizeItem> CustomizablesInCategory;
    }
    private ItemCategory curCategory;
    private CustomizeItem curItem;

    public GameObject CustomizeItemScreen;

    public GameObject MainSelectionCamera;

    public List<ItemCategory> itemCategories = new List<ItemCategory>();
    public List<WeaponSlot> ItemSlots = new List<WeaponSlot>();

    public RectTransform ScrollBar;
    public RectTransform Slot;

    public Text WeaponName;
    public Text SoftPrice;
    public Text HardPrice;
    public GameObject SoftButton;
    public GameObject HardButton;
    public GameObject EquipButton;

    /// <summary>
    /// Remembered by BuyItem so UnlockItem can report which currency paid.
    /// </summary>
    bool buyingItemWithSoft = true;

    public void Init()
    {
        instance = this;
    }

    void Start()
    {
        MenuStage.instance.UpdateCharacter(MenuManager.instance.PlayerCustomization.EquippedClothing);
    }

    public void ShowCustomizeMenu()
    {
        // Only the first active screen among main, level selection and weapon dealer is faded out;
        // if none is active, the customize screen just fades in.
        if (MenuManager.instance.MainMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(),
                CustomizeItemScreen.GetComponent<CanvasGroup>());
        }
        else if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(),
                CustomizeItemScreen.GetComponent<CanvasGroup>());
        }
        else if (MenuManager.instance.WeaponDealerMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.WeaponDealerMenu.GetComponent<CanvasGroup>(),
                   CustomizeItemScreen.GetComponent<CanvasGroup>());
        }
        else
        FadeManager.instance.DoFade(null, CustomizeItemScreen.GetComponent<CanvasGroup>());

        Analytics.gua.sendAppScreenHit("CustomizeMenu");

        MenuStage.instance.SwitchState(MenuStage.MenuState.Customize);

        ShowCustomizeItemCategory(0);
    }

    public void CloseCustomizeMenu()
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

        // Resets the preview so an item that was viewed but not equipped is no longer shown.
        MenuStage.instance.UpdateCharacter(MenuManager.instance.PlayerCustomization.EquippedClothing);
    }

    public void GoBack()
    {
        CloseCustomizeMenu();
    }

    public void ShowCustomizeItemCategory(int index)
    {
        curCategory = itemCategories[index];
        // With 6 slots and 4 items in the category, slots 0–3 show items and slots 4–5 are hidden.
        for (int i = 0; i < ItemSlots.Count; i++)
        {
            if (i < curCategory.CustomizablesInCategory.Count)
            {
                CustomizeItem item = curCategory.CustomizablesInCategory[i];

                ItemSlots[i].gameObject.SetActive(true);
                ItemSlots[i].SetSlot(item);
            }
            else
            {
                ItemSlots[i].gameObject.SetActive(false);
            }
        }

        // The equipped clothing value is used as a position in this category's list, so it must be
        // lower than the category's item count.
        SelectWeapon(MenuManager.instance.PlayerCustomization.EquippedClothing);

        // Content width grows with the item count: a 200-wide slot and 4 items give 800.
        ScrollBar.sizeDelta = new Vector2(Slot.sizeDelta.x * curCategory.CustomizablesInCategory.Count,
            ScrollBar.sizeDelta.y);


    }

    public void SelectWeapon(int index)
    {
        curItem = curCategory.CustomizablesInCategory[index];

        WeaponName.text = curItem.Name;

        int currClothing = MenuManager.instance.PlayerCustomization.EquippedClothing;

        // Three states: the equipped item shows no buttons, an unlocked one shows only Equip, and
        // a locked one always shows the hard price and adds the soft price only when it is above
        // zero.
        if (currClothing == curItem.Index)
        {
            EquipButton.gameObject.SetActive(false);
            SoftButton.gameObject.SetActive(false);
            HardButton.gameObject.SetActive(false);
        }
        else
        {
            if (curItem.Unlocked)
            {
                EquipButton.gameObject.SetActive(true);
                SoftButton.gameObject.SetActive(false);
                HardButton.gameObject.SetActive(false);
            }
            else
            {
                EquipButton.gameObject.SetActive(false);                
                HardButton.gameObject.SetActive(true);
                HardPrice.text = MenuManager.instance.ConvertToSortedString(curItem.HardPrice);
                if (curItem.SoftPrice > 0)
                {
                    SoftButton.gameObject.SetActive(true);
                    SoftPrice.text = MenuManager.instance.ConvertToSortedString(curItem.SoftPrice);
                }
                else
                {
                    SoftButton.gameObject.SetActive(false);
                }
            }
        }

        // Previews the item on the character whether or not it is owned.
        MenuStage.instance.UpdateCharacter(curItem.Index);
    }

    public void EquipItem()
    {
        MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;

        MenuManager.instance.CustomizeCharacter();

        MenuStage.instance.UpdateCharacter(curItem.Index);
        

        Account.instance.Save();

        // Refreshes the buttons by passing the item's Index as a list position, so this relies on
        // Index matching the item's place in the category.
        SelectWeapon(curItem.Index);

    }

    public void BuyItem(bool withSoft)
    {
        int amount = withSoft ? curItem.SoftPrice : curItem.HardPrice;
        buyingItemWithSoft = withSoft;
        ConfirmPurchase.instance.HandlePayment(amount, withSoft, UnlockItem);
    }

    /// <summary>
    /// Called by ConfirmPurchase after payment; the bought item is equipped right away and the
    /// account saved.
    /// </summary>
    public void UnlockItem()
    {
        curItem.Unlocked = true;

        MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;

        MenuManager.instance.CustomizeCharacter();

        SelectWeapon(curItem.Index);

        Account.instance.Save();

        MenuManager.instance.AskToRate = true;

        if (buyingItemWithSoft)
        {
            Analytics.gua.sendEventHit("Bought Weapon with Soft Currency", curItem.Name, null, -1);
        }
        else
        {
            Analytics.gua.sendEventHit("Bought Weapon with Hard Currency", curItem.Name, null, -1);
        }
    }


}
