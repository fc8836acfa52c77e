/// <summary>
/// Lists element types; None is 0, Dark is 6 and Max is 7.
/// </summary>
public enum ElementType
{
	None,
	Fire,
	Ice,
	Poison,
	Electricity,
	Light,
	Dark,
	Max
}
