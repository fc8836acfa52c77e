/*
 * Response data holding a list of mask entries, each with an ID, a skin index and ten equipment
 * slots.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class MaskInfo
    {
        public int mMaskID;
        public long mSkinIdx;
        public long[] mEquipIdx = new long[10];
    }

    // 탈 리스트 얻기.
    public class ResGetMaskList : ResBase
    {
        public List<MaskInfo> mMaskList = new List<MaskInfo>(); 
    }
}
