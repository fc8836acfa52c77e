/*
 * Pairs a sub ability id with its float value.
 */
namespace masquerade_netmodule
{
    public class ItemSubAbility
    {
        public int subAbilityID;
        public float ability_value;
    }
}
