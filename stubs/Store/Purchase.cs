// Stand-in for the app store's billing (billing service; not rebuilt): one purchase and its state.
namespace Store
{
    public class Purchase
    {
        public string productId;
        public int quantity;
        public bool isPaid;
        public bool isDelivered;
    }
}
