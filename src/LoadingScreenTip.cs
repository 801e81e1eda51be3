/*
 * Shows a random tip each time the loading screen is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenTip : MonoBehaviour
{
    public Text textContainer;
    public List<string> LoadingTips = new List<string>();

    private void OnEnable()
    {
        // The int overload of Random.Range excludes its maximum, so every index is valid; the list
        // needs at least one tip.
        textContainer.text = LoadingTips[Random.Range(0,LoadingTips.Count)];
    }
}
