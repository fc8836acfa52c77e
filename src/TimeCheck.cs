/*
 * Records a module name and the real time since startup whenever Init is called.
 */
using UnityEngine;

public class TimeCheck {

	private string _moduleName;
	private float _startTime;
	
	public void Init(string moduleName = "")
	{
		_moduleName = moduleName;
		_startTime = Time.realtimeSinceStartup;
	}

	public void ShowElapsedTime()
	{
	}
}
