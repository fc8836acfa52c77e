/*
 * Names a stage id and a list of material indexes, which starts empty.
 */
using System.Collections.Generic;

namespace masquerade_netmodule
{
    public class Req_GambleHammer_Use
    {
        public int mStageID;
        public List<long> mlistMaterial = new List<long>();
    }
}
