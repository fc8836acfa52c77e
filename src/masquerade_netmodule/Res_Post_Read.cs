/*
 * Reply data on top of ResBase: one message string.
 */
namespace masquerade_netmodule
{
    public class Res_Post_Read : ResBase
    {
        public string mMessage;
    }
}
