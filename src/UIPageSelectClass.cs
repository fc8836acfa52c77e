using UnityEngine;

/// <summary>
/// Class selection page: the player's characters, one per class, and the one to play with. The
/// choice is sent to the server and the lobby loads again with that character's data; from the
/// city (not the first choice) the back key returns to the city.
/// </summary>
public class UIPageSelectClass : BasePage
{
	[SerializeField]
	private UILabel _lblClassList;

	private bool _isFirst;
	private bool _isSelecting;

	private void OnShow(bool first)
	{
		_isFirst = first;
		_isSelecting = false;

		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		string classList = string.Empty;
		for (int i = 0; i < userInfo.CharacterList.Count; i++)
		{
			CharacterSlot slot = userInfo.CharacterList[i];
			classList = Text.Str(classList, (i > 0) ? "\n" : string.Empty, i, ". ",
				Singleton<DataMgr>.Inst.GetStringNameData(slot.Data.StringIndex),
				(slot.Info.mCharID == userInfo.ActiveCharacterID) ? " *" : string.Empty);
		}
		_lblClassList.text = classList;
	}

	/// <summary>
	/// Plays with the character of the slot (an index into the character list).
	/// </summary>
	public void OnClick_SelectClass(int slotIndex)
	{
		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		if (_isSelecting || slotIndex < 0 || slotIndex >= userInfo.CharacterList.Count)
			return;

		_isSelecting = true;
		masquerade_netmodule.ResBase res = NetModule.SetSelectCharacter(userInfo.CharacterList[slotIndex].Info.mCharID);
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_isSelecting = false;
			return;
		}
		if (res.mResult != (int)eERROR_CODE.SUCCESS)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			_isSelecting = false;
			return;
		}

		userInfo.ActiveCharacterID = userInfo.CharacterList[slotIndex].Info.mCharID;
		userInfo.RequestDataByCharacter(onFinishedSelectClass);
	}

	private void onFinishedSelectClass(int error)
	{
		_isSelecting = false;
		if (error != (int)eERROR_CODE.SUCCESS)
		{
			if (error == (int)eERROR_CODE.DISCONNECTED)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			else
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(error);
			return;
		}

		LobbyInfo.NextLobbyPage = "UICity";
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrentCityTheme(), true);
	}

	public override bool OnKey_Back()
	{
		if (_isFirst)
			return false;

		MonoBehaviourSingleton<LobbyMgr>.Inst.ShowCity();
		return true;
	}
}
