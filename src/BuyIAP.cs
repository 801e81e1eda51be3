/*
 * Shows one purchasable consumable and buys it through ConfirmPurchase. setData fills the panel
 * from an IAPData and keeps its index and pack size. buyButtonIAP passes the price and IncreaseIAP
 * to ConfirmPurchase as the completion callback, so the owned count in iapFunctions.IAPuses rises
 * only after payment is confirmed. That count is then saved and reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyIAP : MonoBehaviour
{
    public IAPFunctions iapFunctions;
    public Text Description;
    public Text IAPName;
    public GameObject SoftButton;
    public Text softText;
    public Text hardText;
    public Text inPossession;
    public Text buyQuantity;
    public int currIndex;
    public int currQuantity;

    private IAPData myData;

    private bool buyWithSoft;

    public void MakeChildrenInteractable()
    {
        // Each direct child is expected to carry a Button; for a child without one, GetComponent
        // returns null here.
        foreach (Transform child in this.gameObject.transform)
        {
            child.GetComponent<Button>().interactable = true;
        }
    }

    public void setData(IAPData _myData = null)
    {
        // Called with null, only this ownership line is refreshed, using the index kept from the
        // last full call.
        inPossession.text = "You already own " + iapFunctions.IAPuses[_myData == null ? currIndex : _myData.IAPIndex].ToString() + " of these.";

        if (_myData == null)
            return;

        myData = _myData;
        currIndex = myData.IAPIndex;
        currQuantity = myData.buyQuantity;
        IAPName.text = iapFunctions.IAPTitle[myData.IAPIndex];
        Description.text = myData.Description;
        buyQuantity.text = "BUY x" + myData.buyQuantity.ToString();
        if (myData.softPrice < 0)
        {
            SoftButton.gameObject.SetActive(false);
        }
        else
        {
            SoftButton.gameObject.SetActive(true);
        }
        softText.text = MenuManager.instance.ConvertToSortedString(myData.softPrice);
        hardText.text = MenuManager.instance.ConvertToSortedString(myData.hardPrice);
    }

    public void buyButtonIAP(bool withSoft)
    {
        int amount = withSoft ? myData.softPrice : myData.hardPrice;
        buyWithSoft = withSoft;
        ConfirmPurchase.instance.HandlePayment(amount, withSoft, IncreaseIAP);
    }

    public void IncreaseIAP()
    {
        // Adds the pack size to the stored count, so owning 2 and buying a pack of 5 gives 7.
        // setData(null) then refreshes the ownership label.
        iapFunctions.IAPuses[currIndex] += currQuantity;
        setData(null);
        Database.instance.Save();

        if (buyWithSoft)
        {
            Analytics.gua.sendEventHit("Bought IAP with Soft Currency", myData.Name, null, -1);
        }
        else
        {
            Analytics.gua.sendEventHit("Bought IAP with Hard Currency", myData.Name, null, -1);
        }
    }
}
