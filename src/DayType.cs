/// <summary>
/// Lists the weekdays Monday (0) through Sunday (6), followed by Max (7).
/// </summary>
public enum DayType
{
	Mon,
	Tue,
	Wed,
	Thu,
	Fri,
	Sat,
	Sun,
	Max
};
