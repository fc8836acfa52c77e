/// <summary>
/// Lists when an item drops, on Death or on Hit; Max is 3.
/// </summary>
public enum ItemDropCondition
{
	None,
	Death,
	Hit,
	Max
}
