/*
 * Shows a popup for a mask reward: the mask icon, its name, its combat power and one row per
 * reward unlock skill slot. Init expects a MaskItem_Client as the first parameter. For each
 * nonzero skill index, Init first looks the skill up among the user's own skills. Skills the user
 * owns are drawn white, and all others are drawn gray from the static table. Any exception in Init
 * is reported and turned into a false return. OnDestroy drops every widget reference.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIPopupMaskRewardSkillDetailInfo : BasePopup
{
    [SerializeField]
    private UIGameMaskItemIconInfo _maskItemIconInfo;
    [SerializeField]
    private UILabel _maskName;
    [SerializeField]
    private UILabel _lblMetaInfo;
    [SerializeField]
    private UISprite[] _maskPassiveSkills;
    [SerializeField]
    private GameObject[] _goSkillGroup;
    [SerializeField]
    private UISprite[] _sprSkillIcons;
    [SerializeField]
    private UILabel[] _lblSkillNames;
    [SerializeField]
    private UILabel[] _lblSkillDescs;
    [SerializeField]
    private UILabel[] _lblMsgs;

    /// <summary>
    /// Nulls each serialized reference and each array element. Arrays that were never assigned are
    /// skipped by the null checks.
    /// </summary>
    private void OnDestroy()
    {
        _maskItemIconInfo = null;
        _maskName = null;
        _lblMetaInfo = null;
        if (_maskPassiveSkills != null)
        {
            for (int i = 0; i < _maskPassiveSkills.Length; i++)
            {
                _maskPassiveSkills[i] = null;
            }
        }
        _maskPassiveSkills = null;
        if (_goSkillGroup != null)
        {
            for (int i = 0; i < _goSkillGroup.Length; i++)
            {
                _goSkillGroup[i] = null;
            }
        }
        _goSkillGroup = null;
        if (_sprSkillIcons != null)
        {
            for (int i = 0; i < _sprSkillIcons.Length; i++)
            {
                _sprSkillIcons[i] = null;
            }
        }
        _sprSkillIcons = null;
        if (_lblSkillNames != null)
        {
            for (int i = 0; i < _lblSkillNames.Length; i++)
            {
                _lblSkillNames[i] = null;
            }
        }
        _lblSkillNames = null;
        if (_lblSkillDescs != null)
        {
            for (int i = 0; i < _lblSkillDescs.Length; i++)
            {
                _lblSkillDescs[i] = null;
            }
        }
        _lblSkillDescs = null;
        if (_lblMsgs != null)
        {
            for (int i = 0; i < _lblMsgs.Length; i++)
            {
                _lblMsgs[i] = null;
            }
        }
        _lblMsgs = null;
    }
    

	public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        try
        {
            // A missing or wrongly typed first parameter throws here, and the catch below makes
            // Init return false. base.Init has already run by this point.
            MaskItem_Client data = (MaskItem_Client)paramList[0];

            _maskItemIconInfo.Init(gameObject, data, false, false);

            _maskName.text = Singleton<DataMgr>.Inst.GetStringNameData(data.Data.StringIndex);

            // The "#,0" format adds thousands separators, so a CP of 12345 shows as "12,345".
            _lblMetaInfo.text = data.CP.ToString("#,0");

            PassiveSkillData passiveSkillData = null;
            // The UI arrays are indexed with the same i as Reward_UnlockSkill_Index, so each array
            // needs at least that many entries. Widgets past the data length are left untouched.
            for (int i = 0; i < data.Data.Reward_UnlockSkill_Index.Length; ++i)
            {
                // A skill index of 0 marks an empty slot, so its icon and group are hidden.
                if (data.Data.Reward_UnlockSkill_Index[i] == 0)
                {
                    _maskPassiveSkills[i].gameObject.SetActive(false);
                    _goSkillGroup[i].SetActive(false);
                }
                else
                {
                    _maskPassiveSkills[i].gameObject.SetActive(true);
                    _goSkillGroup[i].SetActive(true);

                    // Support skills are checked before passive skills, and the first non-null
                    // result wins.
                    var maskPassiveSkill = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSupportSkillByID(data.Data.Reward_UnlockSkill_Index[i], true);
                    if (maskPassiveSkill == null)
                    {
                        maskPassiveSkill = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetPassiveSkillByID(data.Data.Reward_UnlockSkill_Index[i], true);
                    }

                    if (maskPassiveSkill != null)
                    {
                        _maskPassiveSkills[i].color = Color.white;
                        passiveSkillData = maskPassiveSkill.Data;
                    }
                    else
                    {
                        // Gray marks a skill the user does not have, so its data comes from the
                        // static table under the same index.
                        _maskPassiveSkills[i].color = Color.gray;
                        passiveSkillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(data.Data.Reward_UnlockSkill_Index[i]);
                    }

                    _maskPassiveSkills[i].spriteName = passiveSkillData.ResourceName;
                    _lblSkillNames[i].text = Singleton<DataMgr>.Inst.GetStringNameData(passiveSkillData.StringIndex);
                    _lblSkillDescs[i].text = Singleton<DataMgr>.Inst.GetStringDescData(passiveSkillData.UI_CurSkillInfo_StringIndex);
                    // String 102128 is used as a format whose {0} receives the 1-based slot
                    // number, so slot i = 0 gets 1.
                    _lblMsgs[i].text = Text.Str(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102128), i + 1));
                }
            }

            return true;
        }
        catch (System.Exception e)
        {
            // The exception is reported rather than rethrown, and false tells the caller that
            // setup failed.
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }
}
