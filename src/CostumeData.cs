/*
 * A costume row of the game data, read from a BinaryReader in fixed field order: kind, class, shop
 * badge and resource name, then the price and ability groups. DataMgr keeps the rows in a list,
 * filtered by class in GetCostumeDataListSelectClass, and in a map by Index for GetCostumeData and
 * GetCostumResource.
 */
using System;
using System.IO;

public class CostumeData
{
	public int Index;
	public int StringIndex;
	/// <summary>
	/// Cast from an Int32; the row's other enums are read the same way.
	/// </summary>
	public COSTUMETYPE Type;
	public CharacterClass CharacterClass;
	public int ProductRank;
	public masquerade.SHOPBADGE ShopBadge;
	public string ResourceName;
	public struct PRICEGROUP
	{
		public CURRENCY Currency;
		public int PriceValue;
	}
	/// <summary>
	/// After a full Read it holds two entries, whatever the row needs.
	/// </summary>
	public PRICEGROUP[] StructPRICEGROUP;
	public struct MAINABILITYGROUP
	{
		public ABILITY MainAbility_Type;
		public float MainAbility_Value;
	}
	public MAINABILITYGROUP[] StructMAINABILITYGROUP;
	public struct SUBABILITYGROUP
	{
		public ABILITY SubAbility_Type;
		public float SubAbility_Value;
	}
	public SUBABILITYGROUP[] StructSUBABILITYGROUP;

	/// <summary>
	/// No field carries a tag or length, so each read must follow the writer's order byte for byte.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			Type = (COSTUMETYPE)reader.ReadInt32();
			CharacterClass = (CharacterClass)reader.ReadInt32();
			ProductRank = reader.ReadInt32();
			ShopBadge = (masquerade.SHOPBADGE)reader.ReadInt32();
			ResourceName = reader.ReadString();
			// Two prices (a costume may be sold for either), then attack, armor and life as the
			// three main abilities, then three sub abilities.
			StructPRICEGROUP = new PRICEGROUP[2];
			for (int i = 0; i < 2; i++)
			{
				StructPRICEGROUP[i].Currency = (CURRENCY)reader.ReadInt32();
				StructPRICEGROUP[i].PriceValue = reader.ReadInt32();
			}
			StructMAINABILITYGROUP = new MAINABILITYGROUP[3];
			for (int i = 0; i < 3; i++)
			{
				StructMAINABILITYGROUP[i].MainAbility_Type = (ABILITY)reader.ReadInt32();
				StructMAINABILITYGROUP[i].MainAbility_Value = reader.ReadSingle();
			}
			StructSUBABILITYGROUP = new SUBABILITYGROUP[3];
			for (int i = 0; i < 3; i++)
			{
				StructSUBABILITYGROUP[i].SubAbility_Type = (ABILITY)reader.ReadInt32();
				StructSUBABILITYGROUP[i].SubAbility_Value = reader.ReadSingle();
			}
		}
		catch (Exception ex)
		{
		}
	}
}
