// Stand-in for the billing service, which is not rebuilt: it always answers unpaid and grants
// nothing.
using UnityEngine;

public class PurchaseManager
{
    private static PurchaseManager instance;

    public static PurchaseManager GetInstance()
    {
        return instance ?? (instance = new PurchaseManager());
    }

    public void OnBuyCoins(int pack)
    {
        Debug.Log("[billing] coin pack " + pack + ": unpaid, nothing granted");
    }
}
