/**
 * @file UIChatNotice.cs
 * @brief 채팅 글자가 지나가는 부분
 **/

using UnityEngine;
using System.Collections.Generic;

public class UIChatNotice : MonoBehaviour
{
	[SerializeField]	private GameObject			_goChatNotice;
	[SerializeField]	private TweenAlpha			_tweenAlphaChatNotice;
	[SerializeField]	private UILabel				_lblChatNotice;

	private List<ChatDetailInfo>		_adminChatInfoList;
	private int		_curAdminChatInfoIndex;

	public void	Init()
	{
		_lblChatNotice.text = string.Empty;
		hideChatNotice();
	}

	public void	OnRefreshChatNotice(masquerade_netmodule.ChatInfo chatInfo)
	{
		if (checkAdminNotice(chatInfo))
		{
			// 운영표시는 특정 시간까지 보여주어야 하므로 기본 대화처럼 보여주지 않음
			return;
		}

		// 대화를 보여주려면 CancelInvoke해야함
		if (IsInvoking("hideStartChatNotice"))
		{
			CancelInvoke("hideStartChatNotice");
		}
		if (IsInvoking("hideChatNotice"))
		{
			CancelInvoke("hideChatNotice");
		}

		// chatDetailInfo 만들어지면 보여줌
		ChatDetailInfo chatDetailInfo = null;
		// Chat types not listed here leave chatDetailInfo null. The panel is still shown, but the
		// label keeps its previous text.
		switch (chatInfo.mChatType)
		{
		case (int)eCHAT_TYPE.NORMAL:
		{
			chatDetailInfo = UIChat.CreateChatDetailInfo(chatInfo.mChatType, 111404, // [사용자] %s : %s
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNormal,
				Singleton<DataMgr>.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage),	// 대화 내부는 비속어 있으면 치환
				chatInfo.mUserName, chatInfo.mUserIdx);
		}
		break;
		case (int)eCHAT_TYPE.GUILD:
		{
			chatDetailInfo = UIChat.CreateChatDetailInfo(chatInfo.mChatType, 111405, // [사용자] %s : %s
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextGuild,
				Singleton<DataMgr>.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage),	// 대화 내부는 비속어 있으면 치환
				chatInfo.mUserName, chatInfo.mUserIdx);
		}
		break;
		case (int)eCHAT_TYPE.WHISPER:
		{
			chatDetailInfo = UIChat.CreateChatDetailInfoForWhisper(chatInfo, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
		}
		break;
		case (int)eCHAT_TYPE.EQUIPITEM:
		{
			chatDetailInfo = UIChat.CreateChatDetailInfoForEquipment(chatInfo, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextEquip);
		}
		break;
		}
		showChatNotice(chatDetailInfo, (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHAT_REFRESH_TIME));
	}

	/// <summary>
	/// This starts the fade-out phase. The tween runs from full opacity, and once its duration has
	/// passed, hideChatNotice deactivates the panel. The full timeline is: shown for showTime,
	/// fading for the tween duration, then hidden.
	/// </summary>
	private void hideStartChatNotice()
	{
		_tweenAlphaChatNotice.value = 1.0f;
		_tweenAlphaChatNotice.enabled = true;
		Invoke("hideChatNotice", _tweenAlphaChatNotice.duration);
	}

	private void hideChatNotice()
	{
		_goChatNotice.SetActive(false);
	}

	private void showChatNotice(ChatDetailInfo chatDetailInfo, float showTime)
	{
		_goChatNotice.SetActive(true);

		// The tween is rewound, set to fully opaque and disabled, so the text stays visible and
		// does not fade until hideStartChatNotice enables it again.
		_tweenAlphaChatNotice.ResetToForwardBeginning();
		_tweenAlphaChatNotice.value = 1.0f;
		_tweenAlphaChatNotice.enabled = false;

		if (chatDetailInfo != null)
		{
			_lblChatNotice.text = chatDetailInfo.Content;
		}

		Invoke("hideStartChatNotice", showTime);
	}

	/// <summary>
	/// Returns true for every ADMINCHAT message, even when its detail info could not be built, so
	/// admin messages never go through the normal chat display.
	/// </summary>
	private bool checkAdminNotice(masquerade_netmodule.ChatInfo chatInfo)
	{
		if (chatInfo.mChatType == (int)eCHAT_TYPE.ADMINCHAT)
		{
			ChatDetailInfo chatDetailInfo = UIChat.CreateChatDetailInfo(chatInfo.mChatType, 111407, // [운영자 공지] %s
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNotice,
				chatInfo.mMessage,
				chatInfo.mUserName, chatInfo.mUserIdx);
			if (chatDetailInfo != null)
			{
				if (_adminChatInfoList == null)
				{
					_adminChatInfoList = new List<ChatDetailInfo>();
				}

				_adminChatInfoList.Add(chatDetailInfo);

				// Only one repeating timer is started. It fires at once, with zero delay, and then
				// every NOTICE_REFRESH_TIME seconds, rotating through all stored admin notices.
				if (false == IsInvoking("invokeAdminNotice"))
				{
					InvokeRepeating("invokeAdminNotice", 0f, (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.NOTICE_REFRESH_TIME));
				}
			}

			return true;
		}

		return false;
	}

	private void invokeAdminNotice()
	{
		// 운영자 관련 공지가 없으면 리턴
		if (_adminChatInfoList.Count == 0)
		{
			return;
		}

		// 대화를 보여주려면 CancelInvoke해야함
		if (IsInvoking("hideStartChatNotice"))
		{
			CancelInvoke("hideStartChatNotice");
		}
		if (IsInvoking("hideChatNotice"))
		{
			CancelInvoke("hideChatNotice");
		}

		// The index is incremented before it is used. With one notice: 0 becomes 1, wraps to 0,
		// and index 0 is shown. After a second notice is added: 0 becomes 1, and index 1 is shown.
		_curAdminChatInfoIndex++;

		if (_curAdminChatInfoIndex >= _adminChatInfoList.Count)
		{
			_curAdminChatInfoIndex = 0;
		}

		showChatNotice(_adminChatInfoList[_curAdminChatInfoIndex], (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.NOTICE_DISPLAY_TIME));
	}

	public void	OnClick_ChatNotice()
	{
		// 켜져있으면 창을 띄움
		if (_lblChatNotice.text != string.Empty)
		{
			// The label text is cleared only in Init, and hiding does not clear it. So after the
			// first message has been shown, a click opens the chat window even while the panel is
			// hidden.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowChat(null);
		}
	}
}
