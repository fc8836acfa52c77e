/*
 * Shows one friend in the tower's friend list. On click it fetches that user's details from the
 * server and opens them in the MaskList popup.
 */
using UnityEngine;

public class UIInfiniteTowerFriendSimpleInfo : UIScrollListBase
{
	public UISprite ClassIconImg;
	public UILabel NicknameLabel;
	public UILabel UpdateTimeLabel;
	private bool _isOnClick_DetailInfo;
	/// <summary>
	/// User index sent with the details request; it stays -1 until Init runs.
	/// </summary>
	private long _userIdx = -1L;

	private void OnDestroy()
	{
		this.ClassIconImg = null;
		this.NicknameLabel = null;
		this.UpdateTimeLabel = null;
	}

	/// <summary>
	/// Stores the user index and sets the class icon and the name label. The icon stays as it was
	/// when no character data matches.
	/// </summary>
	public void Init(masquerade_netmodule.Infinite_FriendInfo friendInfo)
	{
		this._userIdx = friendInfo.mUserIdx;
		PCData pcdata = Singleton<DataMgr>.Inst.GetPCData(friendInfo.mCharID);
		if (pcdata != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref this.ClassIconImg, pcdata.CharacterClass);
		}
		this.NicknameLabel.text = string.Concat(new object[]
		{
			"Lv ",
			1,
			" ",
			friendInfo.mUserName
		});
	}

	public void OnClick_DetailInfo()
	{
		if (this._isOnClick_DetailInfo)
		{
			return;
		}
		// The guard is set and cleared around the request so a repeat click during it returns
		// early. A null response shows message 99997, and an error code shows the server error
		// box.
		this._isOnClick_DetailInfo = true;
		masquerade_netmodule.Res_General_GetOtherUserInfo res_General_GetOtherUserInfo = NetModule.General_GetOtherUserInfo(this._userIdx);
		this._isOnClick_DetailInfo = false;
		if (res_General_GetOtherUserInfo == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(99997, MODAL_TYPE.OK, null, false);
			return;
		}
		if (res_General_GetOtherUserInfo.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_General_GetOtherUserInfo.mResult, null, false, false);
			return;
		}
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.MaskList, new object[]
		{
			res_General_GetOtherUserInfo
		});
	}
}
