using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a character's effects: the particles of an FXStuff on the character (or under the given
/// parent) after a delay, or an FXStuffSingle at a place.
/// </summary>
public class ActionMgr
{
	CommonChar _owner;

	public ActionMgr(CommonChar owner)
	{
		_owner = owner;
	}

	public void PlayFXStuff(FXStuff fx, float delay = 0f, Transform parent = null)
	{
		if (fx == null || fx.Fx == null || !_owner.gameObject.activeInHierarchy)
			return;

		_owner.StartCoroutine(playFX(fx, delay, parent));
	}

	public void PlayFXStuff(FXStuffSingle fx, Vector3 pos)
	{
		if (fx == null || fx.Fx == null)
			return;

		MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(fx.Fx.ParticleObj, pos, Quaternion.identity, _owner);
	}

	IEnumerator playFX(FXStuff fx, float delay, Transform parent)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		for (int i = 0; i < fx.Fx.Length; ++i)
		{
			if (fx.Fx[i] == null)
				continue;

			EffectGameObject effect = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(fx.Fx[i].ParticleObj, _owner, null, parent == null);
			if (effect != null && parent != null)
				effect.transform.SetParent(parent, false);
		}
	}
}
