/*
 * On Start, equips each item listed in itemIDs on this object's InvEquipment, adding one if
 * absent, with a random quality and level, then removes itself so it runs only once.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	private void Start()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment invEquipment = GetComponent<InvEquipment>();
			if (invEquipment == null)
			{
				invEquipment = base.gameObject.AddComponent<InvEquipment>();
			}
			// Quality is drawn from 0 to 11, since the int overload of Random.Range excludes its
			// upper bound; IDs not found in InvDatabase are only logged.
			int num = 12;
			int num2 = 0;
			int num3 = itemIDs.Length;
			while (num2 < num3)
			{
				int num4 = itemIDs[num2];
				InvBaseItem invBaseItem = InvDatabase.FindByID(num4);
				if (invBaseItem != null)
				{
					InvGameItem invGameItem = new InvGameItem(num4, invBaseItem);
					invGameItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, num);
					invGameItem.itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel);
					invEquipment.Equip(invGameItem);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + num4);
				}
				num2++;
			}
		}
		// Runs even when itemIDs is null or empty.
		UnityEngine.Object.Destroy(this);
	}
}
