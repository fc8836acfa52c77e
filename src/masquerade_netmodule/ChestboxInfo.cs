/*
 * One chestbox slot: byte slot number, item id, remaining time and mOpenUsingRuby.
 */
namespace masquerade_netmodule
{
    public class ChestboxInfo
    {
        public byte mSlotNo;
        public int mChestboxItemID;
        public int mRemainTime;
        public int mOpenUsingRuby;
    }
}
