/*
 * Lists plunder targets for a mine. Init fetches the plunder list, shows the player's character
 * and stats, and fills the fixed PlunderTargetInfos slots in order. The popup lifecycle overrides
 * hide the character model when the popup is covered or exited, and rebuild it when the popup
 * returns to the top.
 */
using System;
using masquerade_netmodule;

public class UIPopupMinePlunderTarget : BasePopup
{
	public ManneguinChar MyChar;

	public UILabel TextMyAttack;

	public UILabel TextMyArmor;

	public UIMinePlunderTargetInfo[] PlunderTargetInfos;

	private MineInfo _mineInfo;

	private void OnDestroy()
	{
		MyChar = null;
		TextMyAttack = null;
		TextMyArmor = null;
		if (PlunderTargetInfos != null)
		{
			for (int i = 0; i < PlunderTargetInfos.Length; i++)
			{
				PlunderTargetInfos[i] = null;
			}
		}
		PlunderTargetInfos = null;
		_mineInfo = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_mineInfo = (MineInfo)paramList[0];
			Res_Mine_GetPlunderList res_Mine_GetPlunderList = NetModule.Mine_GetPlunderList(_mineInfo.mMineIdx);
			if (res_Mine_GetPlunderList == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			if (res_Mine_GetPlunderList.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Mine_GetPlunderList.mResult);
				return false;
			}
			// An empty list counts as a failure: an error box is shown with code 112438 and Init
			// returns false.
			if (res_Mine_GetPlunderList.mlistPlunderMineInfo.Count <= 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(112438);
				return false;
			}
			// Uses the same mask-or-costume choice as the plunder start popup, but here each call
			// also passes the active slot's default skin name.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable == 0)
			{
				MyChar.InitDataByMask(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName);
			}
			else
			{
				CostumeData costumeData = Singleton<DataMgr>.Inst.GetCostumeData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID);
				if (costumeData == null)
				{
					MyChar.InitDataByMask(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName);
				}
				else
				{
					MyChar.InitDataByCostum(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, costumeData, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName);
				}
			}
			MyChar.Show();
			TextMyAttack.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower().ToString("#,0");
			TextMyArmor.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower().ToString("#,0");
			// Entries fill slots by index; unused slots are hidden and entries beyond the slot
			// count are not shown. Example: three slots and two entries show slots 0 and 1 and
			// hide slot 2.
			for (int i = 0; i < PlunderTargetInfos.Length; i++)
			{
				if (i < res_Mine_GetPlunderList.mlistPlunderMineInfo.Count)
				{
					PlunderTargetInfos[i].gameObject.SetActive(true);
					// Each slot receives its target entry together with this popup's mine index.
					PlunderTargetInfos[i].Init(res_Mine_GetPlunderList.mlistPlunderMineInfo[i], _mineInfo.mMineIdx);
				}
				else
				{
					PlunderTargetInfos[i].gameObject.SetActive(false);
				}
			}
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
		return true;
	}

	public override void OnClick_Exit()
	{
		// The model is hidden before the base exit runs.
		MyChar.Show(false);
		base.OnClick_Exit();
	}

	public override void OnBackFromTop()
	{
		// Hides the model while another popup sits on top.
		MyChar.Show(false);
	}

	public override void OnTop()
	{
		// Rebuilds the model from class and mask only, without the costume or default skin that
		// Init uses.
		MyChar.InitDataByMask(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID);
		MyChar.Show();
	}
}
