using Xunit;

/// <summary>
/// The inventory's item detail popups: a piece of equipment is put on and taken off (the stats
/// change, and the server's account keeps it over a new start); items are sold for their table
/// price, and a sale the server refuses ends in the code's error box.
/// </summary>
public class InventoryTests
{
    static string OpenInventory(Play play, string name)
    {
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        play.CloseOffers();
        return play.Do("click UICityMenu.OnClick_Sub_Inventory", "wait 1", "screen");
    }

    [Fact]
    public void AnEquipmentPieceIsPutOnAndTakenOffFromItsDetail()
    {
        using (Play play = new Play())
        {
            Assert.Contains("UIPopupInventory/_lblOffence: 85", OpenInventory(play, "Wearer"));

            // the first row of the weapon tab: a spare sword at +10, not worn
            string detail = play.Do("click UIBaseItemIconInfo.OnClick_ItemIcon", "wait 1", "screen");
            Assert.Contains("popups: UIPopupInventory, UIPopupEquipItemDetailInfo\n", detail);
            Assert.Contains("UIPopupEquipItemDetailInfo/_lblName: Iron Sword", detail);
            Assert.Contains("UIPopupEquipItemDetailInfo/_lblLevel: +10", detail);
            Assert.Contains("UIPopupEquipItemDetailInfo/_mainAbilityInfo/_lblValue: 175", detail);
            Assert.DoesNotContain("_lblEquipped", detail);

            // on: the worn +0 sword comes out of the weapon slot into the list
            string on = play.Do("click UIPopupEquipItemDetailInfo.OnClick_EquipItem", "wait 1", "screen");
            Assert.Contains("UIPopupInventory/_lblOffence: 235", on);
            Assert.Contains("UIPopupEquipItemDetailInfo/_lblEquipped: Equipped", on);

            // off: the weapon slot is left empty, and the sword is back in the list
            string off = play.Do("click UIPopupEquipItemDetailInfo.OnClick_EquipItem", "wait 1", "screen");
            Assert.Contains("UIPopupInventory/_lblOffence: 60", off);
            Assert.Contains("_itemPrefab_2/_lblItemName: Iron Sword", off);

            play.Restart();
            string again = play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3", "click UICityMenu.OnClick_Sub_Inventory", "wait 1", "screen");
            Assert.Contains("UIPopupInventory/_lblOffence: 60", again);
        }
    }

    [Fact]
    public void ItemsAreSoldForTheirPriceAndMoreThanIsHeldIsRefused()
    {
        using (Play play = new Play())
        {
            OpenInventory(play, "Seller");

            // a piece of equipment from its detail: the spare sword at +10, 2,000 gold
            string sold = play.Do("click UIBaseItemIconInfo.OnClick_ItemIcon", "wait 1", "click UIPopupEquipItemDetailInfo.OnClick_Sell", "wait 1",
                "click UIPopupItemSales.OnClick_Sell", "wait 1", "screen");
            Assert.Contains("popups: UIPopupInventory\n", sold);
            Assert.Contains("_lblGold: 3,000", sold);
            Assert.Contains("_lblIvenItemCount: [FFFFFF]14/200", sold);

            // a stack of five drilling tools at 50: nine is more than is held
            string sale = play.Do("click UIPopupInventory.OnClick_Consumable", "click UIBaseItemIconInfo.OnClick_ItemIcon", "wait 1",
                "click UIPopupItemDetailInfo.OnClick_Sell", "wait 1", "screen");
            Assert.Contains("UIPopupItemSales/_costValue: 250", sale);
            string refused = play.Do("input UIPopupItemSales._inputCount 9", "click UIPopupItemSales.OnClick_Sell", "wait 1", "screen");
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: Not enough materials.", refused);
            Assert.Contains("_lblGold: 3,000", refused);

            // an emptied count sells nothing, and the count typed after it sells
            string all = play.Do("click UIMsgBox.OnButtonConfirm", "input UIPopupItemSales._inputCount", "click UIPopupItemSales.OnClick_Sell",
                "input UIPopupItemSales._inputCount 5", "click UIPopupItemSales.OnClick_Sell", "wait 1", "screen");
            Assert.Contains("_lblGold: 3,250", all);
            Assert.DoesNotContain("Drilling Tool", all);
            Assert.Contains("_lblIvenItemCount: [FFFFFF]13/200", all);

            // mask pieces from the mask screen, at 10
            string pieces = play.Do("click LobbyMgr.OnClick_ExitByFirstPopup", "click UICityMenu.OnClick_Sub_Mask", "wait 1", "click UIPopupMask.OnClick_Tab_MaskPiece",
                "click UIGameMaskPieceItemIconInfo.OnClick_MaskPiece", "click UIPopupMask.OnClick_Sell_MaskPiece", "wait 1",
                "input UIPopupItemSales._inputCount 3", "click UIPopupItemSales.OnClick_Sell", "wait 1", "screen");
            Assert.Contains("_lblGold: 3,280", pieces);
            Assert.Equal(7, GameMgr.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, 603011000));
        }
    }
}
