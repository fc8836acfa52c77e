/*
 * Shows one post in a post list: the sender's picture, badge frame, name and title, up to three
 * action buttons, and the time until the post expires. Init decides which of the read, delete and
 * reward buttons to show, packs the visible ones right to left 3 units apart, and places the
 * expiry label at the left edge of the last button. Update counts the expiry time down and, once
 * it is used up, asks the parent to delete the post. The button handlers also pass the row's list
 * index to the parent by SendMessage.
 */
using UnityEngine;

public class UIPostSimpleInfo : UIScrollListBase
{
	public UISprite CharClassImg;
	public UISprite CharClassFrame;
	public UILabel NickName;
	public UILabel Title;
	public GameObject GORemainTime;
	public UILabel RemainTime;
	
	public UIButton BtnRead;
	public BoxCollider colliderRead;
	public UILabel lblRead;
	
	public UIButton BtnDelete;
	public BoxCollider colliderDelete;
	
	public UIButton BtnReward;
	public BoxCollider colliderReward;
	public UISprite SprReward;
	public UISprite SprRewardBG;
	public UILabel lblReward;
	public UIGameItemIconInfo RewardItemInfo;
	public UISprite SprRewardCheck;
	
	private GameObject _parentUI;
	private float _remainTime;
	
	[SerializeField]
	private string[] _iconTexName = {string.Empty, "icon_gold", "icon_ruby", "icon_fp", "icon_wing", "icon_arena_point"};
	[SerializeField]
	private Vector2 _iconSize = Vector2.zero;

	void OnDestroy()
	{
		CharClassImg = null;
		NickName = null;
		Title = null;
		GORemainTime = null;
		RemainTime = null;
		BtnRead = null;
		colliderRead = null;
		lblRead = null;
		BtnDelete = null;
		colliderDelete = null;
		BtnReward = null;
		colliderReward = null;
		SprReward = null;
		SprRewardBG = null;
		lblReward = null;
		RewardItemInfo = null;
		SprRewardCheck = null;
		_parentUI = null;
	}
	
	public void	Init(GameObject parent, masquerade_netmodule.Post_Info postInfo, CharacterClass charClass, byte mGiftType =(byte)GiftType.NONE, int mItemIndex = 0, int mAmount = 0, byte mTakeItem = 0)
	{
		_parentUI = parent;
		
		// The GM value gets a fixed face sprite instead of a class picture.
		if (charClass == (CharacterClass)GM_INDEX.GM_NORMAL)
		{
			CharClassImg.spriteName = GM_INDEX.GM_NORMAL_FACE;
		}
		else	
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref CharClassImg, charClass);
		GameUIMgr.SetFrameAndFace(postInfo.mBadgeID, ref CharClassFrame);
		
		NickName.text = postInfo.mUserName;
		Title.text = postInfo.mTitle;
		
		bool isMessage 	= (postInfo.mIsMessage != 0);
		// Post types 4 and 5 get a delete button.
		bool isDelete 	= (postInfo.mType == 4 || postInfo.mType == 5);
		bool isReward	= (mGiftType != (byte)GiftType.NONE);
		
		BtnRead.gameObject.SetActive(isMessage);
		BtnDelete.gameObject.SetActive(isDelete);
		BtnReward.gameObject.SetActive(isReward);
		
		colliderRead.enabled = isMessage;
		colliderDelete.enabled = isDelete;
		colliderReward.enabled = isReward;
		
		// The starting edge is the right side of the read button's collider; if the read button is
		// shown, the edge moves to its left side so the next button sits beside it.
		float rightPos = BtnRead.transform.localPosition.x + (colliderRead.size.x * 0.5f);
		
		if( isMessage )
		{
			lblRead.text = Singleton<DataMgr>.Inst.GetStringNameData((( postInfo.mReadPost == 0 ) ? (int)StringTableID.STRING_NAME_111221: (int)StringTableID.STRING_NAME_111237) );
			rightPos = BtnRead.transform.localPosition.x - ( colliderRead.size.x * 0.5f );
		}
		
		
		if( isDelete )
		{
			// getPosition puts the button's center half its width plus 3 left of the edge: with
			// the edge at 100 and a width of 40 the center is 77, and the next edge becomes 57.
			BtnDelete.transform.localPosition = getPosition( rightPos, BtnDelete.transform.localPosition, colliderDelete );
			rightPos = BtnDelete.transform.localPosition.x - ( colliderDelete.size.x * 0.5f );
		}
		
		if( isReward )
		{
			
			// handle special case of statue skin or emblem
			if(mGiftType == (byte)GiftType.STATUE_SKIN ||
			   mGiftType == (byte)GiftType.EMBLEM)
			{
				// These gift kinds take their icon from item data through RewardItemInfo, without
				// the background and fixed size used below.
				RewardItemInfo.InitByDataID(gameObject, mItemIndex, false, false);
				SprReward.MakePixelPerfect();
			}
			else
			{
				// Only types from GOLD to ARENA have a named icon; any other type leaves SprReward
				// with its current sprite.
				if( (byte)GiftType.GOLD <= mGiftType && mGiftType <= (byte)GiftType.ARENA )
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_iconTexName[mGiftType], ref SprReward);
				}
				
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon_bg", ref SprRewardBG);
				SprReward.width = (int)_iconSize.x;
				SprReward.height = (int)_iconSize.y;
			}
			
			// An amount of 0 or 1 hides the count label; 2 and above show the number.
			lblReward.gameObject.SetActive( mAmount >= 2 );
			lblReward.text = ( mAmount >= 2 ) ? mAmount.ToString(): string.Empty;
			// The check mark appears for any nonzero mTakeItem.
			SprRewardCheck.gameObject.SetActive( !(mTakeItem == 0) );
			BtnReward.transform.localPosition = getPosition( rightPos, BtnReward.transform.localPosition, colliderReward );
			rightPos = BtnReward.transform.localPosition.x - ( colliderReward.size.x * 0.5f );
		}
		
		// The expiry label moves to the left edge of the last placed button, keeping its own y and
		// z.
		GORemainTime.transform.localPosition = new Vector3(rightPos, GORemainTime.transform.localPosition.y, GORemainTime.transform.localPosition.z );
		_remainTime = postInfo.mRemainExpireTime;
	}

	private Vector3 getPosition( float rightPos, Vector3 myPos, BoxCollider myCollider )
	{
		myPos.x = rightPos - myCollider.size.x * 0.5f - 3f;
		return myPos;
	}
	
	void Update()
	{
		// A post whose remaining time starts at zero or less asks the parent for deletion on its
		// first frame.
		if (_remainTime > 0)
		{
			_remainTime -= RealTime.deltaTime;
			RemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(_remainTime);
		}
		else
		{
			// Sends the row's list index once the expiry time is used up.
			_parentUI.SendMessage("onClickDeletePostByTimeEnd", ListItem.Index, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnClick()
	{
		if (_parentUI == null)
			return;
	}
	
	public void OnClick_Read()
	{
		if (_parentUI == null)
			return;

		_parentUI.SendMessage("onClickPostRead", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnClick_Reward()
	{
		if (_parentUI == null)
			return;
		
		_parentUI.SendMessage("onClickPostReward", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void OnClick_Delete()
	{
		if (_parentUI == null)
			return;
		
		_parentUI.SendMessage("onClickBtnDelete", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
}
