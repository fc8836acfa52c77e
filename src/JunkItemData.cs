/*
 * Reads one junk item row in order: index, string index, sell flag and price, then usage right and
 * item type parsed from strings, and finally the resource name. Failures are logged and swallowed.
 */
using System.IO;
using UnityEngine;

public class JunkItemData : ItemBaseData
{
	public bool IsSell;
	public int SellingGold;
	public RightOfUsing RightOfUsing;

	public JunkItemData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			IsSell = reader.ReadBoolean();
			SellingGold = reader.ReadInt32();
			RightOfUsing = Util.ParseEnum<RightOfUsing>(reader.ReadString());
			ItemType = Util.ParseEnum<ITEMTYPE>(reader.ReadString());
			ResourceName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("JunkItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
