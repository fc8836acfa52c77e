/*
 * Badge values: NONE is 0, and HOT and NEW follow as 1 and 2.
 */
namespace masquerade
{
	public enum SHOPBADGE
	{
		NONE = 0,
		HOT,
		NEW,
	}
}
