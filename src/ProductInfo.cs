/*
 * A product's PID, CurrencyCode and AmountMicros, all three kept as strings.
 */
using System;

public class ProductInfo
{
	public String PID;
	public String CurrencyCode;
	public String AmountMicros;
}
