/*
 * Popup for the wandering merchant. Init fetches the shop status from the server, stores the
 * remaining time, refresh count and item list, and binds the list to the recycle panel, which
 * calls delegate_Items for each slot. Update counts down the remaining time every frame and
 * redraws it. A refresh goes through a confirmation box to onConfirmRefresh, which requests a new
 * list, updates ruby, time and items, and increments the refresh count; that count decides whether
 * another refresh is offered.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWanderMerchant : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPanelItems;
	public UILabel RemainTime;
	public UILabel CostCount;
	public UIButton RefreshBtn;
	public GameObject RefreshContent;
	public UILabel NoRefreshLable;
	float _remainTime;
	byte _refreshCount;
	List<masquerade_netmodule.ShopItem> _listShopItem;
	int[] _consumeRubyCount;
	bool _isBuyingProcess;

	void OnDestroy()
	{
		_dragPanelItems = null;
		RemainTime = null;
		CostCount = null;
		RefreshBtn = null;
		RefreshContent = null;
		NoRefreshLable = null;
	}

	void Update()
	{
		// The label is drawn before the decrement, using real time; once the time reaches zero,
		// updates stop and the label keeps its last text.
		if ( _remainTime > 0f )
		{
			refreshRemainTime( _remainTime );
			_remainTime -= RealTime.deltaTime;
		}
	}

	public override bool Init( params object[] paramList )
	{
		base.Init( paramList );

		try
		{
			var resInfo = NetModule.WanderShop_ViewStatusInfo();

			if ( resInfo == null )
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
				return false;
			}

			if ( resInfo.mResult != 0 )
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( resInfo.mResult );
				return false;
			}

			// The cost table holds a single entry, so only the first refresh has a price, and
			// refreshRefreshCount switches refreshing off once the count reaches 1.
			_consumeRubyCount = new int[ 1 ];
			_consumeRubyCount[ 0 ] = (int)Singleton<DataMgr>.Inst.GetFormulaValue( Formula.Merchant_RefreshRuby_1st );

			_remainTime = resInfo.mRemainTime;
			_refreshCount = resInfo.mRefreshCount;
			_listShopItem = resInfo.mListShopItem;

			refreshRefreshCount( _refreshCount );
			
			_dragPanelItems.Init( _listShopItem.Count, delegate_Items );

			return true;
		}
		catch ( System.Exception e )
		{
			CrashReportToolWrapper.LogHandledException( e );
		}

		return false;
	}

	void refreshRemainTime( float remainTime )
	{
		// Above 60 seconds the time shows in minutes rounded up, so 61s shows 2; at 60 seconds or
		// less it shows seconds rounded up, so 0.3s shows 1.
		if ( remainTime > 60f )
			RemainTime.text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 112106 ), UnityEngine.Mathf.CeilToInt( remainTime / 60f ) );
		else
			RemainTime.text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 112305 ), UnityEngine.Mathf.CeilToInt( remainTime ) );
	}

	void refreshRefreshCount( byte count )
	{
		_refreshCount = count;

		// The count indexes the cost table, so a refresh is offered only while the count is below
		// the table's length.
		if ( _refreshCount < _consumeRubyCount.Length )
		{
			NoRefreshLable.gameObject.SetActive( false );
			RefreshContent.SetActive( true );
			RefreshBtn.SetState( true );
			CostCount.text = Text.Str( _consumeRubyCount[ _refreshCount ] );
		}
		else
		{
			NoRefreshLable.gameObject.SetActive( true );
			RefreshContent.SetActive( false );
			RefreshBtn.SetState( false );
			CostCount.text = string.Empty;
		}
	}

	void delegate_Items( UIListItem item, int index )
	{
		// Slots past the end of the list are hidden; a slot without a UIWanderShopItemInfo
		// component is left as it is.
		if ( index >= _listShopItem.Count )
		{
			item.Target.gameObject.SetActive( false );
			return;
		}

		var mItem = item.Target.GetComponent<UIWanderShopItemInfo>();

		if ( mItem == null )
			return;

		mItem.gameObject.SetActive( true );
		// This popup's game object is passed as the row's parent.
		mItem.Init( gameObject, _listShopItem[ index ] );
	}

	#region UI Event

	public void OnClick_Close()
	{
		OnClick_Exit();
	}

	public void OnClick_Refresh()
	{
		if ( _isBuyingProcess )
			return;

		// The cost is read at index _refreshCount, which depends on refreshRefreshCount disabling
		// the button once the count reaches the table's length.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxWanderShopRefresh( _consumeRubyCount[ _refreshCount ], onConfirmRefresh );
	}

	void onConfirmRefresh( MSGBOX_RESULT result )
	{
		if ( result != MSGBOX_RESULT.YES )
			return;

		// The flag is set for the duration of the request, and every exit path below clears it, so
		// OnClick_Refresh ignores clicks in the meantime.
		_isBuyingProcess = true;
		var resInfo = NetModule.WanderShop_RefreshItemList();

		if ( resInfo == null )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			_isBuyingProcess = false;
			return;
		}

		if ( resInfo.mResult != 0 )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( resInfo.mResult );
			_isBuyingProcess = false;
			return;
		}

		_remainTime = resInfo.mRemainTime;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resInfo.mRemainRuby;
		_listShopItem = resInfo.mListShopItem;

		// The panel is refreshed with the new count after the list is replaced, so that
		// delegate_Items reads the new items.
		_dragPanelItems.Refresh( _listShopItem.Count );

		_refreshCount++;

		refreshRefreshCount( _refreshCount );

		_isBuyingProcess = false;
	}
	#endregion
}
