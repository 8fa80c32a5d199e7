// Stand-in for the in-app store (no store can be reached here): it has no prices and answers every purchase
// unpaid, unless a test sets answerPaid on the instance.
using System;
using UnityEngine;

public class InAppManager : MonoBehaviour
{
    public bool answerPaid;

    public string GetPrice(string sku)
    {
        return null;
    }

    public void PurchaseProduct(string sku, int value, IapStatus status, Action<PurchaseResult> callback)
    {
        Debug.Log("store: purchase " + sku + (answerPaid ? " paid" : " unpaid, no store reachable"));
        callback(new PurchaseResult { success = answerPaid });
    }
}
