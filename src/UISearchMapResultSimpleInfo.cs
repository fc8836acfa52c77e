/*
 * One row in a list of search-map results, filled from a SearchUserInfo. Init sets the frame,
 * class image and nickname, shows the return marker when mFindDisappear is 1, and then picks a
 * result display from mResult. Most codes show a fixed sprite and a string-table label inside the
 * _goResult group. Gold and ruby show mAddPoint as the label instead, and code 33 hides the group
 * and shows an item icon. The parent object is stored only for OnClick_Select to check.
 */
using UnityEngine;
using masquerade_netmodule;

public class UISearchMapResultSimpleInfo : UIScrollListBase
{
	[SerializeField] UISprite _sprCharFrame;
	[SerializeField] UISprite _sprCharImg;
	[SerializeField] UILabel _lblNickname;
	[SerializeField] UILabel _lblResult;
	[SerializeField] GameObject _goResult;
	[SerializeField] UISprite _sprResultImg;
	[SerializeField] UIGameItemIconInfo _resultItemInfo;
	[SerializeField] GameObject _returnImg;

	GameObject _parentUI;

	void OnDestroy()
	{
		_sprCharFrame = null;
		_sprCharImg = null;
		_lblNickname = null;
		_lblResult = null;
		_goResult = null;
		_sprResultImg = null;
		_resultItemInfo = null;
		_returnImg = null;
		_parentUI = null;
	}

	public void Init( GameObject parent, SearchUserInfo resultInfo )
	{
		_parentUI = parent;

		// The frame sprite is chosen from the badge ID.
		GameUIMgr.SetFrameAndFace( resultInfo.mBadgeID, ref _sprCharFrame );

		// The class of the character in use picks the portrait sprite.
		var resultPC = Singleton<DataMgr>.Inst.GetPCData( resultInfo.mUsingCharacterID );
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass( ref _sprCharImg, resultPC.CharacterClass );

		_lblNickname.text = resultInfo.mNickname;
		_returnImg.SetActive( resultInfo.mFindDisappear == 1 );

		// The default branch only logs the nickname and the unknown code; _goResult, the item icon
		// and the label keep whatever state they already had.
		switch ( resultInfo.mResult )
		{
			default:
				{
					UnityEngine.Debug.LogWarning( string.Format( "##[Warning] {0} : Searching Result {1}", resultInfo.mNickname, resultInfo.mResult ) );
				}
				break;
			case 11:  // 헌팅에 실패하여 폐쇄된 길드
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_corps";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112025 );
				}
				break;
			case 12:  // 헌팅에 참가했다가 소모되어버린 퀘스트 재료
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_quest";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112030 );
				}
				break;
			case 13:  // 일반 상자
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_chest_n";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112026 );
				}
				break;
			case 14:  // 값비싼 상자
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_chest_g";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112027 );
				}
				break;
			case 15:  // 떠도는 상인이 판 물건
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_shop";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112028 );
				}
				break;
			case 16:  // 일반 광맥
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_mine";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112029 );
				}
				break;
			case 17:  // 이름난 광맥
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_mine_at";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112034 );
				}
				break;
			// Codes 21 and 22 share the same sprite and label.
			case 21:  // 바에 실패
			case 22:  // 몬스터 굴에 실패
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_miss";
					_lblResult.text = Singleton<DataMgr>.Inst.GetStringNameData( 112031 );
				}
				break;
			case 31:  // 골드
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_gold";
					// The "#,0" format adds group separators and keeps at least one digit, so
					// 12345 becomes "12,345" under a comma-grouping culture, and 0 stays "0".
					_lblResult.text = resultInfo.mAddPoint.ToString( "#,0" );
				}
				break;
			case 32:  // 루비
				{
					_goResult.SetActive( true );
					_resultItemInfo.gameObject.SetActive( false );
					_sprResultImg.spriteName = "hunt_ruby";
					_lblResult.text = resultInfo.mAddPoint.ToString( "#,0" );
				}
				break;
			case 33:  // 재료
				{
					// Unlike every other case, this one hides the sprite group and shows the item
					// icon, and the label shows the item's name.
					_goResult.SetActive( false );
					_resultItemInfo.gameObject.SetActive( true );
					_resultItemInfo.InitByDataID( null, resultInfo.mAddItem );
					_lblResult.text = Singleton<DataMgr>.Inst.GetItemName( resultInfo.mAddItem );
				}
				break;
		}
	}

	#region UI Event

	public void OnClick_Select()
	{
		if ( _parentUI == null )
			return;
	}
	#endregion
}
