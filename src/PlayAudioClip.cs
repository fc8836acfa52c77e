using UnityEngine;

/// <summary>
/// Plays the button's sound effect (set per button) when it is clicked.
/// </summary>
public class PlayAudioClip : MonoBehaviour
{
	[SerializeField] private string _soundName;
	[SerializeField] private float _volume = 1f;

	void OnClick()
	{
		if (string.IsNullOrEmpty(_soundName) || ImmortalMonoBehaviourSingleton<AudioMgr>.Inst == null)
			return;

		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.AwakeEFMPlay(_soundName, _volume);
	}
}
