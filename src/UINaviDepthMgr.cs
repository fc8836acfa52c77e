/*
 * Hands out draw depths counting down by 5 from 1000: after Initialize, GetDepth returns 995, then
 * 990.
 */
using UnityEngine;


public class UINaviDepthMgr : MonoBehaviourSingleton<UINaviDepthMgr>
{
	private int _curDepth;
	private int _startDepth = 1000;
	private int _term = 5;

	public void Initialize()
	{
		_curDepth = _startDepth;
	}

	public int GetDepth() 
	{
		_curDepth -= _term;
		return _curDepth;
	}
}
