/// <summary>
/// Lists link targets, app (0) and web (1), followed by Max (2).
/// </summary>
public enum LinkType
{
	app,
	web,
	Max
}
