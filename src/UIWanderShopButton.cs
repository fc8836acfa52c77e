/*
 * Lobby button that counts down the merchant's remaining time, recycles itself when the time runs
 * out, and opens the merchant popup when clicked.
 */
using UnityEngine;

public class UIWanderShopButton : UIButton
{
	[SerializeField] UILabel _lblRemainTime;
	float _remainTime;

	void OnDestroy()
	{
		_lblRemainTime = null;
	}

	public void Init( float remainTime )
	{
		_remainTime = remainTime;
	}

	void Update()
	{
		// A time of zero or less, including before Init is called, recycles the button on the next
		// frame.
		if ( _remainTime <= 0f )
		{
			gameObject.Recycle();
			return;
		}

		_remainTime -= UnityEngine.Time.deltaTime;

		// Above 60 seconds it shows hours and two-digit minutes, so 3725s gives 1 and "02";
		// otherwise it puts whole seconds into string 101014.
		if ( _remainTime > 60f )
			_lblRemainTime.text = Text.Str( (int)( _remainTime / 3600f ), " : ", ( (int)( ( _remainTime % 3600f ) / 60f ) ).ToString( "D2" ) );
		else
			_lblRemainTime.text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 101014 ), (int)_remainTime );
	}

	#region UI Event

	public void OnClick_OpenShop()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup( BASE_POPUP.WanderMerchant );
    }
	#endregion
}
