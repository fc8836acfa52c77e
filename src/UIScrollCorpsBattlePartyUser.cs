/*
 * Fills a party row of a corps battle's results. The rank-taking Init looks up the member's
 * character class from its character ID and passes everything to the general Init. That Init shows
 * the rank, frame, portrait, name and kill line, and returns true. If any step throws, the
 * exception is logged and Init returns false. OnDestroy drops the widget references.
 */
using System;
using UnityEngine;

public class UIScrollCorpsBattlePartyUser : UIScrollListBase
{
	public UISprite GradeImg;

	public UILabel GradeText;

	[SerializeField]
	private UISprite _sprCharFrame;

	[SerializeField]
	private UISprite _sprCharImg;

	public UILabel CharNickName;

	public UILabel KillText;

	private void OnDestroy()
	{
		GradeImg = null;
		GradeText = null;
		_sprCharFrame = null;
		_sprCharImg = null;
		CharNickName = null;
		KillText = null;
	}

	/// <summary>
	/// A party member of a corps battle at its rank, with its share of the raid's monsters.
	/// </summary>
	public bool Init(int rank, masquerade_netmodule.CorpBattleUser user, float killRate)
	{
		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(user.mCharID);
		// A character ID with no PC data still gets a row, shown with class None; no parent object
		// is passed.
		return Init(null, rank, (pcData != null) ? pcData.CharacterClass : CharacterClass.None, user.mBadgeID, user.mUserName, user.mKillCount, killRate);
	}

	public bool Init(GameObject parentUI, int grade, CharacterClass charClass, int badgeID, string charName, int killCount, float killRate)
	{
		try
		{
			// Ranks of 3 or less get a grade icon named from "icon_grade_" and the rank; higher
			// ranks show as a plain number.
			if (grade <= 3)
			{
				GradeImg.gameObject.SetActive(true);
				GradeText.gameObject.SetActive(false);
				GradeImg.spriteName = Text.Str("icon_grade_", grade);
			}
			else
			{
				GradeImg.gameObject.SetActive(false);
				GradeText.gameObject.SetActive(true);
				GradeText.text = grade.ToString();
			}
			GameUIMgr.SetFrameAndFace(badgeID, ref _sprCharFrame);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharImg, charClass);
			CharNickName.text = charName;
			// The kill rate is a fraction, so 0.25 is passed as 25 to the format string's second
			// slot, after the kill count.
			KillText.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112112), killCount, killRate * 100f);
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}
}
