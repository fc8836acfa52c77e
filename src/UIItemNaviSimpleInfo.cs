/*
 * Drives one row of a location shortcut list. Init records the location kind and table index, then
 * a per-kind init method fills the name, the try-count label and the lock sprite. OnClick_Location
 * switches on the same stored kind and index. Depending on the kind, it sets the current spot and
 * shows the city, or it opens a stage, dungeon or tower popup. Both paths look the data up again
 * by index and return early when the lookup yields null.
 */
using UnityEngine;

/// <summary>
/// 위치 바로가기 간단정보
/// </summary>
public class UIItemNaviSimpleInfo : UIScrollListBase
{
	//-----------------------------
	//---------- member -----------
	[SerializeField] private UILabel _nameLabel;			// location name
	[SerializeField] private UILabel _tryCountLabel;		// 도전 가능 횟수 (던전만)
	[SerializeField] private UISprite _lockSprite;			// 이동 명시 상태

	/// <summary>
	/// Set by Init and read again by OnClick_Location, so Init has to run before the row is
	/// clicked.
	/// </summary>
	private Location _locationType;
	private int _locationIndex;

	//-----------------------------------
	//--------- MonoBehaviour -----------
	void OnDestroy()
	{
		_nameLabel = null;
		_tryCountLabel = null;
		_lockSprite = null;
	}

	//-----------------------------
	//----------- init ------------
	/// <summary>
	/// locationIndex 는 테이블 index 와 동일 
	/// </summary>
	public void Init(Location locationType, int locationIndex, DayType dayType)
	{
		_locationType = locationType;
		_locationIndex = locationIndex;

		// Stage and Spot share one path. Any other Location value leaves the labels and sprite as
		// they were.
		switch (locationType)
		{
			case Location.Stage:
			case Location.Spot:
				initAsStage();
				break;
			case Location.Dungeon:
				initAsDungeon(dayType);
				break;
			case Location.Infinite:
				initAsInfiniteTower(); 
				break;
			case Location.Event: 
				initAsEvent(); 
				break;
		}
	}

	private void initAsStage()
	{
		SpotInfo_Client spotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(_locationIndex);
		if (spotData == null)
		{
			return;
		}

		// A spot without progress info gets -1, which shows the lock. Any clear level, including
		// 0, hides it.
		int curNumber = (spotData.Info != null) ? spotData.Info.mClearLevel : -1;
		NGUITools.SetActive(_lockSprite.gameObject, curNumber == -1);
		
		// Main spots show their own name. Other spot types that IsMainSpot accepts combine the
		// spot name and the main stage name, separated by a space. A type matching neither keeps
		// the previous name text.
		if (spotData.Data.SpotType == SPOTTYPE.MAIN)
		{
			_nameLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(spotData.Data.StringIndex);
		}
		else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(spotData.Data.SpotType))
		{
			StageData stageData = Singleton<DataMgr>.Inst.GetStageData(spotData.Data.MainStageIndex);
			if (stageData == null) return;
			_nameLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(spotData.Data.StringIndex) + " " + Singleton<DataMgr>.Inst.GetStringNameData(stageData.StringIndex);
		} 

		NGUITools.SetActive(_tryCountLabel.gameObject, false);
	}

	private void initAsDungeon(DayType dayType)
	{
		DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_locationIndex);
		if (dungeonData == null) return;

		_nameLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(dungeonData.StringIndex);
		// Shows the user's daily dungeon ticket count over the Dungeon_Daily_Limit formula value
		// cast to int, as in "2/5".
		_tryCountLabel.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.DailyDungeonTicketCount + "/" + ((int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Dungeon_Daily_Limit)).ToString();

		// The lock shows on any day type other than the dungeon's own.
		NGUITools.SetActive(_lockSprite.gameObject, !(dayType == dungeonData.Day_Type));
	}

	private void initAsInfiniteTower()
	{
		InfiniteTowerData infiniteTowerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(_locationIndex);
		if (infiniteTowerData == null) return;

		_nameLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(infiniteTowerData.StringIndex);
		NGUITools.SetActive(_tryCountLabel.gameObject, false);
		// The lock shows whenever the user's current floor differs from this entry's floor, so
		// only the entry for the current floor is unlocked.
		NGUITools.SetActive(_lockSprite.gameObject, (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor > infiniteTowerData.Floor) ||
									(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.InfiniteTowerCurFloor < infiniteTowerData.Floor));	
	}

	private void initAsEvent()
	{
		NGUITools.SetActive(_tryCountLabel.gameObject, false);
		NGUITools.SetActive(_lockSprite.gameObject, false);
	}

	//-----------------------------
	//----------- event -----------
	/// <summary>
	/// 이동 처리 이벤트
	/// </summary>
	public void OnClick_Location()
	{
		switch (_locationType)
		{
			case Location.Stage:
			case Location.Spot:
				SpotInfo_Client spotData = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(_locationIndex);
				if (spotData == null)
				{
					return;
				}

				// The spot is made current for every found spot, even when neither branch below
				// opens a screen.
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(spotData);

				if (spotData.Data.SpotType == SPOTTYPE.MAIN)
				{
					MonoBehaviourSingleton<LobbyMgr>.Inst.ShowCity();
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(spotData.Data.SpotType))
				{
					StageData stageData = Singleton<DataMgr>.Inst.GetStageData(spotData.Data.MainStageIndex);
					// The StartStage popup receives the spot, a null slot and the main stage
					// index.
					if (stageData != null)
						MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.StartStage,
							new object[] { spotData, null, spotData.Data.MainStageIndex });
				}
				break;
			case Location.Dungeon:
				DungeonData dungeonData = Singleton<DataMgr>.Inst.GetDungeonData(_locationIndex);
				if (dungeonData == null) return;
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.DailyDungeon, new object[] { _locationIndex }); 
				break;
			case Location.Infinite:
				InfiniteTowerData infiniteTowerData = Singleton<DataMgr>.Inst.GetInfiniteTowerData(_locationIndex);
				if (infiniteTowerData == null) return;
				// The tower popup takes no arguments. The lookup above only decides whether it
				// opens.
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.InfiniteTower, new object[0]); 
				break;
			// Event rows do nothing when clicked.
			case Location.Event: 
				break;
		}
	}
}
