namespace masquerade_netmodule
{
    // The sender's friendship points after the gift.
    public class Res_Friend_GiveGift : ResBase
    {
        public int mRemainFriendPoint;
    }
}
