/*
 * One sub ability of a user: its id and a float value.
 */
namespace masquerade_netmodule
{
    public class SubAbility_UserInfo
    {
        public int mSubAbilityID;
        public float mValue;
    }
}
