/*
 * Adds the ChestboxInfo of the assigned slot to the base result.
 */
namespace masquerade_netmodule
{
    public class Res_Chestbox_Assign : ResBase
    {
        public ChestboxInfo mChestboxInfo;
    }
}
