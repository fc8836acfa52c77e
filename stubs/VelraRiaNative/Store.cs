// Stand-in for the platform SDK's native store (not rebuilt): a purchase always answers unpaid.
// Only a test's own call may set PaidForTests; no start, setting or host command sets it.
namespace VelraRiaNative
{
    public static class Store
    {
        public static bool PaidForTests;

        // True when the purchase was paid; receipt and signature describe it (a receipt of its own
        // per purchase, as a store's order).
        public static bool Purchase(string productID, int quantity, out string receipt, out string signature)
        {
            receipt = "";
            signature = "";
            if (!PaidForTests) return false;
            receipt = "test-receipt:" + productID + ":" + quantity + ":" + System.Guid.NewGuid().ToString("N");
            signature = "test-signature";
            return true;
        }
    }
}
