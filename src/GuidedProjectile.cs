using System.Collections;
using UnityEngine;

/// <summary>
/// A skill object whose shots fly to their targets: each turns toward its target by a rate between
/// the data's curve rates, hits it once within range, and flies straight on when it has none, until
/// it has gone its distance.
/// </summary>
public abstract class GuidedProjectile : BaseSkillObject
{
	protected void FireGuidedProjectile(GuidedProjectileData data)
	{
		StartCoroutine(processGuidedProjectile(data));
	}

	IEnumerator processGuidedProjectile(GuidedProjectileData data)
	{
		Transform shot = data.projectileObj.transform;
		playAnim(data.projectileObj, data.spawnAnim);
		playAnim(data.projectileObj, data.walkAnim);

		float curveRate = Singleton<RandomNumber>.Inst.NextFloat(data.minCurveRate, data.maxCurveRate);
		Vector3 dir = (_ownerChar.CharTransform.forward + Vector3.up).normalized;
		float travelled = 0f;
		CommonChar hit = null;
		while (travelled < data.distance)
		{
			CommonChar target = data.target;
			if (target != null && !target.IsDead())
			{
				Vector3 toTarget = target.CharTransform.position - shot.position;
				if (toTarget.magnitude <= data.range)
				{
					hit = target;
					break;
				}
				dir = Vector3.Lerp(dir, toTarget.normalized, curveRate).normalized;
			}

			float step = data.velocity * Time.deltaTime;
			Vector3 pos = shot.position + dir * step;
			if (data.isMoveOnGround)
				pos.y = 0f;
			shot.position = pos;
			travelled += step;
			yield return null;
		}

		playAnim(data.projectileObj, data.endAnim);
		if (hit != null)
		{
			hit.gameObject.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
			OnHitEvent(hit, 1);
		}
		if (data.deleHit != null)
			data.deleHit(hit);
	}

	static void playAnim(GameObject go, string animName)
	{
		Animation anim = go.GetComponent<Animation>();
		if (anim != null && !string.IsNullOrEmpty(animName))
			anim.Play(animName);
	}
}
