/*
 * Reply data on top of ResBase: stamina as a short, the continues left as a byte, and a list of
 * drop items.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Stage_StartGame : ResBase
    {
        public short mStamina;
        public byte mRemainContinueCount;
        public List<DropItemInfo> mlistDropItem = new List<DropItemInfo>();
    }
}
