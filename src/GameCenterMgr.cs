/*
 * Starts a coroutine that asks the platform's Social local user to authenticate if not already
 * signed in, logging whether authentication succeeded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterMgr : MonoBehaviourSingleton<GameCenterMgr>
{
	public void Initialize()
	{
		StartCoroutine(initSocial());
	}

	private IEnumerator initSocial()
	{
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(handleAuthenticated);
		}
		yield return null;
	}

	private void handleAuthenticated(bool success)
	{
		Debug.Log("##[info] handleAuthenticated = " + success);
	}
}
