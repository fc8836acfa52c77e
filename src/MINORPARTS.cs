/// <summary>
/// Equipment slots in slot order; END is the slot count.
/// </summary>
public enum MINORPARTS
{
	WEAPON = 0,
	HEAD,
	CHEST,
	LEG,
	FOOT,
	RING,
	EARRING,
	NECKLACE,
	END,
}
