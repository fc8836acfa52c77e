/*
 * Shows the ability list after an item enhancement and tells the calling UI when it closes. Init
 * keeps the caller's GameObject from paramList[0] and hands the whole paramList to the ability
 * list; on exit the caller gets an onCloseEnhanceResult message before the base exit runs.
 */
using System;
using UnityEngine;

public class UIPopupItemEnhanceResult : BasePopup
{
    #region Mono
    [SerializeField]
    private UIItemAbilityList   _abilityList;

    private GameObject          _parentUI;
    private void OnDestroy() {
        _abilityList    = null;
    }

    public override bool Init( params object[] paramList ) {
        base.Init(paramList);
        try
        {
            _parentUI   = (GameObject)paramList[0];
            // The ability list receives the full paramList, including the GameObject at index 0.
            _abilityList.Init(paramList);
            return true;
        } catch(Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }
    public override void OnClick_Exit() {
        // DontRequireReceiver lets the message go out without an error when the caller has no
        // matching method.
        if (_parentUI != null)
            _parentUI.SendMessage("onCloseEnhanceResult", SendMessageOptions.DontRequireReceiver);
        base.OnClick_Exit();
    }
    #endregion
}
