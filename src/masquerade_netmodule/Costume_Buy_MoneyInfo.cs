/*
 * Pairs a money type code with the amount of it used.
 */
namespace masquerade_netmodule
{
    public class Costume_Buy_MoneyInfo
    {
        public int mMoneyType;
        public int mUseMoney;
    }
}
