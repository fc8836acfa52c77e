/*
 * A receipt: PID, ReceiptData and Signature as strings, plus an Int32 Quantity.
 */
using System;

public class ReceiptInfo
{
	public String PID;
	public String ReceiptData;
	public String Signature;
	public Int32 Quantity;
}
