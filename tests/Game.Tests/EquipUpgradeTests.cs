/*
 * Each test runs a fresh Play, disposed by its using block, through script steps passed to Do and
 * asserts substrings of the screen text that a "screen" step returns. OpenDetail brings every test
 * to an open piece before one upgrade popup is walked, with gold and rubies read from the top menu
 * lines. Some tests also act on the game directly, selling through NetModule or calling a click
 * handler found in the scene, which changes the server's state or the picked object without a
 * scripted step.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using masquerade_netmodule;
using UnityEngine;
using Xunit;

/// <summary>
/// The equipment upgrades, each opened from the detail popup of a piece in a new guest's
/// inventory: enhancement with materials, transcendence, star upgrade, reforge, reinforce and the
/// sub-ability reset, each showing what the server made of the piece and took from the account;
/// an action that lacks its cost ends in the code's box.
/// </summary>
public class EquipUpgradeTests
{
    // A new guest's inventory (its gold 1,000, rubies 100), with the detail popup of the first
    // piece of the tab: the worn sword from its slot, the first star 7 sword of the weapon list, or
    // the star 6 hood of the armor list.
    static string OpenDetail(Play play, params string[] pick)
    {
        // Guest login, its confirm dialog, a nickname, then game start; the waits give the title
        // and lobby time to load.
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName Smith", "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        // The lobby's first-entry offers are closed here, so the asserted popup lists start with
        // UIPopupInventory.
        play.CloseOffers();
        play.Do("click UICityMenu.OnClick_Sub_Inventory", "wait 1");
        // The caller's steps choose the piece; the hood test passes a stone purchase instead and
        // clicks its piece afterwards.
        play.Do(pick);
        // The screen after the pick lets callers assert opening values such as +0 or +10.
        return play.Do("wait 1", "screen");
    }

    /// <summary>
    /// Used as OpenDetail's pick, it clicks the first item icon the open tab shows.
    /// </summary>
    const string Star7Sword = "click UIBaseItemIconInfo.OnClick_ItemIcon";

    [Fact]
    public void TwoPowerStonesMakeACertainEnhancementThatRaisesTheLevelForTheirGold()
    {
        using (Play play = new Play())
        {
            Assert.Contains("UIPopupEquipItemDetailInfo/_lblLevel: +0", OpenDetail(play, "click UIEquipmentSlot.OnClick_Icon"));
            // Each Select click adds one power stone; two give the 100 % chance at 200 gold.
            string chosen = play.Do("click UIPopupEquipItemDetailInfo.OnClick_Enhancement", "wait 1",
                "click UIGameItemCountSimpleInfo.OnClick_Select", "click UIGameItemCountSimpleInfo.OnClick_Select", "screen");
            Assert.Contains("UIPopupEquipItemEnhancement/_curLv: 0/10", chosen);
            Assert.Contains("_probSuccess: 100 %", chosen);
            Assert.Contains("_costValue: 200", chosen);

            // Gold falls from 1,000 to 800, and one of the three stones held stays listed.
            string enhanced = play.Do("click UIPopupEquipItemEnhancement.OnClick_Enhancement", "wait 3", "screen");
            Assert.Contains("_lblSystemMessage: The enhancement succeeded.", enhanced);
            Assert.Contains("UIPopupEquipItemEnhancement/_curLv: 1/10", enhanced);
            Assert.Contains("UICityTopMenu/_lblGold: 800", enhanced);
            Assert.Contains("_itemName: [FFFFFF]Power Stone[-]\nlabel UI Root/LobbyMgr/_wndRoot/UIPopupEquipItemEnhancement/_dragpanelMaterialItems/_itemPrefab_0/_etcItemCount: x 1", enhanced);

            // the last stone sold meanwhile: the server refuses an enhancement with it, and the top menu works again
            long stone = 0;
            // The method fills stone by reference, and that value is sent as the sale's mItemIdx.
            GameMgr.Inst.UserInfo.GetItemMgr().GetMaterialItemCountBy(ITEMTYPE.MATERIAL, 601011000, ref stone);
            // The sale goes past the popup, so its list still offers a stone the account no longer
            // holds.
            NetModule.Item_Sell(new List<SellItem> { new SellItem { mItemIdx = stone, mCount = 1 } });
            // Only the box's line is asserted here, not its text.
            string refused = play.Do("click UIGameItemCountSimpleInfo.OnClick_Select", "click UIPopupEquipItemEnhancement.OnClick_Enhancement", "wait 1", "screen");
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: ", refused);
            // After the box is confirmed, the gold plus button stacks UIPopupShop on the three
            // open popups, so the top menu takes input again.
            Assert.Contains("popups: UIPopupInventory, UIPopupEquipItemDetailInfo, UIPopupEquipItemEnhancement, UIPopupShop\n",
                play.Do("click UIMsgBox.OnButtonConfirm", "click UICityTopMenu.OnClickShopGoldPlus", "wait 1", "screen"));
        }
    }

    [Fact]
    public void TheWornHoodEnhancesPastPlusOneWithAStoneBoughtFromTheWanderMerchant()
    {
        using (Play play = new Play())
        {
            // a fourth power stone for 100 gold, then the hood from its slot
            OpenDetail(play, "click UICityTopMenu.OnClick_OpenWanderShop", "wait 1", "click UIWanderShopItemInfo.OnClick_Item",
                "click UIMsgBoxBuyItem.OnClick_Yes", "wait 1", "click UIWanderMerchant.OnClick_Close");
            // A scripted OnClick_Icon reaches the sword's slot, so the hood's slot is found by its
            // object name and clicked directly.
            foreach (UIEquipmentSlot slot in Object.FindObjectOfType<UIPopupInventory>().GetComponentsInChildren<UIEquipmentSlot>())
            {
                if (slot.name == "_slotHead") slot.OnClick_Icon();
            }
            const string Stone = "click UIGameItemCountSimpleInfo.OnClick_Select";
            string first = play.Do("wait 1", "click UIPopupEquipItemDetailInfo.OnClick_Enhancement", "wait 1", Stone, Stone,
                "click UIPopupEquipItemEnhancement.OnClick_Enhancement", "wait 3", "screen");
            Assert.Contains("UIPopupEquipItemEnhancement/_curLv: 1/10", first);
            Assert.Contains("UIPopupEquipItemEnhancement/_nextLv: 2/10", first);

            // The second pair uses the last of four stones, three from the start plus the one
            // bought: 1,000 − 100 − 200 − 200 leaves 500 gold.
            string second = play.Do(Stone, Stone, "click UIPopupEquipItemEnhancement.OnClick_Enhancement", "wait 3", "screen");
            Assert.Contains("UIPopupEquipItemEnhancement/_curLv: 2/10", second);
            Assert.Contains("UIPopupEquipItemEnhancement/_nextLv: 3/10", second);
            Assert.Contains("UICityTopMenu/_lblGold: 500", second);
        }
    }

    [Fact]
    public void TranscendenceTakesASpareCopyAndWithoutOneTheServerRefuses()
    {
        using (Play play = new Play())
        {
            // The spare sword starts at +10, the top of the 0/10 range, so transcendence is its
            // next step.
            Assert.Contains("_lblLevel: +10", OpenDetail(play, Star7Sword));
            // Pressed with no material chosen; the next level 11/15 shows in the [AAAAAA] colour.
            string refused = play.Do("click UIPopupEquipItemDetailInfo.OnClick_OverEnhancement", "wait 1",
                "click UIPopupEquipItemEnhancement.OnClick_OverEnhancement", "wait 1", "screen");
            Assert.Contains("UIPopupEquipItemEnhancement/_nextLv: [AAAAAA]11/15[-]", refused);
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: Not enough materials.", refused);

            string transcended = play.Do("click UIMsgBox.OnButtonConfirm", "click UIGameItemCountSimpleInfo.OnClick_Select",
                "click UIPopupEquipItemEnhancement.OnClick_OverEnhancement", "wait 2", "screen");
            Assert.Contains("UIPopupEquipItemEnhancement/_curLv: [AAAAAA]11/15[-]", transcended);
            // 1,000 − 500: the transcendence's gold cost.
            Assert.Contains("UICityTopMenu/_lblGold: 500", transcended);
            // The copy used was the only row of the material list, so no first row remains.
            Assert.DoesNotContain("_dragpanelMaterialItems/_itemPrefab_0", transcended);
        }
    }

    [Fact]
    public void AStarUpgradeAsksFirstAndEndsInTheSuccessPopup()
    {
        using (Play play = new Play())
        {
            OpenDetail(play, "click UIPopupInventory.OnClick_Armor", "click UIBaseItemIconInfo.OnClick_ItemIcon");
            // The upgrade asks before spending, so cost and question are read with the box still
            // open.
            string asked = play.Do("click UIPopupEquipItemDetailInfo.OnClick_Upgrade", "wait 1", "click UIPopupEquipItemUpgrade.OnClick_Upgrade", "screen");
            Assert.Contains("UIPopupEquipItemUpgrade/_lblCost: 800", asked);
            Assert.Contains("_uiMsgBox/_contents: Raise Leather Hood (star 6) by one star?", asked);

            // Yes sends the upgrade; the success popup replaces the detail popup, and gold falls
            // 1,000 − 800 = 200.
            string upgraded = play.Do("click UIMsgBox.OnButtonYes", "wait 2.5", "screen");
            Assert.Contains("popups: UIPopupInventory, UIPopupEquipItemSuccess\n", upgraded);
            Assert.Contains("UIPopupEquipItemSuccess/_lblSuccess: The star upgrade succeeded.", upgraded);
            Assert.Contains("UICityTopMenu/_lblGold: 200", upgraded);
        }
    }

    [Fact]
    public void AReforgeTakesTheNextStepForItsPowderAndGold()
    {
        using (Play play = new Play())
        {
            OpenDetail(play, Star7Sword);
            Assert.Contains("UIPopupEquipItemReforge/_curReforgeLabel: 1/3", play.Do("click UIPopupEquipItemDetailInfo.OnClick_Reforge", "wait 1", "screen"));

            // One reforge moves 1/3 to 2/3 and takes all 1,000 gold.
            string reforged = play.Do("click UIPopupEquipItemReforge.OnClick_Reforge", "wait 2.5", "screen");
            Assert.Contains("UIPopupEquipItemReforge/_curReforgeLabel: 2/3", reforged);
            Assert.Contains("UIPopupEquipItemReforge/_materialInfo/_lblCount: [FFFFFF]3/3[-]", reforged);
            Assert.Contains("UICityTopMenu/_lblGold: 0", reforged);
        }
    }

    [Fact]
    public void AReinforceTakesInTheChosenCopyAndCloses()
    {
        using (Play play = new Play())
        {
            Assert.Contains("_lblIvenItemCount: [FFFFFF]15/200", OpenDetail(play, Star7Sword));
            string opened = play.Do("click UIPopupEquipItemDetailInfo.OnClick_Reinforce", "wait 1", "screen");
            // The reinforce target is +20, from the +10 shown before.
            Assert.Contains("UIPopupEquipItemReinforce/_lblNextLevel: [FFD700]+20[-]", opened);

            // the copy's row in the popup's list, as a click on it hands it over
            Object.FindObjectOfType<UIPopupEquipItemReinforce>().GetComponentInChildren<UIListItem>().GetComponent<UIBaseItemIconInfo>().OnClick_ItemIcon();
            // With an enhanced copy chosen, reinforce asks first, so cost and question are read
            // before any answer.
            string asked = play.Do("click UIPopupEquipItemReinforce.OnClick_Reinforce", "screen");
            Assert.Contains("UIPopupEquipItemReinforce/_lblCost: 500", asked);
            Assert.Contains("_uiMsgBox/_contents: The chosen material is enhanced. Use it anyway?", asked);

            // Yes spends 500 of 1,000 gold, takes the copy (15 to 14 slots) and closes the
            // reinforce popup back to the detail.
            string reinforced = play.Do("click UIMsgBox.OnButtonYes", "wait 2.5", "screen");
            Assert.Contains("popups: UIPopupInventory, UIPopupEquipItemDetailInfo\n", reinforced);
            Assert.Contains("UICityTopMenu/_lblGold: 500", reinforced);
            Assert.Contains("_lblIvenItemCount: [FFFFFF]14/200", reinforced);
        }
    }

    [Fact]
    public void ASubAbilityResetShowsItsResultAndASecondOneLacksTheRubies()
    {
        using (Play play = new Play())
        {
            OpenDetail(play, "click UIPopupInventory.OnClick_Armor", "click UIBaseItemIconInfo.OnClick_ItemIcon");
            string opened = play.Do("click UIPopupEquipItemDetailInfo.OnClick_SubAbilityReset", "wait 1", "screen");
            // The first sub-ability reads 30 before the reset, which costs 60 rubies.
            Assert.Contains("UIPopupEquipItemSubAbilityReset/_subAbilityInfos0/_lblValue: 30", opened);
            Assert.Contains("UIPopupEquipItemSubAbilityReset/_costValue: 60", opened);

            // The reset opens its result popup on top; rubies fall 100 − 60 = 40.
            string reset = play.Do("click UIPopupEquipItemSubAbilityReset.OnClick_Reset", "wait 1.5", "screen");
            Assert.Contains("popups: UIPopupInventory, UIPopupEquipItemDetailInfo, UIPopupEquipItemSubAbilityReset, UIPopupEquipItemSubAbilityResetResult\n", reset);
            Assert.Contains("UIPopupEquipItemSubAbilityResetResult/_subAbilityInfos1/_lblName: ", reset);
            Assert.Contains("UICityTopMenu/_lblCash: 40", reset);
            // the result shows the values that the reset drew, as the reset popup does
            string drawn = Regex.Match(reset, "UIPopupEquipItemSubAbilityReset/_subAbilityInfos0/_lblValue: (.*)").Groups[1].Value;
            Assert.Contains("UIPopupEquipItemSubAbilityResetResult/_subAbilityInfos0/_lblValue: " + drawn + "\n", reset);

            // No shortage box exists yet, so the one asserted below comes from the second reset.
            Assert.Null(Object.FindObjectOfType<UIMsgBoxGoodsInSufficient>());
            // After the result is exited, the second reset needs 60 rubies with 40 held.
            play.Do("click UIPopupEquipItemSubAbilityResetResult.OnClick_Exit", "click UIPopupEquipItemSubAbilityReset.OnClick_Reset", "wait 1.5");
            string lacking = play.Do("screen");
            Assert.Contains("_uiMsgBoxGoodsInSufficient/_msg: Not enough rubies.", lacking);
            // Cash stays at 40, so the refused reset spent nothing.
            Assert.Contains("UICityTopMenu/_lblCash: 40", lacking);
        }
    }
}
