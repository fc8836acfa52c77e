namespace masquerade_netmodule
{
    // mNewAccount is 1 when this sign-in created the account; mSessionKey goes with every later
    // request.
    public class Res_General_Login_Hive : ResBase
    {
        public byte mNewAccount;
        public string mSessionKey;
    }
}
