/*
 * Response holding a list of LastUseSkillMask entries, empty by default.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Res_Preset_GetList : ResBase
    {
        public List<LastUseSkillMask> mListLastUseSkillMask = new List<LastUseSkillMask>();
    }
}
