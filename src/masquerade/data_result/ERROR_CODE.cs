/*
 * Result codes, where only success, as 0, has a name here.
 */
namespace masquerade.data_result
{
	public enum ERROR_CODE
	{
		ERR_SUCCESS = 0,
	}
}
