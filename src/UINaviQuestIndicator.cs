/*
 * Quest navigation marker that shows either a new overlay or an in-progress overlay over its
 * image.
 */
using UnityEngine;

public class UINaviQuestIndicator : UINaviObj
{
    [SerializeField]
    private UISprite _goNew = null;

    [SerializeField]
    private UISprite _goIng = null;

    public override void SetDepth(int depth)
    {
        // Both overlays share the given depth, with the arrow one below and the image two below,
        // so the overlays draw over the arrow and the arrow over the image.
        _goNew.depth = depth;
        _goIng.depth = depth;
        _goNaviMySpotArrow.depth = depth - 1;
        _goImage.depth = depth - 2;
    }

    public void SetQuestImage(string spriteName, bool isNew)
    {
        _goImage.spriteName = spriteName;
        _goNew.gameObject.SetActive(isNew);
        _goIng.gameObject.SetActive(!isNew);
    }
}
