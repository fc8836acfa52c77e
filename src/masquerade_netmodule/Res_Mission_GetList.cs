using System.Collections.Generic;

namespace masquerade_netmodule
{
    // The account's progress in every mission and achievement of the tables, by mMissionID.
    public class Res_Mission_GetList : ResBase
    {
        public List<Mission_Info> mListMission = new List<Mission_Info>();
    }
}
