/*
 * Extends ResBase with a plain list of Int32 mask IDs, which starts empty rather than null.
 */
using System;
using System.Collections.Generic;
public class Res_Mask_GetList : ResBase
{
	public List<Int32> mMaskList = new List<Int32>();
}
