/*
 * Holds one saved mask-and-skill preset and lazily totals its combat power: the mask item's CP,
 * the SkillCP of each listed active and passive skill, and the SkillCP of every passive skill
 * UserInfo reports by index. The total is cached in _cp, where -1 means not yet computed, so
 * setting CP to -1 forces a recount on the next read.
 */
using UnityEngine;

public class CharPresetInfo
{
	public masquerade_netmodule.LastUseSkillMask MaskAndSkills;

	private int _cp = -1;
    public int CP
	{
		get
		{
			if (_cp != -1)
			{
				return _cp;
			}

			MaskItem_Client maskItem = GameMgr.Inst.UserInfo.GetItemMgr().GetMaskItemByID(MaskAndSkills.mMaskID);
			if (maskItem == null)
			{
				_cp = 0;
			}
			else
			{
				_cp = maskItem.CP;
			}

			for (int i = 0; i < MaskAndSkills.mActiveSkillID.Length; i++)
			{
				ActiveSkillData skData = Singleton<DataMgr>.Inst.GetActiveSkillData(MaskAndSkills.mActiveSkillID[i]);
				// An ID with no skill data adds 0 instead of failing.
				_cp += skData != null ? skData.SkillCP : 0;
			}

			for (int i = 0; i < MaskAndSkills.mPassiveSkillID.Length; i++)
			{
				PassiveSkillData skData = Singleton<DataMgr>.Inst.GetPassiveSkillData(MaskAndSkills.mPassiveSkillID[i]);
				_cp += skData != null ? skData.SkillCP : 0;
			}

			for (int i = 0, max = GameMgr.Inst.UserInfo.GetPassiveSkillCount(); i < max; i++)
			{
				_cp += GameMgr.Inst.UserInfo.GetPassiveSkillByIndex(i).Data.SkillCP;
			}

			return _cp;
		}

		set
		{
			_cp = value;
		}
    }
	
	public CharPresetInfo()
	{
        _cp = -1;
        MaskAndSkills = new masquerade_netmodule.LastUseSkillMask();
	}
}
