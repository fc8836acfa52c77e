using UnityEngine;

/// <summary>
/// The script on a particle effect's copy, taken back to the pool with Recycle.
/// </summary>
public class EffectGameObject : MonoBehaviour
{
}
