/*
 * Shows and hides a shop popup by toggling its Canvas, and chooses which purchase button is
 * visible depending on whether the NoPopup key exists in PlayerPrefs.
 */
using UnityEngine;

public class CashShopPopup : MonoBehaviour
{
    Canvas canvas;

    public GameObject popupPurchaseBtn;
    public GameObject popupPurchaseDoneBtn;

    void Awake()
    {
        canvas = GetComponent<Canvas>();

        // Refreshing after a purchase lets an already open popup switch to the done button without
        // being reopened.
        APICaller.OnCashShopPurchase += UpdateShop;
    }

    void OnDestroy()
    {
        APICaller.OnCashShopPurchase -= UpdateShop;
    }

    public void Open()
    {
        UpdateShop();

        canvas.enabled = true;
    }

    void UpdateShop()
    {
        if (PlayerPrefs.HasKey("NoPopup"))
        {
            popupPurchaseBtn.SetActive(false);
            popupPurchaseDoneBtn.SetActive(true);
        }
        else
        {
            popupPurchaseDoneBtn.SetActive(false);
            popupPurchaseBtn.SetActive(true);
        }
    }

    public void Close()
    {
        canvas.enabled = false;
    }
}
