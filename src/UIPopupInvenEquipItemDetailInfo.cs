/*
 * Inventory version of the equipment detail popup whose close and equip buttons shut both the
 * plain and the inventory detail popups.
 */
using UnityEngine;

public class UIPopupInvenEquipItemDetailInfo : UIPopupEquipItemDetailInfo
{
    public void OnClick_Close() {
        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.EquipItemDetailInfo);
        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.InvenEquipItemDetailInfo);
    }
    public void OnClick_EquipItemInInven() {
        // Equips through the inherited handler first, then closes both detail popups.
        OnClick_EquipItem();
        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.EquipItemDetailInfo);
        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.InvenEquipItemDetailInfo);
    }
}
