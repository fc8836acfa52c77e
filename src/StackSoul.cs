/*
 * Moves a soul orb from a dead character along a curve to a point near a target character, then
 * keeps it drifting toward an orbit point around that target. Awake loads the particle child, or
 * destroys the object if none is assigned. Init randomizes the curve time, follow speed and arc
 * height, then starts processStart, which runs the arc and hands off to processFollow. SetIndex
 * chooses the orb's angular slot from the orb count, and the follow loop runs until another object
 * clears IsFollow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StackSoul : MonoBehaviour
{
    #region Private
	EffectGameObject _goParticle = null;

    Transform _transform = null;
    CommonChar _targetChar = null;

    Vector3 _originPos = Vector3.zero;
    Vector3 _targetPos = Vector3.zero;
    
    float _elapsedTime = 0f;
    Vector3 _calcPoint = Vector3.zero;

    Vector3 _targetDir = Vector3.zero;
    float _fllowSpeed = 2f;

    float _targetHeightY = 0f;

    float _curveDuration = 0.5f;
	float _angle = 0;

	/// <summary>
	/// Angles as fractions of a full turn, one array per orb count, indexed by the orb's slot in
	/// SetIndex.
	/// </summary>
	float[] oneObj = { 0.25f };
	float[] twoObj = { 0.25f, 0.75f };
	float[] threeObj = { 0.125f, 0.375f, 0.75f };
	float[] fourObj = { 0.125f, 0.375f, 0.625f, 0.875f };
	float[] fiveObj = { 0.125f, 0.25f, 0.375f, 0.625f, 0.875f };
	float[] sixObj = { 0.125f, 0.25f, 0.375f, 0.625f, 0.75f, 0.875f };
	float[] sevenObj = { 0.125f, 0.25f, 0.375f, 0.5f, 0.625f, 0.75f, 0.875f };
	float[] eightObj = { 0.125f, 0.25f, 0.375f, 0.5f, 0.625f, 0.75f, 0.875f, 0.0f };

    #endregion

    #region Public
    public GameObject ParticleObj;

    [HideInInspector]
    public int Index = 0;

    [HideInInspector]
    public bool IsFollow = true;

    public float CurveDuration = 0.5f;
    public float CurveHeight = 5f;
    public float TargetHeightRate = 0.7f;
    #endregion

    #region MonoBehaviour Functions
    void Awake()
	{
        if (ParticleObj == null)
        {
            UnityEngine.Debug.Log("##[Error] StackSoul Is No ParticleObj.");
            Destroy(this.gameObject);
            return;
        }

		loadParticle(ref _goParticle, ParticleObj);
	}
	#endregion

    #region Functions
    public void Init(CommonChar deathChar, CommonChar targetChar)
    {
        _transform = transform;

        // Arc time is scaled by 0.9 to 1.1, and the follow speed is random in 1 to 6.
        _curveDuration = CurveDuration * Singleton<RandomNumber>.Inst.NextFloat(0.9f, 1.1f);

        _fllowSpeed = Singleton<RandomNumber>.Inst.NextFloat(1f, 6f);

        _originPos = deathChar.CharTransform.position;
        // The height is set from the dead character's collider height, not added to its position.
        _originPos.y = deathChar.CharCollider.size.y * TargetHeightRate;

        _targetChar = targetChar;

        float distanceLen = Vector3.Distance(_originPos, _targetChar.CharTransform.position) * 0.5f;

        _targetDir = _targetChar.CharTransform.position - _originPos;
        _targetDir.Normalize();

        // The arc ends halfway to the target, capped at 3 units: 10 units apart gives 3, and 4
        // apart gives 2.
        _targetPos = _originPos + _targetDir * (distanceLen > 3f ? 3f : distanceLen);

        _targetHeightY = _targetChar.CharCollider.size.y * TargetHeightRate;
        _targetPos.y = _targetHeightY;

        _calcPoint = _originPos;
        // The middle control point is raised by CurveHeight plus or minus 1, which is 4 to 6 by
        // default.
        _calcPoint.y += Singleton<RandomNumber>.Inst.NextFloat(CurveHeight - 1f, CurveHeight + 1f);

        StartCoroutine(processStart());
    }

    public void SetIndex(int maxCount, int index)
    {
        // index must be below maxCount; counts outside 1 to 8 leave _angle unchanged, and counts 1
        // to 4 add up to plus or minus 0.0625 turn of jitter.
        Index = index;

        switch(maxCount)
        {
            case 1:
                _angle = oneObj[index];
                _angle += Singleton<RandomNumber>.Inst.NextFloat(-0.0625f, 0.0625f);
                if (Singleton<RandomNumber>.Inst.Next(0, 1) == 1)
                    _angle *= -1;
                break;
            case 2:
                _angle = twoObj[index];
                _angle += Singleton<RandomNumber>.Inst.NextFloat(-0.0625f, 0.0625f);
                break;
            case 3:
                _angle = threeObj[index];
                _angle += Singleton<RandomNumber>.Inst.NextFloat(-0.0625f, 0.0625f);
                break;
            case 4:
                _angle = fourObj[index];
                _angle += Singleton<RandomNumber>.Inst.NextFloat(-0.0625f, 0.0625f);
                break;
            case 5:
                _angle = fiveObj[index];
                break;
            case 6:
                _angle = sixObj[index];
                break;
            case 7:
                _angle = sevenObj[index];
                break;
            case 8:
                _angle = eightObj[index];
                break;
        }
    }

	void checkTargetPos(int index)
	{
		// Turns _angle plus an eighth turn into an offset on an ellipse sized by the target's
		// collider: _angle 0.25 gives 135 degrees, so x is about -0.707 times size.x.
		_targetPos.x = Mathf.Cos(Mathf.PI * 2f * (0.125f + _angle)) * _targetChar.CharCollider.size.x;
		_targetPos.z = Mathf.Sin(Mathf.PI * 2f * (0.125f + _angle)) * _targetChar.CharCollider.size.z;
		// After this _targetPos is an offset from the target's position, which processFollow adds
		// back.
		_targetPos.y = _targetHeightY;
	}

    IEnumerator processStart()
    {
        _elapsedTime = 0f;

        // The arc stops at 0.9 of the curve before following takes over, so 0.45s with a curve
        // time of 0.5.
        while (_elapsedTime < 0.9f)
        {
            // 현재 위치점을 보간해준다.
            _transform.position = Util.Bezier3(_originPos, _calcPoint, _targetPos, _elapsedTime);

            yield return null;
            _elapsedTime += Time.deltaTime / _curveDuration;
        }
		checkTargetPos(Index);
        StartCoroutine(processFollow());
    }

    IEnumerator processFollow()
    {
        IsFollow = true;

        while (IsFollow)
        {
            _targetDir = (_targetChar.CharTransform.position + _targetPos) - _transform.position;
            // Each frame closes a share of the remaining gap set by speed and delta time, so the
            // orb eases in: speed 4 at 60 fps closes about 6.7 percent per frame.
            _transform.position += _targetDir * Time.deltaTime * _fllowSpeed;

            if (Vector3.Distance(_transform.position, _targetChar.CharTransform.position + _targetPos) < 0.1f)
            {
				checkTargetPos(Index);
            }

            yield return null;
        }
    }

	void loadParticle(ref EffectGameObject goParticle, GameObject resourceObj)
	{
		// Does nothing if a particle is already loaded or no resource is given, and parents the
		// particle at zero local position and rotation.
		if (goParticle != null)
			return;

		if (resourceObj == null)
			return;

		goParticle = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(resourceObj, _targetChar, null);
		goParticle.CheckRotation();
		UnityEngine.Debug.Log("##[Info] LoadParticle Success : " + goParticle.name);
		goParticle.transform.parent = gameObject.transform;
		goParticle.transform.localPosition = Vector3.zero;
		goParticle.transform.localRotation = Quaternion.identity;
	}

	void destroyParticle()
	{
		// Recycles the particle and clears the field so loadParticle can load again.
		_goParticle.gameObject.Recycle();
		_goParticle = null;
	}
    #endregion
}
