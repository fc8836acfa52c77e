/*
 * Holds a list of item icon atlases. SetItemIcon points the sprite at the first atlas in list
 * order that contains the named sprite and returns true; otherwise it leaves the sprite unchanged
 * and returns false.
 */
using UnityEngine;

public class UIIconAtlas : ScriptableObject
{
    [SerializeField]
    private UIAtlas[] _itemIconAtlasList = null;

    public bool SetItemIcon(string spriteName, ref UISprite refSprite)
    {
		for (int ii = 0; ii < _itemIconAtlasList.Length; ++ii)
        {
            if (_itemIconAtlasList[ii].GetSprite(spriteName) != null)
            {
                refSprite.atlas = _itemIconAtlasList[ii];
                refSprite.spriteName = spriteName;
                return true;
            }
        }
        return false;
    }
}
