/*
 * Adds the slot limit, the chest item list and the chestboxes assigned to slots. Both lists start
 * empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Chestbox_ViewStatusInfo : ResBase
    {
        public byte mMaxChestBoxSlot;
        public List<ChestItemInfo> mChestItemList = new List<ChestItemInfo>();
        public List<ChestboxInfo> mAssignChestboxList = new List<ChestboxInfo>();
    }
}
