namespace masquerade_netmodule
{
    // mOpenDungeonType: the day whose dungeon is open, 1 Sunday to 7 Saturday.
    public class Res_WeekDungeon_GetMyInfo : ResBase
    {
        public byte mOpenDungeonType;
        public int mRemainTicket;
    }
}
