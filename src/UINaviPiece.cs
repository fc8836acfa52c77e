/*
 * Sets the navigation image's sprite to the given name and changes nothing else.
 */
using UnityEngine;

public class UINaviPiece : UINaviObj
{
    public override void SetTargetImage(string spriteName)
    {
        this._goImage.spriteName = spriteName;
    }
}
