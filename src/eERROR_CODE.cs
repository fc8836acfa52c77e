public enum eERROR_CODE
{
	SUCCESS = 0,
	/// <summary>
	/// The error that UserInfo's request callbacks report when the server could not be reached.
	/// </summary>
	DISCONNECTED = -1,
}
