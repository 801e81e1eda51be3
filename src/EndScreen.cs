/*
 * Fills and shows the level result panel from LevelManager.CampaignStats. A daily win shows tokens
 * and hard currency, and a campaign win shows soft currency and XP plus any par bonus. A loss
 * shows zero rewards and a reason header. Token rewards from daily wins are added to Account here,
 * while the other amounts are only displayed. The rewarded video path credits curStats.VideoReward
 * as soft currency once the ad callback runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScreen : MonoBehaviour
{

    public GameObject EndScreenHolder;
    public GameObject Victory;
    public GameObject Defeat;
    public Text SoftReward;
    public Text HardReward;
    public Text XPReward;
    public Text tokenReward;
    public Image[] tokenImages;
    public Text ShotsFiredText;
    public Text ParRewardText;
    public Text Header;
    public Text LoseHeader;
    public GameObject LoseRetry;

    public Text SoftBonus;
    public Text XPBonus;

    public GameObject VideoReward;
    public Text VideoAmount;

    public GameObject ParReward;
    public Text ParRewardAmount;

    public Text FailReason;

    public GameObject HardCurrency;
    public GameObject SoftCurrency;
    public GameObject XP;

    /// <summary>
    /// Kept so the par label and the video callback can read the stats after ShowEndScreen returns.
    /// </summary>
    LevelManager.CampaignStats curStats;

    public void ShowEndScreen(LevelManager.CampaignStats stats, bool won)
    {
        curStats = stats;
        Victory.SetActive(won);
        Defeat.SetActive(!won);

        // Token icons and the count start hidden; setTokenReward enables only those with a
        // positive reward.
        for (int i = 0; i < tokenImages.Length; i++ )
        {
            tokenImages[i].enabled = false;
        }

        tokenReward.enabled = false;

        ParReward.SetActive(false);
        if (won)
        {
            if (stats.isDaily)
            {
                // In this method, image slot 0 is Yakuza, 1 Compton, 2 Cartel and 3 Redneck.
                if (stats.YakuzaToken > 0)
                {
                    // setTokenReward writes to one shared label, so when several token types are
                    // won, the label shows the last positive amount handled.
                    setTokenReward(0, stats.YakuzaToken);
                    Account.instance.YakuzaTokens += stats.YakuzaToken;
                }
                if (stats.ComptonToken > 0)
                {
                    setTokenReward(1, stats.ComptonToken);
                    Account.instance.ComptonTokens += stats.ComptonToken;
                }
                if (stats.CartelToken > 0)
                {
                    setTokenReward(2, stats.CartelToken);
                    Account.instance.CartelTokens += stats.CartelToken;
                }
                if (stats.RedneckToken > 0)
                {
                    setTokenReward(3, stats.RedneckToken);
                    Account.instance.RedneckTokens += stats.RedneckToken;
                }
                
                HardReward.text = MenuManager.instance.ConvertToSortedString(stats.HardReward);
                Header.text = "The breakout has been stopped!";
                ShotsFiredText.gameObject.SetActive(false);
                ParRewardText.gameObject.SetActive(false);
                // Superseded by the VideoReward call after the infinite-wave check, which sets the
                // final visibility.
                VideoReward.SetActive(false);
            }
            else
            {
                int reward = stats.Reward;
                int xp = stats.XP;
                SoftReward.text = MenuManager.instance.ConvertToSortedString(reward);
                XPReward.text = MenuManager.instance.ConvertToSortedString(xp);
                ParReward.SetActive(false);
                // The par bonus applies at or below the target: 12 shots against a par of 15
                // qualifies, and with Reward 100 and ParReward 50 the soft label reads 150.
                if (stats.ShotsFired <= stats.Par)
                {
                    ParRewardAmount.text = "+" + MenuManager.instance.ConvertToSortedString(curStats.ParReward);
                    ParReward.gameObject.SetActive(true);
                    SoftReward.text = MenuManager.instance.ConvertToSortedString(stats.ParReward + reward);
                }

                Header.text = "All Crimes have been prevented!";
                ShotsFiredText.text = "Shots Fired: " + stats.ShotsFired;
                ParRewardText.text = "Target Shots: " + stats.Par;
                ShotsFiredText.gameObject.SetActive(true);
                ParRewardText.gameObject.SetActive(true);
                VideoReward.SetActive(true);
            }
            // Campaign wins show soft currency and XP; daily wins show only hard currency.
            SoftCurrency.SetActive(!stats.isDaily);
            HardCurrency.SetActive(stats.isDaily);
            XP.SetActive(!stats.isDaily);

        }
        else
        {
            SoftReward.text = "0";
            XPReward.text = "0";
            SoftCurrency.SetActive(false);
            HardCurrency.SetActive(false);
            XP.SetActive(false);
            if (stats.isDaily)
            {
                ShotsFiredText.gameObject.SetActive(false);
                // Daily losses hide the shot counts and the retry button; campaign losses show
                // them.
                ParRewardText.gameObject.SetActive(false);
                LoseRetry.SetActive(false);
                LoseHeader.text = "Too many prisoners escaped!";
            }
            else
            {
                ShotsFiredText.gameObject.SetActive(true);
                ParRewardText.gameObject.SetActive(true);
                LoseRetry.SetActive(true);
                LoseHeader.text = "A crime was committed!";
            }
        }

        // After a win in infinite waves the base wave values replace the labels, plus any par bonus.
        if (won && WaveManager.instance.currSettings != null)
        {
            if (WaveManager.instance.currSettings.spawnStyle == WaveSettings.WavesStyle.Infinit)
            {
                OneWave oneWave = WaveManager.instance.currSettings.currOneWave;
                // The ParReward panel is active only when the par bonus was earned above, so the
                // bonus is added only then.
                SoftReward.text = (oneWave.BaseReward + (ParReward.activeSelf ? stats.ParReward : 0)).ToString();
                XPReward.text = oneWave.BaseXP.ToString();
            }
        }

        // The video bonus is offered only after a campaign win.
        VideoReward.SetActive(won && !stats.isDaily);
        // The bonus amount label stays hidden until RewardVideoCallback fills it.
        VideoAmount.gameObject.SetActive(false);

        FadeManager.instance.DoFade(null, EndScreenHolder.gameObject.GetComponent<CanvasGroup>());
    }

    void setTokenReward(int image, int amount)
    {
        tokenReward.enabled = true;
        tokenReward.text = amount.ToString();
        tokenImages[image].enabled = true;
    }

    public void ShowRewardVideo()
    {
        Analytics.gua.sendEventHit("Video Ad", "Clicked Double Reward", null, -1);
        VideoAdHandler.instance.ShowAdvertisement(RewardVideoCallback);
    }

    /// <summary>
    /// Runs when the ad handler calls back. It hides the offer button, adds the video reward to
    /// soft currency and saves.
    /// </summary>
    private void RewardVideoCallback()
    {
        VideoReward.SetActive(false);
        VideoAmount.text = "+" + MenuManager.instance.ConvertToSortedString(curStats.VideoReward);
        VideoAmount.gameObject.SetActive(true);
        Account.instance.SoftCurrency += curStats.VideoReward;
        Account.instance.Save();
        Analytics.gua.sendEventHit("Video Ad", "Complete Double Reward", null, -1);
    }

    string getTime(float time)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Formats seconds as mm:ss: 125 gives 2 minutes and 5 seconds, producing "02:05".
        float sec = Mathf.Floor(time % 60f);
        float minutes = Mathf.Floor(time / 60f);
        builder.AppendFormat("{0:00}:{1:00}", minutes, sec);
        return builder.ToString();
    }

    public void CloseEndScreen()
    {
        // Fades out only when the panel is active.
        if(EndScreenHolder.gameObject.activeSelf)
            FadeManager.instance.DoFade(EndScreenHolder.gameObject.GetComponent<CanvasGroup>());
    }
}
