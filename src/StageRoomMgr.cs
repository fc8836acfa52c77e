using UnityEngine;

/// <summary>
/// The rooms of the stage art: set up when the stage starts; the stage is cleared when none holds a
/// key monster any more.
/// </summary>
public class StageRoomMgr : MonoBehaviour
{
	StageRoom[] _rooms = new StageRoom[0];

	public void Init()
	{
		_rooms = GetComponentsInChildren<StageRoom>();
		for (int i = 0; i < _rooms.Length; ++i)
			_rooms[i].Init();
	}

	public int GetKeyMonsterCount()
	{
		int count = 0;
		for (int i = 0; i < _rooms.Length; ++i)
			count += _rooms[i].GetKeyMonsterCount();
		return count;
	}

	/// <summary>
	/// The position pulled inside the battle area of the first room that has one, so that an object
	/// of that size fits whole; with no area it stays.
	/// </summary>
	public Vector3 CheckBattleArea(Vector3 pos, Vector3 size)
	{
		for (int i = 0; i < _rooms.Length; ++i)
		{
			BoxCollider area = _rooms[i].GetBattleArea();
			if (area == null)
				continue;

			Bounds bounds = area.bounds;
			Vector3 min = bounds.min + size * 0.5f;
			Vector3 max = bounds.max - size * 0.5f;
			pos.x = Mathf.Clamp(pos.x, min.x, max.x);
			pos.z = Mathf.Clamp(pos.z, min.z, max.z);
			return pos;
		}
		return pos;
	}
}
