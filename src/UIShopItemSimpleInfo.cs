using UnityEngine;

/// <summary>
/// Row of the package contents popup (UIPopupShopPackItemInfo): one product's icon and its name
/// with the amount.
/// </summary>
public class UIShopItemSimpleInfo : MonoBehaviour
{
	[SerializeField] private UISprite _sprIcon = null;
	[SerializeField] private UILabel _lblName = null;

	public bool Init(string atlasName, string spriteName, string name)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(atlasName, spriteName, ref _sprIcon);
		_lblName.text = name;
		return true;
	}
}
