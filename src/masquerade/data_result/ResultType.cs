namespace masquerade.data_result
{
	// Outcome of a battle as the end requests send it: 0 lost, 1 won.
	public enum ResultType
	{
		Lose = 0,
		Win = 1,
	}
}
