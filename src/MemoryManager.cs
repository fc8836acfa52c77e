/*
 * A component with one public method, ReceivedMemoryWarning, which accepts a message string.
 */
using UnityEngine;

public class MemoryManager : MonoBehaviour {

	public void ReceivedMemoryWarning(string message)
	{
	}
}
