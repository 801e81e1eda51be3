using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the customize screen's list.
/// </summary>
public class WeaponSlot : MonoBehaviour
{
    public Text ItemName;
    public GameObject Locked;

    public void SetSlot(CustomizeItem item)
    {
        ItemName.text = item.Name;
        Locked.SetActive(!item.Unlocked);
    }
}
