using System;
using UnityEngine;

/// <summary>
/// Sends cash shop purchases to the store and reports the product key only when the store answers
/// paid.
/// </summary>
public class InAppsManagerK : MonoBehaviour
{
    public static event Action<string> OnPurchaseProcessDone;

    //Called from Unity's UI (cash shop purchase button)
    public void BuyProduct(string productKey)
    {
        if (!Billing.Store.Purchase(productKey))
            return;

        if (OnPurchaseProcessDone != null)
            OnPurchaseProcessDone(productKey);
    }
}
