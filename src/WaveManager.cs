using UnityEngine;

public class WaveManager : MonoBehaviour
{
    public static WaveManager instance;
    /// <summary>
    /// The running daily's settings; null in a campaign.
    /// </summary>
    public WaveSettings currSettings;

    public void Init()
    {
        instance = this;
    }
}
