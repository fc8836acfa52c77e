using System.Collections.Generic;
using Xunit;

/// <summary>
/// The jewel screens from a new guest's lobby: the sockets of the worn sword, opened from its detail
/// panel in the inventory (a socket drilled, a jewel picked on its colour's tab and set, then taken
/// out), and a jewel enhanced with two others of its star. Each result shows on screen and in the
/// server's account; a socket the gold does not cover ends in the code's own box.
/// </summary>
public class JewelTests
{
    const string Sockets = "UIPopupJewelItemEquipment/";
    const string Enhance = "UIPopupJewelItemEnhance/";

    static readonly string[] ToLobby = { "wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
        "input UITitle._inputNickName Jules", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3" };

    // The account's pieces, as the server answers them.
    static ItemInfo_Equip Sword()
    {
        return NetModule.GetEquipItemList().mItemList.Find(e => e.mID == 101011000);
    }

    static List<ItemInfo_Jewel> Jewels()
    {
        return NetModule.GetJewelItemList().mItemList;
    }

    [Fact]
    public void ASocketIsDrilledAJewelSetAndTakenOutAndTheNextSocketWantsMoreGoldThanIsLeft()
    {
        using (Play play = new Play())
        {
            play.Do(ToLobby);
            play.CloseOffers();
            string opened = play.Do("click UICityMenu.OnClick_Sub_Inventory", "wait 1", "click UIEquipmentSlot.OnClick_Icon", "wait 1",
                "click UIPopupEquipItemDetailInfo.OnClick_JewelEquipment", "wait 1", "screen");
            Assert.Contains("popups: UIPopupInventory, UIPopupEquipItemDetailInfo, UIPopupJewelItemEquipment\n", opened);
            Assert.Contains(Sockets + "_equipItemName: [FFFFFF]Iron Sword[-]", opened);
            Assert.Contains(Sockets + "_jewelItemHoles0/_lblInfo: Locked socket", opened);

            // a socket for a drilling tool and 500 gold
            Assert.Contains("_uiMsgBoxMaterial/_msg: Drilling Tool will be used to drill a socket. Drill it?",
                play.Do("click UIPopupJewelItemEquipment.OnClick_AddJewelHole1", "screen"));
            string drilled = play.Do("click UIMsgBoxMaterial.OnClick_Yes", "wait 1", "screen");
            Assert.Contains(Sockets + "_jewelItemHoles0/_lblInfo: Empty socket", drilled);
            Assert.Contains(Sockets + "_jewelItemHoles1/_lblInfo: Locked socket", drilled);
            Assert.Contains("UICityTopMenu/_lblGold: 500", drilled);
            Assert.Equal(1, Sword().mSocketCnt);
            Assert.Equal(4, NetModule.GetItemList().mItemList.Find(i => i.mID == 602011000).mCnt);

            // the colour tabs: blue lists the ice jewel, red the three fire jewels
            Assert.Contains(Sockets + "_dragpanel_JewelList/_itemPrefab_0/_jewelItemName: [FFFFFF]Ice Jewel[-]",
                play.Do("click UIPopupJewelItemEquipment.OnClick_Blue_JewelTab", "screen"));
            Assert.Contains(Sockets + "_dragpanel_JewelList/_itemPrefab_2/_jewelItemName: [FFFFFF]Fire Jewel[-]",
                play.Do("click UIPopupJewelItemEquipment.OnClick_Red_JewelTab", "screen"));

            // a fire jewel picked, then the arrow over the open socket
            string set = play.Do("click UIGameJewelItemSimpleInfo.OnClick_JewelItem", "click UIPopupJewelItemEquipment.OnClick_SelectArrow1", "wait 1", "screen");
            Assert.Contains(Sockets + "_jewelItemHoles0/_lblInfo: [FFFFFF]Fire Jewel[-]", set);
            Assert.Contains(Sockets + "_lblEleAttackPower0: 5", set);
            Assert.DoesNotContain(Sockets + "_dragpanel_JewelList/_itemPrefab_2/", set);
            ItemInfo_Equip sword = Sword();
            long jewelIdx = sword.mlistSocketIdx[0];
            Assert.Equal(sword.mIdx, Jewels().Find(j => j.mIdx == jewelIdx).mInstallEquipIdx);

            // taken out for 50 rubies
            Assert.Contains("_uiMsgBoxGoods/_msg: Take Fire Jewel out of its socket?", play.Do("click UIPopupJewelItemEquipment.OnClick_RemoveJewel1", "screen"));
            string removed = play.Do("click UIMsgBoxGoods.OnClick_Yes", "wait 1", "screen");
            Assert.Contains(Sockets + "_jewelItemHoles0/_lblInfo: Empty socket", removed);
            Assert.Contains(Sockets + "_dragpanel_JewelList/_itemPrefab_2/_jewelItemName: [FFFFFF]Fire Jewel[-]", removed);
            Assert.Contains("UICityTopMenu/_lblCash: 50", removed);
            Assert.Equal(0, Sword().mlistSocketIdx[0]);
            Assert.Equal(0, Jewels().Find(j => j.mIdx == jewelIdx).mInstallEquipIdx);

            // the second socket wants 1,000 gold: the code's box, and nothing is drilled
            string lacking = play.Do("click UIPopupJewelItemEquipment.OnClick_AddJewelHole2", "screen");
            Assert.Contains("_uiMsgBoxMaterial/_msg: Not enough gold.", lacking);
            Assert.Contains("_uiMsgBoxMaterial/_needGold: [FF0000]1,000[-]", lacking);
            Assert.Equal(1, Sword().mSocketCnt);
        }
    }

    [Fact]
    public void AJewelEnhancedWithTwoOfItsStarIsSureToReachTheNextLevel()
    {
        using (Play play = new Play())
        {
            // a fire jewel's detail from the sword's sockets, and its enhancement from there
            play.Do(ToLobby);
            play.CloseOffers();
            play.Do("click UICityMenu.OnClick_Sub_Inventory", "wait 1", "click UIEquipmentSlot.OnClick_Icon", "wait 1",
                "click UIPopupEquipItemDetailInfo.OnClick_JewelEquipment", "wait 1", "click UIPopupJewelItemEquipment.OnClick_Red_JewelTab",
                "click UIGameJewelItemSimpleInfo.OnClick_JewelItem", "wait 1", "click UIPopupItemDetailInfo.OnClick_JewelEnhance");
            BasePopup popup = MonoBehaviourSingleton<UIWndMgr>.Inst.GetBasePopup("UIPopupJewelItemEnhance");
            string opened = play.Do("wait 1", "screen");
            Assert.Contains(", UIPopupJewelItemEnhance\n", opened);
            Assert.Contains(Enhance + "_curLv: 0", opened);
            Assert.Contains(Enhance + "_nextLv: 1", opened);
            Assert.Contains(Enhance + "_dragpanel_JewelList/_itemPrefab_1/_itemName: [FFFFFF]Fire Jewel[-]", opened);

            // each material of the same star adds 50% and costs 200 gold
            foreach (UIGameItemCountSimpleInfo row in popup.GetComponentsInChildren<UIGameItemCountSimpleInfo>())
            {
                row.OnClick_Select();
            }
            string picked = play.Do("screen");
            Assert.Contains(Enhance + "_probSuccess: 100 %", picked);
            Assert.Contains(Enhance + "_costValue: 400", picked);

            string enhanced = play.Do("click UIPopupJewelItemEnhance.OnClick_Enhancement", "wait 3", "screen");
            Assert.Contains("GameUIMgr/_lblSystemMessage: The enhancement succeeded.", enhanced);
            Assert.Contains(Enhance + "_curLv: 1", enhanced);
            Assert.Contains(Enhance + "_mainAbility/_lblValue: 6", enhanced);
            Assert.DoesNotContain(Enhance + "_dragpanel_JewelList/_itemPrefab_0/", enhanced);
            Assert.Contains("UICityTopMenu/_lblGold: 600", enhanced);
            // the one fire jewel left is the enhanced one
            Assert.Equal(501011001, Assert.Single(Jewels(), j => j.mID / 1000 == 501011).mID);

            // set into a socket drilled after it, the jewel shows its level there
            play.Do("click UIMsgBox.OnButtonConfirm", "click UIPopupJewelItemEnhance.OnClick_Exit", "click UIPopupItemDetailInfo.OnClick_Exit", "wait 1",
                "click UIPopupJewelItemEquipment.OnClick_AddJewelHole1", "click UIMsgBoxMaterial.OnClick_Yes", "wait 1", "click UIPopupJewelItemEquipment.OnClick_Red_JewelTab");
            string set = play.Do("click UIGameJewelItemSimpleInfo.OnClick_JewelItem", "click UIPopupJewelItemEquipment.OnClick_SelectArrow1", "wait 1", "screen");
            Assert.Contains(Sockets + "_jewelItemHoles0/_lblInfo: [FFFFFF]Fire Jewel[-]", set);
            Assert.Contains(Sockets + "_jewelItemHoles0/_lblEnhanceLv: +1", set);
        }
    }
}
