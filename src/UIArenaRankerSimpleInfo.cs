/*
 * Fills one arena ranking row and forwards a detail click to the owning UIArenaSingle with the
 * row's index. Ranks 1 to 3 show a medal sprite instead of a number. Rank movement shows as one of
 * two formatted strings, chosen by its sign.
 */
using UnityEngine;

public class UIArenaRankerSimpleInfo : UIScrollListBase
{
	public UISprite			CharClassFrameImg	= null;
	public UISprite			CharClassImg		= null;
	public UISprite			RankImg				= null;
	public UILabel			RankLabel			= null;
	public UILabel			RankMoveLabel		= null;
	public UILabel			CharNameLabel		= null;
	public UILabel			ScoreLabel			= null;

	private UIArenaSingle	_parentUI			= null;
	/// <summary>
	/// Stays -1 until Init; it is passed back to the parent so the parent can look up this row's
	/// player.
	/// </summary>
	private int 			_curIndex 			= -1;

	private void OnDestroy()
	{
		CharClassFrameImg	= null;
		CharClassImg		= null;
		RankImg				= null;
		RankLabel			= null;
		RankMoveLabel		= null;
		CharNameLabel		= null;
		ScoreLabel			= null;
		_parentUI			= null;
	}

	public void Init(UIArenaSingle parent, int index, int rank, int rankMove, int badgeId, CharacterClass charClass, string nickName, int score)
	{
		_parentUI	= parent;
		_curIndex   = index;
		// Ranks of 3 or less use the sprite, including zero or negative values. Any rank other
		// than 2 or 3 falls to the grade 1 sprite.
		if(rank <= 3)
		{
			NGUITools.SetActive(RankImg.gameObject, true);
			NGUITools.SetActive(RankLabel.gameObject, false);
			switch(rank)
			{
			case 1:
			default:
				RankImg.spriteName = "icon_grade_1";
				break;
			case 2:
				RankImg.spriteName = "icon_grade_2";
				break;
			case 3:
				RankImg.spriteName = "icon_grade_3";
				break;
			}
		}
		else
		{
			NGUITools.SetActive(RankImg.gameObject, false);
			NGUITools.SetActive(RankLabel.gameObject, true);
			RankLabel.text = rank.ToString();
		}

		// Zero movement hides the label. A move of -3 formats string 102228 with 3, and a move of
		// +3 formats string 102229 with 3.
		if(rankMove == 0)
		{
			NGUITools.SetActive(RankMoveLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(RankMoveLabel.gameObject, true);
			if(rankMove < 0)
			{
				RankMoveLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102228), System.Math.Abs(rankMove));
			}
			else
			{
				RankMoveLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102229), System.Math.Abs(rankMove));
			}
		}

		GameUIMgr.SetFrameAndFace(badgeId, ref CharClassFrameImg);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref CharClassImg, charClass);
		CharNameLabel.text	= nickName;
		ScoreLabel.text		= score.ToString();
	}

	public void OnClick_DetailInfo()
	{
		// Clicks before Init, or after OnDestroy, are ignored.
		if(_parentUI == null)	return;

		_parentUI.ShowPlayerDetailInfo(_curIndex);
	}
}
