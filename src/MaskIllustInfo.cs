/*
 * Plain data holder pairing an Int32 mask ID with a Byte mMaxStarGrade, limited to 0 to 255.
 */
using System;

public class MaskIllustInfo
{
	public Int32 mMaskID;
	public Byte mMaxStarGrade;
}
