/*
 * Writes the account's soft and hard currency into two labels, formatted by MenuManager, whenever
 * the bar is enabled or UpdateTopBar is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the account's currencies.
/// </summary>
public class TopBar : MonoBehaviour
{
    public Text SoftCurrency;
    public Text HardCurrency;

    void OnEnable()
    {
        UpdateTopBar();
    }

    public void UpdateTopBar()
    {
        SoftCurrency.text = MenuManager.instance.ConvertToSortedString(Account.instance.SoftCurrency);
        HardCurrency.text = MenuManager.instance.ConvertToSortedString(Account.instance.HardCurrency);
    }
}
