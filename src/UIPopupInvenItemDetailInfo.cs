/*
 * Inventory variant of the item detail popup that adds nothing to its base.
 */
using UnityEngine;

public class UIPopupInvenItemDetailInfo : UIPopupItemDetailInfo
{}
