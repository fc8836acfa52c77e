namespace masquerade_netmodule
{
    // A material after an enhancement: its index and the count left (0 = used up).
    public class MeterialInfo
    {
        public long mItemIdx;
        public short mCnt;
    }
}
