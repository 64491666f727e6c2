// Stand-in for the app store's billing (billing service; not rebuilt): answers that nothing is paid.
using System.Collections.Generic;

namespace Store
{
    public static class Billing
    {
        private static readonly List<Purchase> purchases_ = new List<Purchase>();

        /// <summary>
        /// The player's purchases; none is paid unless a test marked it.
        /// </summary>
        public static List<Purchase> GetPurchases()
        {
            return purchases_;
        }

        /// <summary>
        /// Confirms a purchase as given to the player.
        /// </summary>
        public static void Consume(Purchase purchase)
        {
            purchase.isDelivered = true;
        }

        /// <summary>
        /// For tests only: a paid purchase of quantity of productId.
        /// </summary>
        public static Purchase MarkPaid(string productId, int quantity)
        {
            var purchase = new Purchase { productId = productId, quantity = quantity, isPaid = true };
            purchases_.Add(purchase);
            return purchase;
        }
    }
}
