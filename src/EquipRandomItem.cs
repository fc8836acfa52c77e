/*
 * On click, builds an item from a random entry of the first InvDatabase list, with random quality
 * and level, and equips it on the assigned InvEquipment; nothing happens without equipment or
 * items.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	private void OnClick()
	{
		if (!(equipment == null))
		{
			System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;
			if (items.Count != 0)
			{
				// Quality ranges over 0 to 11 because the upper bound is exclusive.
				int num = 12;
				int num2 = Random.Range(0, items.Count);
				InvBaseItem invBaseItem = items[num2];
				InvGameItem invGameItem = new InvGameItem(num2, invBaseItem);
				invGameItem.quality = (InvGameItem.Quality)Random.Range(0, num);
				invGameItem.itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel);
				equipment.Equip(invGameItem);
			}
		}
	}
}
