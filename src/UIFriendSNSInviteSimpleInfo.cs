/*
 * Fills one row of the invite list for a Hive friend and handles inviting them. Init sets the
 * name, platform mark and whether inviting is allowed, and clears the picture flag. On the first
 * frame the row is active, Update takes the profile picture from a shared texture cache or starts
 * a download coroutine that fills the cache. A click asks for confirmation, and on OK for platform
 * 0 the parent popup is told to send the invite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIFriendSNSInviteSimpleInfo : UIScrollListBase
{
	[SerializeField] private UITexture	_texture_ProfileImage;
	[SerializeField] private UILabel	_lblNickName;
	[SerializeField] private UISprite	_sprPlatformMark;
	[SerializeField] private GameObject	_goInviteOn;
	[SerializeField] private GameObject	_goInviteOff;
	//-----------------------------------------------------------------------------
	private UIPopupFriends				_parentUI = null;
	/// <summary>
	/// True when the friend blocks messages or already has an invite request; OnClick then does
	/// nothing.
	/// </summary>
	private bool						_isBlockInvite = false;
	private HiveFriendDetailInfo		_hiveFriendInfo = null;
	private int							_platformType = 0;

	/// <summary>
	/// Set once the picture is taken from the cache or its download has started, so Update does
	/// this work only once per Init.
	/// </summary>
	private bool						_isStartProcessShowProfileImage = false;
	private IEnumerator					_iEnumeratorShowProfileImage = null;

	//-----------------------------------------------------------------------------
	void OnDestroy()
	{
		_texture_ProfileImage = null;
		_lblNickName = null;
		_sprPlatformMark = null;
		_goInviteOn = null;
		_goInviteOff = null;
	}
	//-----------------------------------------------------------------------------
	public void Init(UIPopupFriends parent, HiveFriendDetailInfo hiveFriendInfo, int platformType)
	{
		_parentUI = parent;
		_hiveFriendInfo = hiveFriendInfo;
		_platformType = platformType;
		_isStartProcessShowProfileImage = false;
		// A download still running for the row's previous friend stops, so its late result cannot
		// overwrite this friend's picture.
		if(_iEnumeratorShowProfileImage != null)
		{
			StopCoroutine(_iEnumeratorShowProfileImage);
		}

		string nickName = hiveFriendInfo.Info.NickName;
		// A 10-character name such as "abcdefghij" becomes "abcdef..."; names of 8 characters or
		// fewer are shown whole.
		if(hiveFriendInfo.Info.NickName.Length > 8)
		{
			nickName = nickName.Substring(0, 6);
			nickName = nickName.Insert(6, "...");
		}
		// 닉네임.
		_lblNickName.text = nickName;
		// 플랫폼 체크마크.
		_sprPlatformMark.spriteName = "invite_hive";
		// Only platform 1 gets the facebook mark; any other value keeps the hive mark.
		if(platformType == 1)
		{
			_sprPlatformMark.spriteName = "invite_facebook";
		}
		// 초대(On Off)
		_isBlockInvite = hiveFriendInfo.Info.MessageBlocked || hiveFriendInfo.IsRequestInvite;
		_goInviteOn.SetActive(!_isBlockInvite);
		_goInviteOff.SetActive(_isBlockInvite);
	}
	//-----------------------------------------------------------------------------
	void Update()
	{
		if(_isStartProcessShowProfileImage == true)
		{
			return;
		}

		if(gameObject.activeInHierarchy)
		{
			// An empty URL returns before the flag is set, so this check repeats every frame while
			// the friend has no URL.
			if(_hiveFriendInfo == null || _hiveFriendInfo.Info.ProfileImageURL == string.Empty)
			{
				return;
			}

			Texture2D texture2D = Singleton<UIFriendHiveSaveTexture>.Inst.Load(_hiveFriendInfo.Info.ProfileImageURL);
			if(texture2D != null)
			{
				_texture_ProfileImage.mainTexture = texture2D;
			}
			else
			{
				// Any earlier download is stopped before a new one starts, so the row runs at most
				// one download coroutine.
				if(_iEnumeratorShowProfileImage != null)
				{
					StopCoroutine(_iEnumeratorShowProfileImage);
				}
				_iEnumeratorShowProfileImage = processShowProfileImage(_hiveFriendInfo.Info.ProfileImageURL);
				StartCoroutine(_iEnumeratorShowProfileImage);
			}
			_isStartProcessShowProfileImage = true;
		}
	}
	//-----------------------------------------------------------------------------
	private IEnumerator processShowProfileImage(string url)
	{
		yield return null;

		WWW www = new WWW(url);

		yield return www;
		// On error the picture stays as it was and nothing is cached, and the set flag keeps
		// Update from retrying until the next Init.
		if(www.error != null)
		{
			Debug.LogWarning("##[Warning]WWW download had an error : " + www.error + " \nURL : " + url);
		}
		else
		{
			_texture_ProfileImage.mainTexture = www.texture;
			// Cached under the URL, so any row with the same URL gets it from the cache in Update
			// without downloading.
			Singleton<UIFriendHiveSaveTexture>.Inst.Save(url, www.texture);
		}
	}
	//-----------------------------------------------------------------------------
	void OnDisable()
	{
		if(_iEnumeratorShowProfileImage != null)
		{
			StopCoroutine(_iEnumeratorShowProfileImage);
		}
	}
	//-----------------------------------------------------------------------------
	public void OnClick()
	{
		if(_parentUI == null)
		{
			return;
		}
		if(_isBlockInvite == true)
		{
			return;
		}

		// 친구 초대 보내기를 하시겠습니까?
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
					string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111145), _hiveFriendInfo.Info.NickName)
					, MODAL_TYPE.OKCANCEL
					, onFriendInvite
					, false);
	}
	//-----------------------------------------------------------------------------
	private void onFriendInvite(MSGBOX_RESULT result)
	{
		// Cancel does nothing here, and neither does OK for any platform other than 0.
		if(result == MSGBOX_RESULT.OK
			&& _platformType == 0)
		{
			_parentUI.SendMessage("onClickHiveInviteMessage", ListItem.Index, SendMessageOptions.RequireReceiver);
		}
	}
}
