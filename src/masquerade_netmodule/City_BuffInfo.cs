/*
 * Holds one remaining-time value, an entry of GetCityInfo's buff list.
 */
namespace masquerade_netmodule
{
    public class City_BuffInfo
    {
        public int mRemainTime;
    }
}
