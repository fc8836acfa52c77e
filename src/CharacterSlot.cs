using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// One character of the account: the server's CharacterInfo, its PCData row and its stats.
/// </summary>
public class CharacterSlot
{
	public CharacterInfo Info;
	public PCData Data;
	public CharacterProperty CharProp;

	public CharacterSlot(CharacterInfo info)
	{
		Info = info;
		Data = Singleton<DataMgr>.Inst.GetPCData(info.mCharID);
		CharProp = new CharacterProperty(Data, info.mLevel);
	}
}
