/*
 * Popup that shows the outcome of a search for a missing hunter, built from the
 * Res_SearchMap_FindUserInBar reply passed to Init. It sets the class icon and nickname, then
 * picks the message, comment and picture from the reply's find-result type. On exit, the reply's
 * gold value is written to the user's gold before the base exit runs.
 */
using masquerade_netmodule;

public class UIMissingHunterInfo : BasePopup
{
	public UISprite CharClassImg;
	public UILabel CharNickName;

	public UILabel Message;
	public UILabel Comment;
	public UISprite MissingHunterImg;

	Res_SearchMap_FindUserInBar _resMissingHunterInfo;

	void OnDestroy()
	{
		CharClassImg = null;
		CharNickName = null;
		Message = null;
		Comment = null;
		MissingHunterImg = null;
		_resMissingHunterInfo = null;
	}

	public override bool Init( params object[] paramList )
	{
		base.Init( paramList );

		try
		{
			// Any exception after this point, such as from a failed cast or the lookups below, is
			// logged and makes Init return false.
			_resMissingHunterInfo = (Res_SearchMap_FindUserInBar)paramList[ 0 ];

			if ( _resMissingHunterInfo == null )
				return false;

			PCData resultPC = Singleton<DataMgr>.Inst.GetPCData( _resMissingHunterInfo.mUsingCharacterID );
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass( ref CharClassImg, resultPC.CharacterClass );
			CharNickName.text = _resMissingHunterInfo.mNickname;

			// The sprite suffix defaults to "_lam", with Phaedra and Reaper given their own
			// suffix; it is joined below to "miss_lose" or "miss_win".
			string imageName = "_lam";

			if ( resultPC.CharacterClass == CharacterClass.Phaedra )
				imageName = "_phae";
			else if ( resultPC.CharacterClass == CharacterClass.Reaper )
				imageName = "_rea";

			// Types 1 and 2 share the message and the lose image and differ only in the comment;
			// type 3 uses the win texts and image; type 0 only logs a warning, and any other value
			// sets nothing.
			switch ( _resMissingHunterInfo.mFindResultType )
			{
				case 0:
					{
						UnityEngine.Debug.LogWarning( "##[Warning] 실종결과가 존재하지 않음" );
					}
					break;
				case 1:
					{
						Message.text = Singleton<DataMgr>.Inst.GetStringNameData( 112502 );
						Comment.text = Singleton<DataMgr>.Inst.GetStringNameData( 112506 );
						MissingHunterImg.spriteName = Text.Str( "miss_lose", imageName );
					}
					break;
				case 2:
					{
						Message.text = Singleton<DataMgr>.Inst.GetStringNameData( 112502 );
						Comment.text = Singleton<DataMgr>.Inst.GetStringNameData( 112504 );
						MissingHunterImg.spriteName = Text.Str( "miss_lose", imageName );
					}
					break;
				case 3:
					{
						Message.text = Singleton<DataMgr>.Inst.GetStringNameData( 112503 );
						Comment.text = Singleton<DataMgr>.Inst.GetStringNameData( 112505 );
						MissingHunterImg.spriteName = Text.Str( "miss_win", imageName );
					}
					break;
				}

			return true;
		}
		catch ( System.Exception e )
		{
			CrashReportToolWrapper.LogHandledException( e );
		}

		return false;
	}

	public override void OnClick_Exit()
	{
		// The gold is assigned outright rather than added, so the reply's value becomes the user's
		// balance.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _resMissingHunterInfo.mChangeGold;
		base.OnClick_Exit();
	}
}
