/*
 * Drives an AnimationCurve over a set duration: Run restarts the clock, UpdateAniCurve advances it
 * each frame, and GetEvaluate samples the curve at the elapsed fraction.
 */
using System;
using UnityEngine;

[Serializable]
public class GallevioAnimationCurve
{
	public AnimationCurve AniCurve;

	private float _elapsedTime;

	private float _duration = 1f;

	public void Run(float duration)
	{
		_duration = duration;
		_elapsedTime = 0f;
		GetCurveAtStart();
	}

	public void End()
	{
		_elapsedTime = _duration;
	}

	public bool IsEnd()
	{
		return _elapsedTime >= _duration;
	}

	/// <summary>
	/// Returns false only when called after the end is already reached, so the last frame at the
	/// clamped end is still reported as running.
	/// </summary>
	public bool UpdateAniCurve()
	{
		if (_duration <= _elapsedTime)
		{
			GetCurveAtEnd();
			return false;
		}
		_elapsedTime += Time.deltaTime;
		if (_duration < _elapsedTime)
		{
			_elapsedTime = _duration;
		}
		return true;
	}

	public float GetEvaluate()
	{
		// Duration 2 with elapsed 1.5 samples the curve at 0.75.
		float time = _elapsedTime / _duration;
		return AniCurve.Evaluate(time);
	}

	private float GetCurveAtStart()
	{
		return AniCurve.Evaluate(0f);
	}

	private float GetCurveAtEnd()
	{
		return AniCurve.Evaluate(1f);
	}
}
