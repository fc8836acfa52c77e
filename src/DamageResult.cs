/*
 * Holds Calculate's outputs: critical flag and final damage.
 */
using UnityEngine;

public class DamageResult
{
	public bool IsCritical;
	public float FinalDamage;
}
