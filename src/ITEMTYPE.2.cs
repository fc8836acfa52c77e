/// <summary>
/// Item kinds of the int-coded tables. The number is the leading digit of an item id
/// (GlobalFunction.GetItemType), and the kinds ItemType also has keep its numbers, so a cast between
/// the two keeps the meaning.
/// </summary>
public enum ITEMTYPE
{
	NONE = 0,
	EQUIPMENT = 1,
	MASK = 2,
	SKIN = 3,
	SPIRIT = 4,
	JEWEL = 5,
	MATERIAL = 6,
	GOODS = 7,
	JUNK = 8,
	GOLD = 10,
	POWERUPMATERIAL = 13,
	STARUPMATERIAL = 14,
	DRILLINGTOOL = 15,
	MASKPIECE = 16,
	METEORPOWDER = 17,
	EVENT_MONEY = 18,
	Max = 19,
}
