using UnityEngine;

public class GallevioUISlider : UISlider 
{
	public GallevioAnimationCurve GallevioAniCurve;

	// 익스피의 UISlider에서는 0 ~ 1의 값만 사용가능하여 진급시 1이 넘는 경우 표현 불가능하다.
	private float _curr;
	private float _target;

	/// <summary>
	/// txt_GradeExp.RealValue 값을 사용하면 slider 값을 int 값으로 확인할 수 있다.
	/// </summary>
	public float RealValue = 0f;

	// 연출이 끝나면 호출됨
	private DefaultDelegate _endDele;

	public void OnRun(float curr, float target, float duration, DefaultDelegate del)
	{
		_curr = curr;
		_target = target;
		_endDele = del;

		GallevioAniCurve.Run(duration);
	}

	// NGUI 업데이트 쓰레드에서 호출중
	public void UpdateBar()
	{
		if (!GallevioAniCurve.UpdateAniCurve())
		{
			// Once the curve ends, the bar snaps to the target before the end callback runs.
			value = _target % 1f;
			RealValue = _target;

			if (_endDele != null)
			{
				DefaultDelegate endDele = _endDele;
				_endDele = null;
				endDele();
			}

			return;
		}

		float rate = GallevioAniCurve.GetEvaluate();
		float temp = (_target - _curr) * rate;
		value = (_curr + temp) % 1f;
		RealValue = _curr + temp;
	}
}
