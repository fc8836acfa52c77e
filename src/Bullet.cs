/*
 * Runs a bullet-style skill as repeated capsule sweeps in front of the owner, applying hit
 * effects, damage and status to the targets each sweep finds. Fire reads the skill data arguments
 * and starts the coroutine, which sweeps bulletCount times with a wait between sweeps and then
 * ends and recycles the skill object.
 */
using System.Collections;
using UnityEngine;

public class Bullet : BaseSkillObject
{
	protected override void Fire()
    {
        StartCoroutine(processBulletProjectile(_skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1],
                                                (int)_skillObjectData.SubSkillObject_Arg[0], _skillObjectData.SubSkillObject_Arg[1], 
                                                (_skillObjectData.SubSkillObject_Arg[2] > 0f)));
    }

    IEnumerator processBulletProjectile(float distance, float depth, int bulletCount, float interval, bool pierce)
    {
        OnStartEvent();

        // The end point is computed once from _startPos, so later sweeps keep the original line
        // even if the owner turns or moves.
        var endPos = _startPos + _ownerChar.CharTransform.forward.normalized * distance;

        for (int i = 0; i < bulletCount; ++i)
        {
            // The capsule radius is half of depth, so a depth of 2 sweeps a capsule of radius 1
            // between _startPos and endPos.
            var result = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInCapsule(_targetLayer, _startPos, endPos, depth / 2);
            if (result != null)
            {
                for (int j = 0; j < result.Count; ++j)
                {
					// Targets in the middle of a dash skill take no hit from this sweep.
					if (result[j].Obj.GetSkillMgr().IsDashSkillProcessing())
						continue;

					result[j].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx, 0f, null);
                    result[j].Obj.gameObject.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
					result[j].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetStatusFx, 0f, null);
					ApplyTargetStatus(TargetType.Enemy, result[j].Obj, 0f);

					CreateNextSkillObject(result[j].Obj, result[j].Obj.CharTransform.position);
                    OnHitEvent(result[j].Obj, 1);

                    // Caps hits per sweep by list position: with NumberOfTarget 3 the loop stops
                    // after index 2.
                    if (j >= _skillObjectData.NumberOfTarget - 1)
                        break;
                }
                    
            }
            
            // The wait also follows the last sweep, so the end events fire one interval after the
            // final hit.
            yield return new UnityEngine.WaitForSeconds(interval);
        }

        OnEndEvent();
        OnRecycle();
    }
}
