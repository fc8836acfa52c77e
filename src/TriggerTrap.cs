using UnityEngine;

// 다른 스크립트에서 사용하는 Trigger는 대부분 레벨 디자인을 하고 있기 때문에 클래스명 앞에 Trigger를 붙인다.

public class TriggerTrap : MonoBehaviour {

	[SerializeField]
	protected float _duration;  // 트랩 상태 유지시간

	/// <summary>
	/// This flag is never reset, so the trap fires at most once in its lifetime.
	/// </summary>
	private bool	_isOnTrigger = false;	// 트랩은 한번 실행된 뒤에는 더 이상 실행 불가

	private BoxCollider		_boxCollider;

	//------------------------------------------------------------------------------------------------------------
	// 오리지날 함수
	//------------------------------------------------------------------------------------------------------------
	void Start()
	{
		_boxCollider = gameObject.GetComponent<BoxCollider>();
	}

	// 트랩을 작동시킨다. 트랩이 작동 중일때 들어온 트리거는 무시.
	void OnTrigger(GameObject go)
	{
		// 트랩이 작동중일때는 무시
		if (_isOnTrigger) {
			return;
		}
		_isOnTrigger = true;

		// A zero or negative duration schedules no TrapOff at all.
		if (_duration > 0) {
			Invoke ("TrapOff", _duration);
		}
	}


	void TrapOff()
	{
	}

	//----------------------------------------------------------------------
	// 기타
	//----------------------------------------------------------------------
	void OnDestroy()
	{
		_boxCollider = null;
	}

	//------------------------------------------------------------------------------------------------------------
	// 디버그 용
	//------------------------------------------------------------------------------------------------------------
	void OnDrawGizmos()
	{
		if( _boxCollider != null )
		{
			Gizmos.color = Color.black;
			Gizmos.DrawWireCube( _boxCollider.bounds.center, _boxCollider.bounds.size );
		}
	}
}
