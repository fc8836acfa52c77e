using UnityEngine;



/// <summary>
/// A marker on the field map that follows a target object: an image, the arrow towards the
/// player's spot, and their draw depth.
/// </summary>
public class UINaviObj : MonoBehaviour 
{
	[SerializeField]
	protected UISprite _goImage = null;

	[SerializeField]
	protected UISprite _goNaviMySpotArrow = null;

	public Transform TargetObj;

	void LateUpdate()
	{
		if (TargetObj != null)
			transform.position = TargetObj.position;
	}

	public virtual void SetTargetImage(string spriteName)
	{
		_goImage.spriteName = spriteName;
	}

	/// <summary>
	/// The arrow is drawn over the image.
	/// </summary>
	public virtual void SetDepth(int depth)
	{
		_goNaviMySpotArrow.depth = depth;
		_goImage.depth = depth - 1;
	}
}
