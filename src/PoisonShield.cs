/*
 * Runs a timed poison-aura skill that wraps its owner in a stack of shield effects which absorb
 * hits and flash before they expire. Fire builds the shields from the skill arguments and starts
 * the process coroutine. Each frame, the coroutine damages enemies near the owner until the time
 * runs out or every shield is broken. DelegateDamageToShield is hooked into the owner's
 * DamagedEvent and removes one shield per absorbed hit. The shared _shieldCount therefore drives
 * the loop exit, the damage divisor and the final explosion, which fires only if a shield survives
 * to the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonShield : BaseSkillObject
{
    /// <summary>
    /// Holds one particle per shield, created in CreateShield and destroyed in RemoveShield; the
    /// array is allocated only on the first CreateShield call and reused afterwards.
    /// </summary>
    private EffectGameObject[] _shieldEffects;
    /// <summary>
    /// Shield count at creation, used as the base of the damage divisor and as the offset into
    /// ExtraFXs for break effects.
    /// </summary>
    private int    _maxShieldCount;
    /// <summary>
    /// Shields still standing; decremented only by DelegateDamageToShield.
    /// </summary>
    private int    _shieldCount;
    
    protected override void Fire()
    {
        // Shields must exist before the coroutine starts, because its loop exits as soon as
        // _shieldCount is zero or less.
        CreateShield((int)_skillObjectData.SkillObject_Arg[4]);
        _dmgInfo.ImpossibleDamaged = true;
        // Arg[0..3] are duration, poison range, damage interval and explosion rate;
        // SubSkillObject_Arg[0..3] are debuff range and the three flashing timings.
        StartCoroutine(process(_skillObjectData.SkillObject_Arg[0], _skillObjectData.SkillObject_Arg[1], _skillObjectData.SkillObject_Arg[2], _skillObjectData.SkillObject_Arg[3],
                               _skillObjectData.SubSkillObject_Arg[0], _skillObjectData.SubSkillObject_Arg[1], _skillObjectData.SubSkillObject_Arg[2], _skillObjectData.SubSkillObject_Arg[3]));
    }

    private IEnumerator process(float durationTime, float poisonRange, float dmgInterval, float explosionDmgRate, float debuffRange, float flashesTime, float flashesInterval, float flashesIntervalRatio)
    {
        OnStartEvent();
        
        MonoBehaviourSingleton<InGameUIHandler>.Inst.SetSkillFiringTime(_skillObjectData.SkillObjectType, durationTime);

        _ownerChar.SetStatusSpecial(Status.SUPERARMOR, durationTime);

        float resetDmgTime = dmgInterval;
        // The base rate is kept because _dmgInfo.SkillDmgRate is overwritten on every hit with a
        // value scaled by broken shields.
        float originSkillDmgRate = _dmgInfo.SkillDmgRate;
        float restFlashesTime = flashesInterval;
        bool flashesOn = true;
        // Targets already hit in the current damage interval, so each one takes aura damage at
        // most once per interval.
        List<CommonChar> damagedList = new List<CommonChar>();

        while (durationTime > 0.0f)
        {
            durationTime -= Time.deltaTime;

            // Breaking the last shield ends the aura early, which skips the explosion further
            // down.
            if (_shieldCount <= 0)
                break;

            List<TargetInfo> targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _ownerChar.CharTransform.position, poisonRange);
            if (targetList != null)
            {
                // NumberOfTarget limits how many entries of the range list are scanned, and
                // entries already in damagedList still use up those slots.
                for (int i = 0; i < targetList.Count && i < _skillObjectData.NumberOfTarget; ++i)
                {
                    if (damagedList.Contains(targetList[i].Obj))
                        continue;

                    targetList[i].Obj.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx, dmgInterval);
                    // The divisor grows as shields break: with 3 shields, all intact divides by 1,
                    // and one left divides by 3.
                    _dmgInfo.SkillDmgRate = originSkillDmgRate / (_maxShieldCount - _shieldCount + 1);
                    targetList[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
                    ApplyTargetStatus(TargetType.Enemy, targetList[i].Obj);
                    OnHitEvent(targetList[i].Obj);
                    damagedList.Add(targetList[i].Obj);
                }
            }

            resetDmgTime -= Time.deltaTime;
            // When the interval elapses the list is emptied, so targets still in range can be hit
            // again.
            if (resetDmgTime <= 0.0f)
            {
                damagedList.Clear();
                resetDmgTime = dmgInterval;
            }

            // Flashing starts only in the last flashesTime seconds; each toggle shortens the next
            // wait by flashesIntervalRatio, never below that ratio.
            if (durationTime <= flashesTime)
            {
                if (restFlashesTime > 0.0f)
                {
                    restFlashesTime -= Time.deltaTime;
                }
                else
                {
                    flashesOn = !flashesOn;
                    flashesInterval -= flashesIntervalRatio;
                    // Example: interval 0.5 and ratio 0.1 give waits of 0.5, 0.4, 0.3, 0.2, 0.1,
                    // then 0.1 from then on.
                    restFlashesTime = Mathf.Max(flashesInterval, flashesIntervalRatio);

                    for (int i = 0; i < _shieldEffects.Length; ++i)
                        _shieldEffects[i].gameObject.SetActive(flashesOn);
                }
            }

            yield return null;
        }

        // durationTime is still positive here when the loop ended because every shield broke.
        MonoBehaviourSingleton<InGameUIHandler>.Inst.SetSkillFiringTime(_skillObjectData.SkillObjectType, durationTime, false);

        RemoveShield();

        // Shields remaining means the duration ran out rather than the shield being broken, so an
        // explosion is played on every target in debuffRange.
        if (_shieldCount > 0)
        {
            _ownerChar.GetActionMgr().PlayFXStuff(_fxData.FirstFX);
            List<TargetInfo> targetList = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _ownerChar.CharTransform.position, debuffRange);
            if (targetList != null)
            {
                for (int i = 0; i < targetList.Count; ++i)
                {
                    // The explosion uses the same divisor as the aura, so each shield broken
                    // weakens it.
                    _dmgInfo.SkillDmgRate = explosionDmgRate / (_maxShieldCount - _shieldCount + 1);
                    targetList[i].Obj.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);

                    // Each exploded target also spawns the next skill object at its position.
                    CreateNextSkillObject(targetList[i].Obj, targetList[i].Obj.CharTransform.position);
                }
            }
        }

        OnEndEvent();
        // OnRecycle comes last, after the shields are removed and the event handler is unhooked.
        OnRecycle();
    }

    private void CreateShield(int shieldCount)
    {
        // With zero or fewer shields nothing is created and no damage handler is attached.
        if (shieldCount <= 0)
            return;

        _maxShieldCount = shieldCount;
        _shieldCount    = _maxShieldCount;

        if (_shieldEffects == null)
        {
            _shieldEffects = new EffectGameObject[_shieldCount];
        }
            
        for (int i = 0; i < _shieldCount; ++i)
        {
            // Shield i uses the first FX of ExtraFXs[i], so ExtraFXs needs at least shieldCount
            // entries here and shieldCount more for break effects.
            _shieldEffects[i] = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(_fxData.ExtraFXs[i].Fx[0].ParticleObj, _ownerChar.CharTransform.position, Quaternion.identity, _ownerChar);
            _shieldEffects[i].CheckRotation();
            // Parenting to the owner's transform makes the shields follow the character.
            _shieldEffects[i].transform.parent = _ownerChar.CharTransform;
            _shieldEffects[i].gameObject.SetActive(true);
        }

        // From here every hit on the owner passes through DelegateDamageToShield until
        // RemoveShield unhooks it.
        _ownerChar.DamagedEvent += DelegateDamageToShield;
    }

    private void RemoveShield()
    {
        for (int i = 0; i < _shieldEffects.Length; ++i)
        {
            // Scale is reset to one before destruction, presumably so a reused particle does not
            // keep a modified scale.
            _shieldEffects[i].transform.localScale = Vector3.one;
            _shieldEffects[i].DestructParticle();
        }

        _ownerChar.DamagedEvent -= DelegateDamageToShield;
    }

    /// <summary>
    /// Returns true without consuming a shield when none remain or the hit is damage over time.
    /// Returns false, still without consuming one, while the owner is invincible. Otherwise it
    /// breaks the topmost shield and returns false.
    /// </summary>
    private bool DelegateDamageToShield(DamageInfo info)
    {
        if (_shieldEffects == null || _shieldEffects.Length <= 0 ||
            _shieldCount <= 0 || info.IsDotDamage)
            return true;

        if (GlobalFunction.IsStatus(_ownerChar.CurStatus, Status.INVINCIBLE))
            return false;

        // Shields break from the highest index down, so the effect hidden is the one at the new
        // count.
        --_shieldCount;

        _shieldEffects[_shieldCount].gameObject.SetActive(false);
        // Example: with 3 shields, the first hit leaves a count of 2, hides effect 2 and plays
        // ExtraFXs[5].
        _ownerChar.GetActionMgr().PlayFXStuff(_fxData.ExtraFXs[_maxShieldCount + _shieldCount]);

        return false;
    }
}
