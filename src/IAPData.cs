using UnityEngine;

/// <summary>
/// Holds the price and quantity of one purchasable item for the shop UI.
/// </summary>
public class IAPData : MonoBehaviour {

    public string Name;
    public int IAPIndex;
    public int softPrice;
    public int hardPrice;
    public int buyQuantity;
    public string Description;
    public bool SetOnAwake;
    
    void OnEnable()
    {
        // Passes itself to the first BuyIAP in the scene on every enable, not only on Awake.
        if(SetOnAwake)
        (FindObjectOfType(typeof(BuyIAP))as BuyIAP).setData(this);
    }

}
