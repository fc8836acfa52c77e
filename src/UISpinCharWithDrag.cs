using UnityEngine;

public class UISpinCharWithDrag : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// Only logs the drag delta; nothing is rotated.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        Debug.Log("##OnDrag : " + delta.ToString());
    }
}
