using UnityEngine;



/// <summary>
/// This empty component has no behaviour of its own.
/// </summary>
public class UINaviObj : MonoBehaviour 
{
}
