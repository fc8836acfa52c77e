/*
 * Loads one skin item record from a binary reader into its own and ItemBaseData fields; if a read
 * fails, the error is logged and the later fields keep their previous values.
 */
using System.IO;
using UnityEngine;

public class SkinItemData : ItemBaseData
{
	public bool IsSell;
	public int SellingGold;
	public RightOfUsing RightOfUsing;
	public int Owner_MaskIndex;
	public string MaterialName;

	public SkinItemData()
	{
	}

	/// <summary>
	/// Same prefix as junk items, then an owner mask and a material name after ResourceName.
	/// </summary>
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
			// The owner mask comes before ResourceName in the stream, so it must be read at this
			// point even though it is declared elsewhere.
			Owner_MaskIndex = reader.ReadInt32();
			ResourceName = reader.ReadString();
			MaterialName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("SkinItemData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
