/*
 * Shows the items a chest opening gave as a scrolling list, and adds them to the local inventory
 * only when the popup closes. Init takes a chest type and a Res_Chestbox_Open reply, changes the
 * counts of the plain items, and tells the recycle panel how many slots there are. The panel then
 * calls delegateItemInfo once per slot, and that method maps one flat index across the three item
 * lists. OnClick_Exit passes all three lists to the item manager and then closes the popup.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIGetItemInChestbox : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPanelItemList;
	[SerializeField] UILabel _lblTitleName;
	int _totalItemCount;
	Res_Chestbox_Open _openedChestBoxInfo;

	void OnDestroy()
	{
		_dragPanelItemList = null;
		_lblTitleName = null;
		_openedChestBoxInfo = null;
	}

	public override bool Init( params object[] paramList )
	{
		base.Init( paramList );

		try
		{
			// paramList must hold the chest type as a boxed int at 0 and the reply at 1; a wrong
			// type or a short array throws, the exception is logged below, and Init returns false.
			int eMonsterBarChestType = (int)paramList[ 0 ];
			_openedChestBoxInfo = (Res_Chestbox_Open)paramList[ 1 ];

			_lblTitleName.text = eMonsterBarChestType == 1
									? Singleton<DataMgr>.Inst.GetStringNameData( 112207 )
									: Singleton<DataMgr>.Inst.GetStringNameData( 112208 );

			// Subtracts the amount already held from each plain item's count, so a reply count of
			// 15 with 10 held becomes 5; OnClick_Exit later passes these changed counts to
			// AddListItem.
			for ( int i = 0; i < _openedChestBoxInfo.mListAddItem.Count; ++i )
				_openedChestBoxInfo.mListAddItem[ i ].mCnt -= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount( _openedChestBoxInfo.mListAddItem[ i ].mIdx );

			_totalItemCount = _openedChestBoxInfo.mListAddItem.Count +
							  _openedChestBoxInfo.mListAddItem_Equip.Count + _openedChestBoxInfo.mListAddItem_Jewel.Count;

			_dragPanelItemList.Init( _totalItemCount, delegateItemInfo );
			return true;
		}
		catch ( System.Exception e )
		{
			CrashReportToolWrapper.LogHandledException( e );
		}

		return false;
	}

	void delegateItemInfo( UIListItem item, int index )
	{
		// Hiding the slot first means a slot that is out of range or fails to load stays hidden.
		item.Target.SetActive( false );

		if ( index >= _totalItemCount )
			return;

		ItemInfo slotData = null;

		// The flat index runs through plain items, then equipment, then jewels; with 3 plain and 2
		// equipment items, index 4 reads equipment[1] and index 5 reads jewel[0].
		if ( index < _openedChestBoxInfo.mListAddItem.Count )
			slotData = _openedChestBoxInfo.mListAddItem[ index ];
		else if ( index < _openedChestBoxInfo.mListAddItem.Count + _openedChestBoxInfo.mListAddItem_Equip.Count )
			slotData = _openedChestBoxInfo.mListAddItem_Equip[ index - _openedChestBoxInfo.mListAddItem.Count ];
		else if ( index < _openedChestBoxInfo.mListAddItem.Count + _openedChestBoxInfo.mListAddItem_Equip.Count + _openedChestBoxInfo.mListAddItem_Jewel.Count )
			slotData = _openedChestBoxInfo.mListAddItem_Jewel[ index - ( _openedChestBoxInfo.mListAddItem.Count + _openedChestBoxInfo.mListAddItem_Equip.Count ) ];
		else
			return;

		UIGameRewardItemSimpleInfo info = item.Target.GetComponent<UIGameRewardItemSimpleInfo>();

		// If the info component rejects the item ID, the slot stays hidden.
		if ( !info.InitByDataID( gameObject, slotData.mID, slotData.mCnt, false ) )
			return;

		item.Target.SetActive( true );
	}


	#region UI Event

	public override void OnClick_Exit()
	{
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem( _openedChestBoxInfo.mItemVersion, _openedChestBoxInfo.mListAddItem_Equip, _openedChestBoxInfo.mListAddItem_Jewel, _openedChestBoxInfo.mListAddItem );

		MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup( this );
	}
	#endregion

}
