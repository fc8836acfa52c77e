/*
 * Compares the active character's stats before and after a costume change. Init expects
 * paramList[0] to be the current CostumeData and paramList[1] the new one, and labels each side
 * with its name. For the right side it builds a fresh CharacterProperty from the active slot's
 * data and level, applies the new costume to it, and passes both properties to SetInfo. Any
 * exception, such as a bad cast or missing parameters, is logged and Init returns false.
 */
using System;
using UnityEngine;

public class UIPopupCostumeCompare : UICharacterDetailInfo
{
    #region Field
    [SerializeField]
    UILabel _leftMaskLabel = null;
    [SerializeField]
    UILabel _rightMaskLabel = null;
    #endregion Field

    #region Property
    #endregion Property

    #region Method
    #region Protected Method
    #endregion Protected Method
    #region Public Method
    #region Override Method
    public override bool Init(params System.Object[] paramList)
    {
        // The base Init runs outside the try, so its exceptions are not caught here.
        base.Init(paramList);
        try
        {
            CostumeData beforeData = (CostumeData)paramList[0];
            CostumeData afterData = (CostumeData)paramList[1];

            _leftMaskLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(beforeData.StringIndex);
            _rightMaskLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(afterData.StringIndex);

            // A separate property is built so the costume can be applied without changing the
            // active slot's own CharProp.
            CharacterProperty rightProp = new CharacterProperty(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data,
                (int)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel);
            ItemMgr.ApplyEquippedItemsToCharProp(rightProp, -1, afterData.Index);
            ItemMgr.ApplyEquippedItemsToCharProp(null, -1, beforeData.Index);
            SetInfo(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp, rightProp);
            return true;
        }

        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }
    #endregion Override Method
    #endregion Public Method
    #endregion Method

    #region Coroutine Method
    #endregion Coroutine Method

    #region MonoBehaviourSingleton
    private void OnDestroy()
    {
        // Runs the base class teardown before clearing the label references.
        destroy();

        _leftMaskLabel = null;
        _rightMaskLabel = null;
    }
    #endregion MonoBehaviourSingleton
}
