using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// user 의 캐릭터 정보
	public class	Res_General_GetCharacterlist : ResBase {
		/// <summary>
		/// Initialized empty, so reading it before it is filled yields zero characters, not null.
		/// </summary>
		public List< CharacterInfo >	mCharacterList = new List<CharacterInfo>();		// 캐릭터 리스트
	} // Res_General_GetCharacterlist		



} // masquerade_netmodule
