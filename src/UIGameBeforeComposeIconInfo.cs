/*
 * Shows a placeholder icon for a part: a background chosen by star grade and the part's generic
 * icon, named from its enum value plus one.
 */
using UnityEngine;


public class UIGameBeforeComposeIconInfo : MonoBehaviour
{
	[SerializeField] private UISprite _sprStarGrade;
	[SerializeField] private UISprite _sprSlotIcon;


	public void Init(int starGrade, MINORPARTS partsType)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", Text.Str("icon_bg_", starGrade), ref _sprStarGrade);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("main", Text.Str("icon_item_0", (int) partsType + 1), ref _sprSlotIcon);
	}
}
