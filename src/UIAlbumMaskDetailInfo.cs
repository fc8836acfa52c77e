/*
 * Fills an album panel with a mask's description and the passive skill unlocked at a chosen star
 * grade. Init can be called again to switch grade. The description is set before the grade check,
 * so it refreshes even when the skill widgets do not.
 */
using UnityEngine;
public class UIAlbumMaskDetailInfo : MonoBehaviour {

	#region SerializeField

	[SerializeField]
	private UILabel				_maskDescLabel			= null;
	[SerializeField]
	private UISprite			_blessingSkillIcon		= null;
	[SerializeField]
	private UILabel				_blessingSkillNameLabel	= null;
	[SerializeField]
	private UILabel				_blassingSkillDescLabel	= null;

	#endregion


	#region Mono

	private void OnDestroy()
	{
		_maskDescLabel			= null;
		_blessingSkillIcon		= null;
		_blessingSkillNameLabel	= null;
		_blassingSkillDescLabel	= null;
	}

	#endregion


	#region Private

	#endregion


	#region Public

	public void Init(int maskId, int starGrade)
	{
		MaskData maskData	= Singleton<DataMgr>.Inst.GetMaskData(maskId);
		_maskDescLabel.text	= Singleton<DataMgr>.Inst.GetStringDescData(maskData.StringIndex);

		// Valid grades run from 1 to the unlock array length, so grade 2 reads entry 1. An
		// out-of-range grade, or a missing skill, leaves the skill widgets as they were.
		if(starGrade <= 0 || starGrade > maskData.Reward_UnlockSkill_Index.Length)
		{
			return;
		}
		PassiveSkillData passiveSkillData	= Singleton<DataMgr>.Inst.GetPassiveSkillData(maskData.Reward_UnlockSkill_Index[starGrade - 1]);
		if(passiveSkillData == null)
		{
			return;
		}
		
		_blessingSkillIcon.spriteName		= passiveSkillData.ResourceName;
		_blessingSkillNameLabel.text		= Singleton<DataMgr>.Inst.GetStringNameData(passiveSkillData.StringIndex);
		_blassingSkillDescLabel.text		= Singleton<DataMgr>.Inst.GetStringDescData(passiveSkillData.StringIndex);
	}

	#endregion

}
