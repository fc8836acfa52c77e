/// <summary>
/// The item tabs of the inventory and of the equipment screens that list materials from it.
/// </summary>
public enum InventoryTabType
{
	Weapon,
	Armor,
	Accessory,
	Consumable,
}
