using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's hints on the HUD. The tutorial is not part of these scripts: no scene here holds
/// one, so instance stays null.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public List<GameObject> Hints = new List<GameObject>();

    public void ResetUI()
    {
        foreach (GameObject hint in Hints)
        {
            hint.SetActive(false);
        }
    }
}
