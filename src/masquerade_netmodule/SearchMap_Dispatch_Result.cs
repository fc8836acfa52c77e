/*
 * One dispatched search: its index, its search map id and its remaining time.
 */
namespace masquerade_netmodule
{
    public class SearchMap_Dispatch_Result
    {
        public long mSearchMapIdx;
        public int mSearchMapID;
        public int mRemainTime;
    }
}
