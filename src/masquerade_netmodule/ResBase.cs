namespace masquerade_netmodule
{
    // Base of every response: mResult is 0 on success, otherwise a code the client shows as a
    // string id through ShowServerErrorMessageBox.
    public class ResBase
    {
        public int mResult;
    }
}
