using Store;
using UnityEngine;

/// <summary>
/// Gives the player what was paid for in the store and not yet given: candy or cookies.
/// </summary>
public class PurchaseItem : MonoBehaviour
{
    public void Check()
    {
        GameData gameData = Singleton<UserDataManager>.instance.gameData;
        bool isDelivered = false;

        foreach (var purchase in Billing.GetPurchases())
        {
            if (!purchase.isPaid || purchase.isDelivered)
            {
                continue;
            }

            switch (purchase.productId)
            {
                case "CANDY":
                    gameData.candy += purchase.quantity;
                    break;
                case "COOKIE":
                    gameData.cookie += purchase.quantity;
                    break;
            }

            Billing.Consume(purchase);
            isDelivered = true;
        }

        if (isDelivered)
        {
            Singleton<UserDataManager>.instance.SaveGameData();
        }
    }
}
