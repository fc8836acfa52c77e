using UnityEngine;

public enum AttackStartType
{
	None = 0,

	AttackStart = 1,		// 공격 시작 시점
	AttackEvent = 2,		// 공격이 대상에게 닿은 시점

	/// <summary>
	/// Max is one past AttackEvent, which is the count including None.
	/// </summary>
	Max = 3,
}
