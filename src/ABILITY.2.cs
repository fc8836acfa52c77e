/// <summary>
/// Ability keys of the int-coded tables. Where a key means the same as an Ability member it takes
/// that member's number, so a cast between the two keeps the meaning; the keys that Ability lacks
/// are numbered from 700090 on.
/// </summary>
public enum ABILITY
{
	NONE = 0,
	INC_ATTACK = 700012,
	INC_ARMOR = 700017,
	INC_CRITICALHITCHANCE = 700026,
	INC_CRITICALDAMAGE = 700027,
	INC_LIFE = 700029,
	INC_RESISTFIRE = 700048,
	INC_RESISTICE = 700049,
	INC_RESISTPOISON = 700050,
	INC_RESISTELEC = 700051,
	INC_RESISTDARK = 700052,
	INC_PENETRATEDMG = 700090,
	INC_RESISTCC = 700091,
	INC_PVPATTACK = 700092,
	INC_BOSSATTACK = 700093,
	INC_CORPSATTACK = 700094,
	DEC_CRITICALHITCHANCE = 700095,
	DEC_CRITICALDAMAGE = 700096,
}
