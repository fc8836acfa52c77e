using UnityEngine;

/// <summary>
/// A character in battle.
/// </summary>
public class CommonChar : MonoBehaviour
{
}
