/*
 * Declares ResultCode in namespace EG, with SUCCESS, zero, as its single value.
 */
namespace EG
{
	public enum ResultCode
	{
		SUCCESS = 0,
	}
}
