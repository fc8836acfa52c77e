using System.Collections.Generic;

namespace masquerade_netmodule
{
    // The posts of one mail box (Req_Post_GetListUser, Req_Post_GetListSystem).
    public class Res_Post_GetList : ResBase
    {
        public List<Post_Info> mListPost = new List<Post_Info>();
    }
}
