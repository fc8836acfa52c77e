/*
 * A jewel's item id and the index of the equipment it is installed in.
 */
namespace masquerade_netmodule
{
    public class Jewel_UserInfo
    {
        public long mInstallEquipIdx;
        public int mItemID;
    }
}
