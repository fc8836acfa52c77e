namespace masquerade_netmodule
{
    // 특정 튜토리얼이 종료되었다고 보고.
    public class Req_Tutorial_ClearTutorialStep
    {
        public int mClearTutorialID;
    }
}
