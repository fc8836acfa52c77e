using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 검색
	public class	Req_Friend_SearchUser {
		/// <summary>
		/// Only field of this request; no length or emptiness check is made here.
		/// </summary>
		public string		mSearchName;		// 검색 문자열
	} // Req_Friend_SearchUser		



} // masquerade_netmodule
