/*
 * A holder for one static method, Show, that takes no arguments.
 */
using UnityEngine;

public class MobileDeviceInfo
{
	public static void Show()
	{
	}
}
