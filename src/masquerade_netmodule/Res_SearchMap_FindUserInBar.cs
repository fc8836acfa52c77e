/*
 * Reply data on top of ResBase: a character id and a nickname, a result type byte and a gold
 * change.
 */
namespace masquerade_netmodule
{
    public class Res_SearchMap_FindUserInBar : ResBase
    {
        public int mUsingCharacterID;
        public string mNickname;
        public byte mFindResultType;
        public int mChangeGold;
    }
}
