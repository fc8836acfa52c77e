using UnityEngine;

/// <summary>
/// A reward row of the arena season result: the reward's name and count.
/// </summary>
public class UIArenaSeasonResultSimpleInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _lblName;

	[SerializeField]
	private UILabel _lblCount;

	public void Init(string name, int count)
	{
		_lblName.text = name;
		_lblCount.text = count.ToString();
	}
}
