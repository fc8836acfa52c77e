using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// An owned item: the server's stack (idx, id, count) joined with its data row. The kinds with a
/// class of their own (equipment, jewels, masks, materials, junk, skins) override what they read
/// from their own rows; the other kinds (goods, spirits) are kept as this class. The star level is
/// the thousands digit of the item id and the enhance level its last three digits.
/// </summary>
public class BaseItem_Client
{
	protected ItemInfo _info;
	protected ItemBaseData _data;
	protected int _cp = -1;
	protected int _maskID;

	public BaseItem_Client()
	{
	}

	public BaseItem_Client(ItemInfo info, ItemBaseData data)
	{
		_info = info;
		_data = data;
	}

	public virtual int MaxStarGrade { get { return GlobalConst.MaxStarGrade; } }

	public virtual int EnhanceMaxLevel { get { return 0; } }

	public virtual byte IsLock
	{
		get { return _info.mLock; }
		set { _info.mLock = value; }
	}

	public virtual bool IsSell { get { return false; } }

	public virtual int ItemID
	{
		get { return _data.Index; }
		set { _info.mID = value; }
	}

	public virtual long ItemIdx
	{
		get { return _info.mIdx; }
		set { _info.mIdx = value; }
	}

	public virtual ItemType ItemType { get { return (ItemType)_data.ItemType; } }

	public virtual short ItemCnt
	{
		get { return _info.mCnt; }
		set { _info.mCnt = value; }
	}

	public virtual int SellingPrice { get { return 0; } }

	public virtual string ResourceName { get { return _data.ResourceName; } }

	public virtual string Name { get { return Singleton<DataMgr>.Inst.GetStringNameData(_data.StringIndex); } }

	public virtual int BaseCP { get { return 0; } }

	/// <summary>
	/// Worked out on first read and kept; writing -1 makes the next read work it out again.
	/// </summary>
	public virtual int CP
	{
		get
		{
			if (_cp == -1)
			{
				_cp = BaseCP;
			}
			return _cp;
		}
		set { _cp = value; }
	}

	public int StarLevel { get { return (ItemID % 10000) / 1000; } }

	public int EnhanceLevel { get { return ItemID % 1000; } }

	/// <summary>
	/// The mask the item belongs to; 0 for the kinds that belong to none.
	/// </summary>
	public virtual int MaskID
	{
		get { return _maskID; }
		set { _maskID = value; }
	}
}
