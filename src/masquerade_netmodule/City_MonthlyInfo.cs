/*
 * Pairs a shop id with its remaining time, as in GetCityInfo's monthly list.
 */
namespace masquerade_netmodule
{
    public class City_MonthlyInfo
    {
        public int mShopID;
        public int mRemainTime;
    }
}
