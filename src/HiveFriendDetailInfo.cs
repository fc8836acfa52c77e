using masquerade_netmodule;

public class HiveFriendDetailInfo
{   
    public HiveFriendInfo       Info;                       // 친구 정보
    public bool                 IsRequestInvite;            // 초대 해주기 요청
}
