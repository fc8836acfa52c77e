/*
 * Extends ResBase with a list of MaskIllustInfo records, each a mask ID and maximum star grade.
 */
using System.Collections.Generic;
public class Res_Mask_GetIllustatedBook : ResBase
{
	public List<MaskIllustInfo> mIllustList = new List<MaskIllustInfo>();
}
