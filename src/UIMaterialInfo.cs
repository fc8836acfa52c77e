using UnityEngine;

/// <summary>
/// The material an action spends: its icon and how many the player holds of how many it needs,
/// e.g. "3/2", in red while the player holds fewer.
/// </summary>
public class UIMaterialInfo : MonoBehaviour
{
	[SerializeField] private UIBaseItemIconInfo _itemIconInfo;
	[SerializeField] private UILabel _lblCount;

	public void Init(int itemID, int needCount, int haveCount)
	{
		_itemIconInfo.InitByDataID(itemID);
		_lblCount.text = Text.Str(haveCount < needCount ? "[FF0000]" : "[FFFFFF]", haveCount, "/", needCount, "[-]");
	}
}
