using UnityEngine;

/// <summary>
/// A page of the tutorial. Only the type of the root a tutorial step starts from
/// (ExceptionActionByCondition.RootType) is named in this code.
/// </summary>
public class UITutorialPageInfo : MonoBehaviour
{
	public enum RootType
	{
	}
}
