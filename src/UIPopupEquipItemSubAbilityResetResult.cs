/*
 * Shows the outcome of a sub ability reset by comparing the lists before and after. Init takes
 * both lists from paramList and fills one slot per new entry, coloring its value red when it
 * differs from the old entry with the same ID and white when it matches; slots past the new list
 * are hidden.
 */
using System;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIPopupEquipItemSubAbilityResetResult : BasePopup
{
    #region Mono
    [SerializeField]
    private UIGameAbilitySimpleInfo[]   _subAbilityInfos;
    /// <summary>
    /// Clears the widget references on destroy.
    /// </summary>
    private void OnDestroy() {
        for (int loop = 0; loop < _subAbilityInfos.Length; ++loop) {
            _subAbilityInfos[loop]  = null;
        }
        _subAbilityInfos    = null;
    }
    public override bool Init( params object[] paramList ) {
        base.Init(paramList);
        try {
            _isFakePage = false;
            // paramList[0] is the old list and paramList[1] the new one; a wrong type throws and
            // the catch returns false.
            List<masquerade_netmodule.ItemSubAbility> beforeSubAbilities = (List<masquerade_netmodule.ItemSubAbility>)paramList[0];
            List<masquerade_netmodule.ItemSubAbility> afterSubAbilities  = (List<masquerade_netmodule.ItemSubAbility>)paramList[1];

            masquerade_netmodule.ItemSubAbility findSubAbility  = null;
            for (int loop = 0; loop < afterSubAbilities.Count; ++loop) {
                _subAbilityInfos[loop].gameObject.SetActive(true);
                // Old entries are matched by sub ability ID, not by slot position.
                findSubAbility  = beforeSubAbilities.Find(abil => {
                    return abil.subAbilityID == afterSubAbilities[loop].subAbilityID;
                });
                if (findSubAbility != null) {
                    SubAbilityData subAbility = Singleton<DataMgr>.Inst.GetSubAbilityData(findSubAbility.subAbilityID);
                    // Red marks a changed value, white an unchanged one.
                    _subAbilityInfos[loop].Init(subAbility.StructAbilityGroup.Ability_Type, afterSubAbilities[loop].ability_value,
                                                findSubAbility.ability_value == afterSubAbilities[loop].ability_value ? Color.white : Color.red);
                }
                else {
                    // An ID absent from the old list has nothing to compare against, so in this
                    // branch the value is red.
                    SubAbilityData subAbility   = Singleton<DataMgr>.Inst.GetSubAbilityData(afterSubAbilities[loop].subAbilityID);
                    _subAbilityInfos[loop].Init(subAbility.StructAbilityGroup.Ability_Type, afterSubAbilities[loop].ability_value, Color.red);
                }
            }
            // Hiding starts after the new list's count, so slots past it are hidden.
            for (int loop = afterSubAbilities.Count; loop < _subAbilityInfos.Length; ++loop) {
                _subAbilityInfos[loop].gameObject.SetActive(false);
            }
            return true;
        } catch(Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }
    public override void OnClick_Exit() {
        base.OnClick_Exit();
    }
    #endregion
}
