/*
 * Reply data on top of ResBase: the id of the mask that was set.
 */
namespace masquerade_netmodule
{
    public class Res_Preset_InstallMask : ResBase
    {
        public int mMaskID;
    }
}
