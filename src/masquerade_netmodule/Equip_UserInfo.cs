/*
 * One equipment instance by index and item id, with its socket hole count and a sub ability list
 * that starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Equip_UserInfo
    {
        public long mEquipIdx;
        public int mItemID;
        public int mSocketHoleCount;
        public List<SubAbility_UserInfo> mSubAbility_List = new List<SubAbility_UserInfo>();
    }
}
