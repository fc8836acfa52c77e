using masquerade_netmodule;

// Mission 정보
public class MissionInfo_Client
{
    public Mission_Info Info;       // 서버 정보
    public MissionData  Data;       // 클라이언트 정보
}
