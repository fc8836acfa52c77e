/*
 * Marks a zone that, when entered, asks StageMgr to move on to the configured next scene and stage
 * prefab, and draws its box in cyan in the editor.
 */
using UnityEngine;

public class TriggerZone : MonoBehaviour
{
	[SerializeField]
	private string _nextSceneName;
	public string NextSceneName	{ get { return _nextSceneName; } }

	[SerializeField]
	private string _stagePrefabName;
	public string StagePrefabName { get { return _stagePrefabName; } }

	private bool _isLoading = false;
	
	BoxCollider _boxCollider;

	void Awake()
	{
		_boxCollider = gameObject.GetComponent<BoxCollider>();
	}
	
	void OnTrigger(GameObject go)
	{
		if (_isLoading) {
			return;
		}
		// _isLoading takes StageMgr's answer, so a false result lets a later trigger try again,
		// while true blocks every repeat.
		_isLoading = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.OnEnterZoneTrigger (_nextSceneName, _stagePrefabName);		
	}

	void OnDestroy()
	{
		_boxCollider = null;
	}
	
	void OnDrawGizmos()
	{
		if( _boxCollider != null )
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireCube( _boxCollider.bounds.center, _boxCollider.bounds.size );
		}
	}
}
