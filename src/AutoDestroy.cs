/*
 * Calls Recycle on its game object DestroyAfterTime seconds after each enable; disabling cancels
 * the pending wait, so re-enabling restarts it.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	public float DestroyAfterTime = 1f;

	private void OnEnable()
	{
		base.StartCoroutine(this.autoDestroy());
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
	}

	private System.Collections.IEnumerator autoDestroy()
	{
		yield return new WaitForSeconds(this.DestroyAfterTime);
		base.gameObject.Recycle();
		yield break;
	}
}
