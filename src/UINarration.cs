/*
 * Shows narration text line by line on two alternating labels, revealing each line by widening its
 * label along an animation curve. OnRun splits the text into lines, sizes the background and
 * starts the first line after half a second. Each finished reveal calls nextNarration, which shows
 * the next queued line on the other label; once the queue is empty, onEnd fades everything out
 * three seconds later and OnFinished deactivates the object.
 */
using UnityEngine;

public class UINarration : MonoBehaviour
{
	[SerializeField]
	private UISprite _sprBG;

	[SerializeField]
	private TweenAlpha _tweenAlphaBG;

	[SerializeField]
	private UILabel[] _lblLines;

	[SerializeField]
	private TweenAlpha[] _tweenAlphaLines;

	[SerializeField]
	private GallevioAnimationCurve _gallevioAniCurve;

	private float _duration;

	[SerializeField]
	private int _onLineHeight = 44;

	/// <summary>
	/// Lines still waiting to be shown; setNarration takes them from the front.
	/// </summary>
	private System.Collections.Generic.List<string> _narrationList;

	private int _curIndex;

	private int _maxWidth;

	public void OnReset()
	{
		_sprBG.enabled = false;
		_lblLines[0].text = string.Empty;
		_lblLines[1].text = string.Empty;
		_lblLines[0].width = 0;
		_lblLines[1].width = 0;
		_curIndex = 0;
		// Ending the curve makes any running reveal stop at its next check.
		_gallevioAniCurve.End();
		CancelInvoke("onEnd");
	}

	public void OnRun(string str)
	{
		if (_narrationList == null)
		{
			_narrationList = new System.Collections.Generic.List<string>();
		}
		_tweenAlphaLines[0].enabled = false;
		_tweenAlphaLines[1].enabled = false;
		_lblLines[0].alpha = 1f;
		_lblLines[1].alpha = 1f;
		_tweenAlphaBG.enabled = false;
		// Restores the starting alpha of the background fade, which onEnd replays.
		_sprBG.alpha = _tweenAlphaBG.from;
		OnReset();
		string[] array = str.Split('\n');
		if (array.Length > 0)
		{
			_narrationList.Clear();
			for (int i = 0; i < array.Length; i++)
			{
				_narrationList.Add(array[i]);
			}
			_lblLines[1].width = 0;
			setBackground();
			Invoke("delayNarration", 0.5f);
		}
	}

	private void delayNarration()
	{
		setNarration(0);
	}

	private void setNarration(int curIndex)
	{
		if (curIndex < 0 || curIndex >= _lblLines.Length || _narrationList.Count <= 0)
		{
			return;
		}
		_curIndex = curIndex;
		// Takes the head of the queue, so lines appear in their original order.
		_lblLines[_curIndex].text = _narrationList[0];
		_narrationList.Remove(_narrationList[0]);
		_lblLines[_curIndex].AssumeNaturalSize();
		_maxWidth = _lblLines[_curIndex].width;
		// Reveal speed is 300 width units per second: a 600-wide line takes 2 seconds.
		_duration = (float)_maxWidth / 300f;
		Vector3 localPosition = _lblLines[_curIndex].transform.localPosition;
		// Shifts the label left by half its full width before collapsing the width to 0 for the
		// reveal.
		localPosition.x = (0f - (float)_lblLines[_curIndex].width) * 0.5f;
		_lblLines[_curIndex].transform.localPosition = localPosition;
		_lblLines[_curIndex].width = 0;
		_gallevioAniCurve.Run(_duration);
		StartCoroutine(processUpdate());
	}

	private System.Collections.IEnumerator processUpdate()
	{
		while (_gallevioAniCurve.UpdateAniCurve())
		{
			_lblLines[_curIndex].width = (int)((float)_maxWidth * _gallevioAniCurve.GetEvaluate());
			yield return null;
		}
		nextNarration();
	}

	public void OnFinished()
	{
		OnReset();
		base.gameObject.SetActive(false);
	}

	private void onEnd()
	{
		_tweenAlphaLines[0].ResetToBeginning();
		_tweenAlphaLines[0].enabled = true;
		EventDelegate.Add(_tweenAlphaLines[0].onFinished, OnFinished, true);
		_tweenAlphaLines[1].ResetToBeginning();
		_tweenAlphaLines[1].enabled = true;
		_tweenAlphaBG.ResetToBeginning();
		_tweenAlphaBG.enabled = true;
	}

	private void nextNarration()
	{
		if (_narrationList.Count <= 0)
		{
			// Avoids restarting the three-second delay if onEnd is already pending.
			if (!IsInvoking("onEnd"))
			{
				Invoke("onEnd", 3f);
			}
		}
		else if (_curIndex == 0)
		{
			setNarration(1);
		}
		else if (_curIndex == 1)
		{
			setNarration(0);
			// After the second label, the next line goes on label 0 and label 1 is collapsed.
			_lblLines[1].width = 0;
		}
	}

	private void setBackground()
	{
		if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
		{
			return;
		}
		// Only in the lobby; three lines at 44 give 132, capped at two lines, 88.
		int height = _narrationList.Count * _onLineHeight;
		if (height > _onLineHeight * 2)
		{
			height = _onLineHeight * 2;
		}
		_sprBG.enabled = true;
		_sprBG.height = height;
	}
}
