/*
 * Button that asks the server to find a missing user; on success it opens the missing-hunter popup
 * with the reply and recycles itself.
 */
using masquerade_netmodule;

public class UIMissingUserButton : UnityEngine.MonoBehaviour
{
	bool _isSearchMap_FindUserInBar;

	public void OnClick_DetectMissingPerson()
	{
		// The flag blocks re-entry only while the request runs; it is cleared as soon as the call
		// returns, before the result is checked.
		if ( _isSearchMap_FindUserInBar )
			return;

		_isSearchMap_FindUserInBar = true;
		Res_SearchMap_FindUserInBar resMissingHunterInfo = NetModule.SearchMap_FindUserInBar();
		_isSearchMap_FindUserInBar = false;

		if ( resMissingHunterInfo == null )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox( 99997, MODAL_TYPE.OK, null, false );
			return;
		}

		// Only an mResult of 0 continues; any other code shows the server's error text.
		if ( resMissingHunterInfo.mResult != 0 )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( resMissingHunterInfo.mResult );
			return;
		}

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup( BASE_POPUP.MissingHunterInfo, resMissingHunterInfo );

		gameObject.Recycle();
	}
}
