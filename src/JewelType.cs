/// <summary>
/// Lists jewel types from Fire (1) to Light (5); Max is 6.
/// </summary>
public enum JewelType
{
	None,
	Fire,
	IceShield,
	Poison,
	Electricity,
	Light,
	Max
}
