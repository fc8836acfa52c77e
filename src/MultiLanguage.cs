using UnityEngine;

/// <summary>
/// One language of the chat's language picker and whether its lines are asked for.
/// </summary>
public class MultiLanguage
{
	public SystemLanguage SystemLanguage;
	public bool IsOn;
}
