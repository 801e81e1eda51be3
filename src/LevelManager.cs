using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public List<CampaignLevel> Campaign = new List<CampaignLevel>();
    public List<WaveSettings> Daily = new List<WaveSettings>();

    public bool DailyMission;
    public ObjectiveSet currentObjectiveSet;
    public WaveSettings currentWaveSet;

    /// <summary>
    /// The result of one run, as the end screen shows it.
    /// </summary>
    [Serializable]
    public class CampaignStats
    {
        public bool isDaily;
        public int YakuzaToken;
        public int ComptonToken;
        public int RedneckToken;
        public int CartelToken;
        public int HardReward;
        public int Reward;
        public int XP;
        public int ShotsFired;
        public int Par;
        public int ParReward;
        public int VideoReward;
    }

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// The daily cooldowns are kept with the rest of the player's state.
    /// </summary>
    public void SaveDailies()
    {
        Database.instance.Save();
    }
}
