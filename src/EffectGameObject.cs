using UnityEngine;

/// <summary>
/// The script on a particle effect's copy, taken back to the pool with Recycle.
/// </summary>
public class EffectGameObject : MonoBehaviour
{
	Quaternion _prefabRotation = Quaternion.identity;

	void Awake()
	{
		_prefabRotation = transform.localRotation;
	}

	/// <summary>
	/// Keeps the rotation that the effect's prefab has, whatever it was placed with.
	/// </summary>
	public void CheckRotation()
	{
		transform.localRotation = _prefabRotation;
	}

	public void DestructParticle()
	{
		gameObject.Recycle();
	}
}
