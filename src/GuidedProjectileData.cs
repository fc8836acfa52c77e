using System;
using UnityEngine;

/// <summary>
/// One guided shot: the object that flies, its target (none: it flies straight), how it moves, its
/// animations and what to call when it lands.
/// </summary>
public class GuidedProjectileData
{
	public GameObject projectileObj;
	public CommonChar target;
	public float velocity;
	public float distance;
	public float range;
	public float minCurveRate;
	public float maxCurveRate;
	public bool isMoveOnGround;
	public string spawnAnim;
	public string walkAnim;
	public string endAnim;
	public Action<CommonChar> deleHit;
}
