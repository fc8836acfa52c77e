/*
 * Enumerates base pages; members after None count up from 0.
 */
using UnityEngine;

public enum BASE_PAGE  {
	None = 0,
	Title,
	CharacterSelect,
	City,
	CityTopMenu,
	CityMenu,
	FieldMap,
	/// <summary>
	/// Max resolves to 7, one past FieldMap.
	/// </summary>
	Max
}
