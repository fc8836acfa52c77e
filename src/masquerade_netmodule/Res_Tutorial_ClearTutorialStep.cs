/*
 * Response to a cleared tutorial step, carrying an item version plus added general, jewel and
 * equipment items, each list empty by default.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    // 특정 튜토리얼이 종료되었다고 보고.
    public class Res_Tutorial_ClearTutorialStep : ResBase
    {
        public long mItemVersion;
        public List<ItemInfo> mListAddItem = new List<ItemInfo>();
        public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
        public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
    }
}
