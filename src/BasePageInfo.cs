/*
 * Serializable pairing of a page ID with its prefab file name.
 */
using UnityEngine;

[System.Serializable]
public class BasePageInfo
{
	public BASE_PAGE ID;
	public string Name;	// prefab 파일명
}
