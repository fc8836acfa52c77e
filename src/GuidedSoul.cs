/*
 * Launches the owner's stacked soul objects one at a time as guided projectiles at targets around
 * the start position. It waits until each launched soul reports a hit, then ends the skill and
 * recycles the souls. Fire does nothing unless the owner stacks souls. process takes every soul
 * from the owner's list and empties that list, and _soulCount counts down through delegate_Hit and
 * through skipped null entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 유도탄 ( 히사메용 스택필요 )

public class GuidedSoul : GuidedProjectile
{
    List<TargetInfo> _targetList = null;

    int _soulCount = 0;

    protected override void Fire()
    {
        if (!_ownerChar.IsStackSoul)
            return;
        
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1]
                                , _skillObjectData.SkillObject_Arg[2], _skillObjectData.SkillObject_Arg[3]
                                , _skillObjectData.SkillObject_Arg[4], (_skillObjectData.SubSkillObject_Arg[0] > 0f)
                                , _skillObjectData.SubSkillObject_Arg[1]));
    }

	IEnumerator process(float velocity, float distance, float range, float minCurveRate, float maxCurveRate, bool isMoveOnGround, float interval)
	{
        // Targets are gathered once; later launches only prune dead ones from this list.
        _targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _startPos, distance);

        var stackSoulList = new List<StackSoul>();
        for (int i = 0; i < _ownerChar.StackSoulList.Count; ++i)
        {
            // Clearing IsFollow ends the soul's follow loop so the guided projectile code can move
            // it.
            _ownerChar.StackSoulList[i].IsFollow = false;
            stackSoulList.Add(_ownerChar.StackSoulList[i]);
        }
        // The owner's list is emptied, so this skill now holds the souls and recycles them at the
        // end.
        _ownerChar.StackSoulList.Clear();
        
        _soulCount = stackSoulList.Count;
        
        int nextTargetIndex = 0;
        CommonChar curTarget = null;
        for (var index = 0; index < stackSoulList.Count; index++)
        {
            if (stackSoulList[index] == null)
            {
                --_soulCount;
                continue;
            }

            curTarget = null;
            if (_targetList != null && _targetList.Count > 0)
            {
                // Dead targets are pruned before each launch, and targets are cycled: 3 live
                // targets and 5 souls give indices 0, 1, 2, 0, 1.
                _targetList.RemoveAll(target => target.Obj.IsDead());
                if (_targetList.Count > 0)
                    curTarget = _targetList[nextTargetIndex % _targetList.Count].Obj;
            }
            
            var guidedProjectileData = new GuidedProjectileData();
            guidedProjectileData.projectileObj = stackSoulList[index].gameObject;
            // With no live target left, the soul is still launched with a null target.
            guidedProjectileData.target = curTarget;
            guidedProjectileData.velocity = velocity;
            guidedProjectileData.distance = distance;
            guidedProjectileData.range = range;
            guidedProjectileData.minCurveRate = minCurveRate;
            guidedProjectileData.maxCurveRate = maxCurveRate;
            guidedProjectileData.isMoveOnGround = isMoveOnGround;
            guidedProjectileData.spawnAnim = _fxData.MeshAnimStuff.FirstAnimName;
            guidedProjectileData.walkAnim = _fxData.MeshAnimStuff.SecondAnimName;
            guidedProjectileData.endAnim = _fxData.MeshAnimStuff.ThirdAnimName;
            guidedProjectileData.deleHit = delegate_Hit;
            
            FireGuidedProjectile(guidedProjectileData);
            nextTargetIndex++;
            
            yield return new WaitForSeconds(interval);
        }
        // Waits for one hit callback per launched orb; null entries are counted off when skipped.
        while (_soulCount > 0)
            yield return null;

        OnEndEvent();

        for (int i = 0; i < stackSoulList.Count; i++)
        {
            if (stackSoulList[i] != null)
            {
                stackSoulList[i].gameObject.Recycle();
            }
        }

        OnRecycle();
	}

    /// <summary>
    /// Only counts hits down; the target is not used.
    /// </summary>
    void delegate_Hit(CommonChar target)
    {
        --_soulCount;
    }
}
