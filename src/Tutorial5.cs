using UnityEngine;

/// <summary>
/// This tutorial builds upon the previous one by making tweens setup at run-time.
/// </summary>

public class Tutorial5 : MonoBehaviour
{
	// This function is called by the Slider when it's finished dragging
	public void SetDurationToCurrentProgress ()
	{
		// Grab all child tweens -- in this instance, these represent the UI window tweens
		// This can be done in the editor, or by calling NGUITools.AddChild at run-time
		UITweener[] list = GetComponentsInChildren<UITweener>();

		// Set the duration for all child components
		foreach (UITweener tween in list)
		{
			// Lerp can be used to change the duration between a minimum and maximum value
			tween.duration = Mathf.Lerp(2f, 0.5f, UIProgressBar.current.value);
		}
	}
}
