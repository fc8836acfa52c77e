/*
 * Fills one row of a user list, such as the raiders of a mine, and forwards taps on the row to the
 * parent object by SendMessage. Init sets the badge frame, class image, level and name, and a
 * second line with either the meta value or the time since the event. Users whose status is not
 * Normal are greyed out and get a status caption. The mine type chooses between selection controls
 * and a win or lose mark. Init logs any exception and returns false, which UIMineProgress uses to
 * keep the row hidden.
 */
using UnityEngine;
using System;

public class UIMineUserInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprCharFrame;
	[SerializeField] private UISprite _sprCharImage;
	public UILabel Info1;
	public UILabel Info2;
	public UISprite SelectImage;
	public GameObject GrpButton;
	public GameObject BattleResultWin;
	public GameObject BattleResultLose;
	public GameObject DisableObj;
	public UILabel DisableLabel;

	/// <summary>
	/// Receives the selectListItem and viewUserDetailInfo messages; set by Init, so taps before
	/// Init are ignored.
	/// </summary>
	private GameObject _parentUI;
	/// <summary>
	/// True when the user status is anything but Normal; it blocks selection and tints the row
	/// grey.
	/// </summary>
	private bool _disabled;
	private bool _selected;

	void OnDestroy()
	{
		_sprCharFrame = null;
		_sprCharImage = null;
		Info1 = null;
		Info2 = null;
		SelectImage = null;
		GrpButton = null;
		BattleResultWin = null;
		BattleResultLose = null;
		_parentUI = null;
	}
	
	public bool Init(GameObject parentUI, byte mineType, CharacterClass charClass, int badgeID, string nickName, int level,
	                 int metalInfo,	byte userStatus, bool selected, byte battleResult, int pastTime = -1)
	{
		try
		{
			_parentUI = parentUI;
			_selected = selected;
			
			GameUIMgr.SetFrameAndFace(badgeID, ref _sprCharFrame);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharImage, charClass);
			Info1.text = Text.Str("Lv ", level, " ", nickName);
			
			// pastTime is in seconds. At -1 or less the meta value is shown; over an hour shows
			// whole hours, truncated, so two and a half hours shows 2; one minute or less shows 1
			// minute; otherwise whole minutes, truncated. Exactly one hour falls to the minute
			// branch.
			if(pastTime <= -1)
			{
				Info2.text = Text.Str(metalInfo);
			}
			else if(pastTime > LobbyMgr.SECONDS_IN_AN_HOUR)
			{
				Info2.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112419),
				                           pastTime / LobbyMgr.SECONDS_IN_AN_HOUR);
			}
			else if(pastTime <= LobbyMgr.SECONDS_IN_A_MINUTE)
			{
				Info2.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112420),1);
			}
			else
			{
				Info2.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112420),pastTime / LobbyMgr.SECONDS_IN_A_MINUTE);
			}
			
			_disabled = !(userStatus == (byte)HunterInfoStatus.Normal);

			// Hidden first so a reused row does not keep the caption of a previous user.
			if (DisableObj != null)
				DisableObj.SetActive(false);
			if (userStatus != (byte)HunterInfoStatus.Normal)
			{
				if (DisableObj != null)
					DisableObj.SetActive(true);
				// Each busy status picks its caption; any other non-Normal value gets the default
				// caption.
				switch (userStatus)
				{
				case (byte)HunterInfoStatus.Raid:
					DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112051);
					break;
				case (byte)HunterInfoStatus.GuildRaid:
					DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112054);
					break;
				case (byte)HunterInfoStatus.GuildBattle:
					DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_112050);
					break;
				default:
					DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData((int)StringTableID.STRING_NAME_111011);
					break;
				}
			}
			_sprCharImage.color = _disabled ? Color.gray : Color.white;
			Info1.color = _disabled ? Color.gray : Color.white;
			Info2.color = _disabled ? Color.gray : Color.white;
			
			// In the hold state rows can be selected; in any other state they show the battle
			// result, where 1 is a win and every other value a loss.
			if (mineType == (byte)MineType.MINING_HOLD)
			{
				SelectImage.gameObject.SetActive(selected);
				GrpButton.gameObject.SetActive(true);
				BattleResultWin.SetActive(false);
				BattleResultLose.SetActive(false);
			}
			else
			{
				SelectImage.gameObject.SetActive(false);
				GrpButton.gameObject.SetActive(false);
				BattleResultWin.SetActive(battleResult == 1);
				BattleResultLose.SetActive(battleResult != 1);
			}
			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
		return false;
	}

	public void OnClick_Select()
	{
		// Taps on a row that is already selected or greyed out are ignored.
		if (_parentUI == null || _selected || _disabled)
			return;

		// Sends the row's list index as the only argument.
		_parentUI.SendMessage("selectListItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnClick_DetailInfo()
	{
		if (_parentUI == null)
			return;
		
		_parentUI.SendMessage("viewUserDetailInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
}
