/*
 * A purchase: product id, receipt data, signature, currency code and float price.
 */
namespace masquerade_netmodule
{
    public class PerchaseInfo
    {
        public string mPID;
        public string mReceiptData;
        public string mSignature;
        public string mCurrencyCode;
        public float mPrice;
    }
}
