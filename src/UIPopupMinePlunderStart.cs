/*
 * Starts a plunder battle. Init sends the plunder start request for the chosen mine and friend,
 * then stores the returned plunder index, defender info, mine index, stage type and session key on
 * GameMgr. It then shows both characters with their attack and armor. A repeating invoke counts
 * down on _lblCountDown, and when the count runs out startPlunder hides both characters and loads
 * the plunder arena stage.
 */
using System;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupMinePlunderStart : BasePopup
{
	public UILabel MyClassName;

	public UILabel MyName;

	public ManneguinChar MyChar;

	[SerializeField]
	private UILabel _lblMyAttack;

	[SerializeField]
	private UILabel _lblMyArmor;

	public UILabel TargetClassName;

	public UILabel TargetName;

	public ManneguinChar TargetChar;

	[SerializeField]
	private UILabel _lblTargetAttack;

	[SerializeField]
	private UILabel _lblTargetArmor;

	[SerializeField]
	private UILabel _lblCountDown;

	/// <summary>
	/// Together with _countDownInterval this sets the countdown length: with 5 and 0.4, the label
	/// shows 5, then 4, 3, 2 and 1 at 0.4 s steps, and the fifth tick at 2.0 s starts the battle.
	/// </summary>
	[SerializeField]
	private int _maxCountDown = 5;

	[SerializeField]
	private float _countDownInterval = 0.4f;

	private PlunderMineInfo _plunderMineInfo;

	private int _countDown;

	private void OnDestroy()
	{
		MyClassName = null;
		MyName = null;
		MyChar = null;
		TargetClassName = null;
		TargetName = null;
		TargetChar = null;
		_plunderMineInfo = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			_isIgnoreBackKey = true;
			_plunderMineInfo = (PlunderMineInfo)paramList[0];
			// The second parameter must be a boxed long; a boxed int here makes the unboxing cast
			// throw, and Init returns false.
			long friendUserIdx = (long)paramList[1];
			Res_Mine_PlunderStart res_Mine_PlunderStart = NetModule.Mine_PlunderStart(friendUserIdx, _plunderMineInfo.mMineIdx);
			if (res_Mine_PlunderStart == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
			if (res_Mine_PlunderStart.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Mine_PlunderStart.mResult);
				return false;
			}
			// GameMgr battle state is written only after the server accepts the plunder, so a
			// failed request leaves the earlier settings untouched.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PlunderIdx = res_Mine_PlunderStart.mPlunderIdx;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo = res_Mine_PlunderStart.mDefenseUserInfo;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsPVPEnemyBOT = false;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MineIdx = _plunderMineInfo.mMineIdx;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.PVP_PLUNDER;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res_Mine_PlunderStart.mPlunderSessionKey;
			MyClassName.text = Singleton<DataMgr>.Inst.GetStringNameData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID);
			MyName.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;
			// Runs before the attack and armor reads below, so those values are taken from
			// CharProp after this call.
			ItemMgr.ApplyEquippedItemsToCharProp();
			_lblMyAttack.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower().ToString("#,0");
			_lblMyArmor.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower().ToString("#,0");
			// Costume visibility 0, or a costume ID with no data row, falls back to the mask
			// appearance; the same rule is applied to the target below.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable == 0)
			{
				MyChar.InitDataByMask(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID);
			}
			else
			{
				CostumeData costumeData = Singleton<DataMgr>.Inst.GetCostumeData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID);
				if (costumeData == null)
				{
					MyChar.InitDataByMask(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID);
				}
				else
				{
					MyChar.InitDataByCostum(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, costumeData);
				}
			}
			MyChar.Show(true);
			TargetClassName.text = Singleton<DataMgr>.Inst.GetStringNameData(res_Mine_PlunderStart.mDefenseUserInfo.mCharID);
			TargetName.text = res_Mine_PlunderStart.mDefenseUserInfo.mUserName;
			CharacterProperty otherUserCharProp = ItemMgr.GetOtherUserCharProp(res_Mine_PlunderStart.mDefenseUserInfo);
			// Without a property object, the target's stats display as "0".
			if (otherUserCharProp != null)
			{
				_lblTargetAttack.text = otherUserCharProp.GetAttackPower().ToString("#,0");
				_lblTargetArmor.text = otherUserCharProp.GetBaseArmorPower().ToString("#,0");
			}
			else
			{
				_lblTargetAttack.text = "0";
				_lblTargetArmor.text = "0";
			}
			PCData pCData = Singleton<DataMgr>.Inst.GetPCData(res_Mine_PlunderStart.mDefenseUserInfo.mCharID);
			// The target model is built and shown only when the defender's character has PC data.
			if (pCData != null)
			{
				if (res_Mine_PlunderStart.mDefenseUserInfo.mCostumeVisable == 0)
				{
					TargetChar.InitDataByMask(pCData.CharacterClass, res_Mine_PlunderStart.mDefenseUserInfo.mMaskID);
				}
				else
				{
					CostumeData costumeData2 = Singleton<DataMgr>.Inst.GetCostumeData(res_Mine_PlunderStart.mDefenseUserInfo.mCostumeID);
					if (costumeData2 == null)
					{
						TargetChar.InitDataByMask(pCData.CharacterClass, res_Mine_PlunderStart.mDefenseUserInfo.mMaskID);
					}
					else
					{
						TargetChar.InitDataByCostum(pCData.CharacterClass, costumeData2);
					}
				}
				TargetChar.Show();
			}
			_countDown = _maxCountDown;
			_lblCountDown.text = _maxCountDown.ToString();
			// The method name is passed as a string, so renaming invokeCountDown stops the
			// countdown without any compile error.
			InvokeRepeating("invokeCountDown", _countDownInterval, _countDownInterval);
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
		return true;
	}

	private void invokeCountDown()
	{
		if (_countDown <= 1)
		{
			// The invoke is cancelled before startPlunder, so the stage load is requested only
			// once.
			CancelInvoke("invokeCountDown");
			startPlunder();
		}
		else
		{
			_countDown--;
			_lblCountDown.text = _countDown.ToString();
		}
	}

	private void startPlunder()
	{
		MyChar.Show(false);
		TargetChar.Show(false);
		// The arena data for the plunder type gives the stage index, and that stage row names the
		// background scene and prefab to load.
		ArenaData arenaData = Singleton<DataMgr>.Inst.GetArenaData(PVPType.Plunder);
		StageData stageData = Singleton<DataMgr>.Inst.GetStageData(arenaData.StageIndex);
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(stageData.BackGroundScene_Name, stageData.Prefap_Name, true, OPERATIONPOINT.Max);
	}
}
