using UnityEngine;

/// <summary>
/// A skill of a character in battle.
/// </summary>
public class SkillComp : MonoBehaviour
{
}
