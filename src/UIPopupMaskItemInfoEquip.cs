/// <summary>
/// Mask info popup that, when a different mask instance is selected in UIPopupMask, opens
/// UIPopupMaskItemCompare for both masks.
/// </summary>
public class UIPopupMaskItemInfoEquip : UIPopupMaskItemInfo
{
	public void OnClick_Compare()
	{
		if (UIPopupMask.SelectedMaskItemClient != null && (object)_maskItemClient != (object)UIPopupMask.SelectedMaskItemClient)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMaskItemCompare", _maskItemClient, UIPopupMask.SelectedMaskItemClient);
		}
	}
}
