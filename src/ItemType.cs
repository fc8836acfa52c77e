/// <summary>
/// Lists item types; None is 0, DrillingTool is 15 and Max is 16.
/// </summary>
public enum ItemType
{
	None,
	Equipment,
	Mask,
	Skin,
	Spirit,
	Jewel,
	Material,
	Goods,
	Junk,
	Chest,
	Gold,
	Ruby,
	ActionPoint,
	PowerUpMaterial,
	StarUpMaterial,
	DrillingTool,
	Max
}
