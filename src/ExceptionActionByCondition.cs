/*
 * Serializable data only: group ID lists, a root type, name pairs for components and GameObjects,
 * a spot, a level limit (default 2), a space (default Lobby) and a method name.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ComponentNameType
{
	public string NameType = string.Empty;

	public string NameGameObject = string.Empty;
}

[Serializable]
public class ExceptionActionByCondition
{
	public int[] ListClearGroup;

	public int[] ListNonClearGroup;

	public UITutorialPageInfo.RootType RootType;

	public List<ComponentNameType> ListComponentNameType;

	public int SpotID;

	public int LevelLimit = 2;

	public MYSPACE MySpace = MYSPACE.Lobby;

	public string MethodName = string.Empty;
}
