/*
 * Holds the Inspector references for one shop entry's buy button: cost labels and buttons for
 * soft, hard and token currency, token icons, lock and owned states, and a level requirement
 * label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour
{
    public Text SoftCost;
    public Text HardCost;
    public Text tokenCost;

    public GameObject SoftButton;
    public GameObject HardButton;
    public GameObject tokenButton;

    public List<GameObject> TokenIcons = new List<GameObject>();

    public GameObject Locked;
    public GameObject NotLocked;
    public GameObject Bought;

    public Button SoftButtonComponent;
    public Text LevelRequirementText;
}
