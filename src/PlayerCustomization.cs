using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's character: the equipped clothing is an index into Clothing.
/// </summary>
public class PlayerCustomization : MonoBehaviour
{
    public int EquippedClothing;
    public List<GameObject> Clothing = new List<GameObject>();
}
