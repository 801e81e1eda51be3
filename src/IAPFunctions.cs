using UnityEngine;

/// <summary>
/// The consumables: how many of each the player owns, and their titles, by IAP index.
/// </summary>
public class IAPFunctions : MonoBehaviour
{
    public int[] IAPuses;
    public string[] IAPTitle;
}
