using System;
using System.Collections.Generic;
using UnityEngine;

public class WaveSettings : MonoBehaviour
{
    public enum WavesStyle { Waves, Infinit };

    [Serializable]
    public class DailyReward
    {
        public int gold;
    }

    public WavesStyle spawnStyle;
    public OneWave currOneWave;
    public List<DailyReward> everyDay = new List<DailyReward>();

    #region Cooldown
    public bool cooldownStarted;
    /// <summary>
    /// Day of the year the cooldown started.
    /// </summary>
    public int cooldownStartDay;
    /// <summary>
    /// Seconds since local midnight when the cooldown started.
    /// </summary>
    public int cooldownStartTime;
    #endregion
}
