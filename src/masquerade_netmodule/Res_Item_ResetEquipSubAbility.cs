/*
 * Reply data on top of ResBase: rubies, the item version and a list of sub abilities, which starts
 * empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Item_ResetEquipSubAbility : ResBase
    {
        public int mRuby;
        public long mItemVersion;
        public List<ItemSubAbility> mListSubAbility = new List<ItemSubAbility>();
    }
}
