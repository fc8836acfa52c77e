namespace masquerade_netmodule
{
    public class SearchMap_Dispatch_Result
    {
        public int mSearchMapID;
        public int mRemainTime;
    }
}
