using Xunit;

/// <summary>
/// A new account's nickname on the title screen: the local rule and the banned words refuse a name
/// with the code's own message, the server refuses a name another account holds, a good name is
/// stored on the server, and the next start of the same account asks for none.
/// </summary>
public class NicknameTests
{
    const string Refused = "message box GameUIMgr/_uiMsgBox/_contents: ";

    static string SignInAsGuest(Play play)
    {
        return play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1", "screen");
    }

    [Fact]
    public void ANewAccountsNicknameIsCheckedThenStoredAndNotAskedAgain()
    {
        using (Play play = new Play())
        {
            Assert.Contains("panel UI Root/UITitle/_goNickNameInputPanel", SignInAsGuest(play));

            Assert.Contains(Refused + "\"\" cannot be used.", play.Do("input UITitle._inputNickName", "click UITitle.OnClick_OK_CreateNickName", "screen"));
            play.Do("click UIMsgBox.OnButtonConfirm");
            Assert.Contains(Refused + "\"MyAdmin\" cannot be used.", play.Do("input UITitle._inputNickName MyAdmin", "click UITitle.OnClick_OK_CreateNickName", "screen"));
            play.Do("click UIMsgBox.OnButtonConfirm");

            string named = play.Do("input UITitle._inputNickName Alice", "click UITitle.OnClick_OK_CreateNickName", "screen");
            Assert.DoesNotContain("_goNickNameInputPanel", named);
            Assert.Contains("button UI Root/UITitle/_goGameStartButton", named);

            play.Restart();
            string again = play.Do("wait 3", "screen");
            Assert.Contains("button UI Root/UITitle/_goGameStartButton", again);
            Assert.DoesNotContain("_goNickNameInputPanel", again);
        }
    }

    [Fact]
    public void ANameAnotherAccountHoldsGetsTheServersErrorBox()
    {
        using (Play first = new Play())
        {
            SignInAsGuest(first);
            first.Do("input UITitle._inputNickName Taken", "click UITitle.OnClick_OK_CreateNickName");

            // a second device signs in to the same server
            Play second = new Play(first.Server);
            SignInAsGuest(second);
            string refused = second.Do("input UITitle._inputNickName taken", "click UITitle.OnClick_OK_CreateNickName", "screen");
            Assert.Contains(Refused + "This nickname is already taken.", refused);
            Assert.Contains("panel UI Root/UITitle/_goNickNameInputPanel", refused);
        }
    }

    [Fact]
    public void WithTheGameServerDownTheSignInEndsInTheCodesGameEndBox()
    {
        using (Play play = new Play())
        {
            play.Do("wait 3");
            play.Server.Stop();
            string screen = play.Do("click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1", "screen");
            Assert.Contains(Refused + "Could not sign in to the game server. The game will close.", screen);
            Assert.Contains("button UI Root/UITitle/_goHiveGuestButton", screen);
        }
    }
}
