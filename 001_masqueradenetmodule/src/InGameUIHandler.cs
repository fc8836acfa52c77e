using UnityEngine;

/// <summary>
/// The stage scene's UI: the touch area under the player's finger (InputMgr's touch sets off the
/// next combo skill, a swipe up or down the class's swipe skill), the place of the HP bars, the
/// time left of a skill in play, the result screen of the stage's mode once it is cleared, and the
/// way back to the field map.
/// </summary>
public class InGameUIHandler : MonoBehaviourSingleton<InGameUIHandler>
{
	const string PATH_RESULT = "UI/InGame/";

	[SerializeField]
	UILabel _lblSkillFiringTime;

	public void SetParentDefaultIngameUI(Transform child, Vector3 scale, Vector3 pos, Quaternion rot)
	{
		child.parent = transform;
		child.localScale = scale;
		child.localPosition = pos;
		child.localRotation = rot;
	}

	public void SetSkillFiringTime(SkillObjectType type, float time, bool show = true)
	{
		_lblSkillFiringTime.text = Mathf.CeilToInt(time).ToString();
		NGUITools.SetActive(_lblSkillFiringTime.gameObject, show);
	}

	/// <summary>
	/// The result screen of the stage's mode; a mode with none here shows nothing.
	/// </summary>
	public void ShowResult()
	{
		string resultName = null;
		switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType)
		{
			case STAGE_TYPE.Normal: resultName = "UIResultNormalStage"; break;
			case STAGE_TYPE.DailyDungeon: resultName = "UIResultDailyDungeon"; break;
			case STAGE_TYPE.PVP_PLUNDER: resultName = "UIResultMinePlunder"; break;
		}
		if (resultName == null)
			return;

		GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>(PATH_RESULT + resultName), transform);
		go.name = resultName;
	}

	public void OnButtonToFieldMap()
	{
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.FieldMap, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrentCityTheme(), true);
	}

	public void OnMsgBoxResultToFieldMap(MSGBOX_RESULT result)
	{
		OnButtonToFieldMap();
	}

	void OnTouch(int tapCount)
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().UseComboSkill();
	}

	void OnSwipeUp()
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().UseSwipeSkill(true);
	}

	void OnSwipeDown()
	{
		MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().UseSwipeSkill(false);
	}
}
