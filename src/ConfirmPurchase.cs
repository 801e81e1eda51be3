/*
 * Runs the purchase confirmation dialog shared by the shop screens. HandlePayment or HandleTokens
 * records the amount, the currency and a completion callback, compares the price with the matching
 * Account balance, picks the enough or not-enough panel, and fades the dialog in. ProcessPayment
 * then deducts the stored amount, invokes the callback, refreshes the top bar, saves the account
 * and fades out. The close methods fade out without charging. Init must run before instance is
 * used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPurchase : MonoBehaviour
{
    public static ConfirmPurchase instance;
    public GameObject ConfirmPurchaseScreen;
    public GameObject EnoughCurrencyScreen;
    public Text AmountLabel;
    public GameObject SoftIcon;
    public GameObject HardIcon;
    public List<GameObject> Tokens = new List<GameObject>();
    public GameObject NotEnoughSoft;
    public GameObject NotEnoughHard;
    public GameObject NotEnoughCurrencyScreen;
    /// <summary>
    /// Chooses soft or hard currency in ProcessPayment whenever withTokens is false.
    /// </summary>
    private bool withSoft = true;

    System.Action onPurchaseComplete;

    bool withTokens = false;
    int Amount;
    int TokenID;

    public void Init()
    {
        instance = this;
        ConfirmPurchaseScreen.SetActive(false);
    }

    public void HandlePayment(int amount, bool soft, System.Action onComplete)
    {
        withTokens = false;
        Amount = amount;
        withSoft = soft;
        onPurchaseComplete = onComplete;
        if (soft)
        {


            // Affordability test: with 80 soft and a price of 100, 80 - 100 is negative, so the
            // not-enough panel is shown and nothing is charged.
            if (Account.instance.SoftCurrency - amount < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughCurrency();
            }
        }
        else
        {
            if (Account.instance.HardCurrency - amount < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughCurrency();
            }
        }
        // The fade-in happens after the panel is chosen, for both outcomes.
        FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
    }

    /// <summary>
    /// 0: Yakuza
    /// 1: Compton
    /// 2: Redneck
    /// 3: Cartel
    /// </summary>

    public void HandleTokens(int token, int amount, System.Action onComplete)
    {
        // The token index selects which Account balance is checked here and, through TokenID,
        // which balance ProcessPayment later charges.
        withTokens = true;
        Amount = amount;
        onPurchaseComplete = onComplete;
        if (token == 0)
        {
            if (Account.instance.YakuzaTokens - amount < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughTokens(token);
            }
        }
        else if (token == 1)
        {


            if (Account.instance.ComptonTokens - amount < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughTokens(token);
            }
        }
        else if (token == 2)
        {
            if (Account.instance.RedneckTokens - amount < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughTokens(token);
            }
        }
        else if (token == 3)
        {
            if (Account.instance.CartelTokens - amount < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughTokens(token);
            }
        }
        TokenID = token;
        FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
    }

    void EnoughTokens(int token)
    {
        AmountLabel.text = MenuManager.instance.ConvertToSortedString(Amount);
        SoftIcon.SetActive(false);
        HardIcon.SetActive(false);
        foreach (GameObject icon in Tokens)
        {
            icon.SetActive(false);
        }
        // All token icons are hidden first so that only the one at this index stays visible; the
        // index must fall within Tokens.
        Tokens[token].SetActive(true);

        NotEnoughCurrencyScreen.SetActive(false);
        EnoughCurrencyScreen.SetActive(true);
    }

    void EnoughCurrency()
    {
        AmountLabel.text = MenuManager.instance.ConvertToSortedString(Amount);
        SoftIcon.SetActive(withSoft);
        HardIcon.SetActive(!withSoft);
        foreach (GameObject icon in Tokens)
        {
            icon.SetActive(false);
        }
        NotEnoughCurrencyScreen.SetActive(false);
        EnoughCurrencyScreen.SetActive(true);
    }

    public void CloseEnoughCurrency()
    {
        // Fades the dialog out without any charge.
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
        withTokens = false;
    }

    void NotEnoughCurrency()
    {

        NotEnoughCurrencyScreen.SetActive(true);
        EnoughCurrencyScreen.SetActive(false);
        // Clears the token mode so the dialog's next use starts on the soft/hard path.
        withTokens = false;
    }

    public void CloseNotEnoughCurrency()
    {
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
        withTokens = false;
    }

    /// <summary>
    /// Charges the amount stored by the last HandlePayment or HandleTokens call; the balance is not
    /// checked again here.
    /// </summary>
    public void ProcessPayment()
    {
        if (withTokens)
        {
            if (TokenID == 0)
                Account.instance.YakuzaTokens -= Amount;
            if (TokenID == 1)
                Account.instance.ComptonTokens -= Amount;
            if (TokenID == 2)
                Account.instance.RedneckTokens -= Amount;
            if (TokenID == 3)
                Account.instance.CartelTokens -= Amount;
            withTokens = false;
        }
        else
        {

            if (withSoft)
            {
                Account.instance.SoftCurrency -= Amount;
            }
            else
            {
                Account.instance.HardCurrency -= Amount;
            }
        }

        // The callback runs after the deduction and before the top bar refresh and Account.Save,
        // so the shown and saved balance includes this charge.
        onPurchaseComplete.Invoke();
        MenuManager.instance.UpdateTopbar();
        Account.instance.Save();
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
        withTokens = false;
    }


}
