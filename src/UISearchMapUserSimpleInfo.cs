/*
 * One row in a list of users on the search map. Init fills the frame, class image, a
 * level-and-nickname line and a free text line. It uses userStatus to show a status label and lock
 * and to block selection. Clicks forward the row's list index to the parent object through
 * SendMessage: "ShowDetailInfo" for details and "selectListItem" for selection.
 */
using UnityEngine;

public class UISearchMapUserSimpleInfo : UIScrollListBase
{
	[SerializeField] UISprite _charFrame;
	[SerializeField] UISprite _charClassImg;
	[SerializeField] UILabel _detailInfo1;
	[SerializeField] UILabel _detailInfo2;
	[SerializeField] GameObject _statusObj;
	[SerializeField] UILabel _lblStatus;
	[SerializeField] GameObject _selectObj;
	[SerializeField] GameObject _lockObj;
	[SerializeField] UIButton _detailBtn;

	GameObject _parentUI;
	bool _disabled;


	void OnDestroy()
	{
		_charFrame = null;
		_charClassImg = null;
		_detailInfo1 = null;
		_detailInfo2 = null;
		_statusObj = null;
		_lblStatus = null;
		_selectObj = null;
		_lockObj = null;
		_detailBtn = null;
		_parentUI = null;
	}

	public void Init( GameObject parent, int badgeID, CharacterClass charClass, int level, string nickName, string metaInfoAndTime, byte userStatus, bool selected = false )
	{
		_parentUI = parent;

		GameUIMgr.SetFrameAndFace( badgeID, ref _charFrame );
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass( ref _charClassImg, charClass );
		_detailInfo1.text = Text.Str( "Lv ", level, " ", nickName );
		_detailInfo2.text = metaInfoAndTime;

		// Every nonzero status disables selection; only status 0 is selectable.
		_disabled = !( userStatus == 0 );

		// The lock is reset first so that a row set to nonzero status earlier does not stay
		// locked; _lockObj and _selectObj are null-checked, but _statusObj and _lblStatus are not.
		if ( _lockObj != null )
			_lockObj.SetActive( false );

		_statusObj.SetActive( !( userStatus == 0 ) );

		if ( userStatus != 0 )
		{
			if ( _lockObj != null )
				_lockObj.SetActive( true );

			// Statuses 2, 3 and 4 have their own labels; 1 and any other nonzero value use the
			// default label.
			switch ( userStatus )
			{
				default:
					_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData( 111011 );
					break;
				case 2:
					_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData( 112051 );
					break;
				case 3:
					_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData( 112054 );
					break;
				case 4:
					_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData( 112050 );
					break;
			}
		}

		if ( _selectObj != null )
			_selectObj.SetActive( selected );
	}


	#region UI EVENT

	public void OnClick_DetailInfo()
	{
		if ( _parentUI == null )
			return;

		// With DontRequireReceiver, a parent that has no ShowDetailInfo method ignores the message
		// without raising an error.
		_parentUI.SendMessage( "ShowDetailInfo", ListItem.Index, UnityEngine.SendMessageOptions.DontRequireReceiver );
	}

	public void OnClick_Select()
	{
		if ( _disabled )
			return;

		if ( _parentUI == null )
			return;

		_parentUI.SendMessage( "selectListItem", ListItem.Index, UnityEngine.SendMessageOptions.DontRequireReceiver );
	}
	#endregion
}
