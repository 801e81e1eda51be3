/*
 * Shows a once-a-day free-gold popup and pays out after a rewarded video ad. Start skips the popup
 * on the first launch and on later launches shows it once per calendar day, keyed on the stored
 * day of year. ShowVideo plays the ad, and OnComplete grants currency, saves and closes.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class FreeGoldPopup : MonoBehaviour {

    public GameObject Canvas;
    // Use this for initialization
    void Start()
    {
        Advertisement.Initialize(vg_interstitial.unityAdsid, false);
         
        int counter = PlayerPrefs.GetInt("FreeGoldCounter", 0);
        
        // The counter only marks that a first launch has happened, so a fresh install never sees
        // the popup on its first start.
        if (counter == 1)
        {
            int dayOfYear = DateTime.Now.DayOfYear;
            if (dayOfYear != PlayerPrefs.GetInt("FreeGoldDay",-1))
            {
                Show();
            }
        }
        else
        {
            PlayerPrefs.SetInt("FreeGoldCounter",1);
        }

    }

    void Show()
    {
        // Storing today's day of year before showing means the popup appears at most once per day
        // of year.
        PlayerPrefs.SetInt("FreeGoldDay", DateTime.Now.DayOfYear);
        Canvas.SetActive(true);
    }

    public void ShowVideo() 
    {
        UnityAdsHelper.ShowAd("rewardedVideoZone", OnComplete); 
        (FindObjectOfType(typeof(ShowAdOnLoad))as ShowAdOnLoad).zoneID = "defaultZone";
    }

    public void OnComplete()
    {
        //GIVE REWARD
        Account.instance.HardCurrency += 5;
        // Saved right away so the 5 hard currency survives a restart.
        Account.instance.Save();
        MenuManager.instance.topBar.UpdateTopBar();
        //AND CLOSE
        Close();
    }

    public void Close()
    {
        Canvas.SetActive(false);
    }
}
