/// <summary>
/// Numbers country codes explicitly from kr = 1 to vn = 13; Max then takes 14.
/// </summary>
public enum CountryType
{
	None = 0,
	kr = 1,
	us = 2,
	cn = 3,
	jp = 4,
	es = 5,
	fr = 6,
	id = 7,
	my = 8,
	pt = 9,
	ru = 10,
	th = 11,
	tw = 12,
	vn = 13,
	Max
}
