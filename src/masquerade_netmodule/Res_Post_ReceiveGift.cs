using System.Collections.Generic;

namespace masquerade_netmodule
{
    // The balances after the gifts of the posts in mListPostIdx were taken.
    public class Res_Post_ReceiveGift : ResBase
    {
        public int mRemainGold;
        public int mRemainRuby;
        public int mRemainTopaz;
        public int mRemainFriendPoint;
        public int mRemainStamina;
        public int mRemainEventMoney;
        public List<long> mListPostIdx = new List<long>();
    }
}
