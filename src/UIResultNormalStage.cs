using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The result screen of a cleared normal stage: the clear panel first, which sends the stage's end
/// to the server, and the gamble hammer in its place once the player asks for it.
/// </summary>
public class UIResultNormalStage : MonoBehaviour
{
	[SerializeField] private UIResultNormalStageClear _uiResultNormalStageClear;
	[SerializeField] private UIGambleHammer _uiGambleHammer;

	private void Start()
	{
		_uiGambleHammer.gameObject.SetActive(false);
		_uiResultNormalStageClear.gameObject.SetActive(true);
		_uiResultNormalStageClear.Init(this);
	}

	public void ShowResultGambleHammer(List<ItemInfo> listAddItem, List<ItemInfo_Jewel> listAddItemJewel, List<ItemInfo_Equip> listAddItemEquip,
		int nextSpotIndex, QuestInfo_Client nextQuestInfo, int nextStageIndex)
	{
		_uiResultNormalStageClear.gameObject.SetActive(false);
		_uiGambleHammer.gameObject.SetActive(true);
		_uiGambleHammer.Init(listAddItem, listAddItemJewel, listAddItemEquip, nextSpotIndex, nextQuestInfo, nextStageIndex);
	}
}
