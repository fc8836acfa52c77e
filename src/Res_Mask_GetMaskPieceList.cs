/*
 * Extends ResBase with one ItemInfo list named item_list, which starts empty rather than null.
 */
using System.Collections.Generic;
public class Res_Mask_GetMaskPieceList : ResBase
{
	public List<ItemInfo> item_list = new List<ItemInfo>();
}
