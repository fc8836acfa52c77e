using masquerade_netmodule;

// Mission 정보
public class MissionInfo_Client
{
    public Mission_Info Info;       // 서버 정보
    public MissionData  Data;       // 클라이언트 정보

    /// <summary>
    /// The mission is done and its reward waits (Info.mReward 1).
    /// </summary>
    public bool IsComplete
    {
        get { return Info.mReward == 1; }
    }
}
