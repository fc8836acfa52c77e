// Stand-in for the app's Java activity: the deep link the app was opened with and the coupon
// service it asks. Off a device the app is never opened by a link and no coupon service answers
// (0, "no coupon code"); only a test's own call sets DeepLinkCoupon or CouponResult.
namespace AndroidPlugins
{
    public sealed class Activity
    {
        public static bool DeepLinkCoupon;
        public static int CouponResult;

        // The last coupon request: language, account, device and server.
        public static string LastCouponRequest;

        public bool GetDeepLinkCoupon()
        {
            return DeepLinkCoupon;
        }

        public int TryRequestCoupon(string lang, string vid, string did, string serverInfo)
        {
            LastCouponRequest = lang + " " + vid + " " + did + " " + serverInfo;
            return CouponResult;
        }
    }
}
