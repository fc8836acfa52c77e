using masquerade_netmodule;

/// <summary>
/// The one NetModule call that fills the client's model itself (UITitle only checks its bool). It
/// needs GameMgr and GameUIMgr, so it stands in a file of its own: NetModule.cs builds without
/// them.
/// </summary>
public static partial class NetModule
{
	/// <summary>
	/// Fills the player's characters from the server and makes the character in play
	/// (BaseInfo.mSelectCharID, 0 while none is chosen) the active one. When the call fails it shows
	/// the disconnection or the server error box and returns false.
	/// </summary>
	public static bool GetCharacterList()
	{
		Res_General_GetCharacterlist res = General_GetCharacterList();
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return false;
		}
		if (res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
			return false;
		}

		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		userInfo.CharacterList.Clear();
		for (int i = 0; i < res.mCharacterList.Count; i++)
		{
			userInfo.CharacterList.Add(new CharacterSlot(res.mCharacterList[i]));
		}
		userInfo.ActiveCharacterID = userInfo.BaseInfo.mSelectCharID;
		return true;
	}
}
