/*
 * Tests that drive the game through the host's command lines and check the printed screen text and
 * the user data behind it: masks, their upgrade, costumes, skill presets, class limits, the album,
 * character and user details, and skill tooltips. Each test signs up a new guest with NewGuest,
 * then acts through the city menus; where a piece normally sits on another feature's screen,
 * PlaceSkillPreset or EngineLoop.Place puts it over the city. Row and Field reach live objects and
 * private fields that no command names. Asserts made after StartAgain read only what the server
 * kept, because the restart replaces the running host on the same data folder.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Masks, costumes, presets, the album and the character and user details, through the city's
/// menus (and, where the screen that holds a piece is another feature's, that piece placed as its
/// screen would hold it) against the server stand-in, which keeps what they change.
/// </summary>
public class MaskPresetTests
{
    /// <summary>
    /// Path prefix of the lobby's window root in the screen dump; popup label lines are matched as
    /// this prefix plus the popup's own path, so a popup opened elsewhere would not match.
    /// </summary>
    const string Popup = "UI Root/LobbyMgr/_wndRoot/";

    /// <summary>
    /// Takes a fresh account from the title screen to the city: guest sign-in, the confirm box, the
    /// nickname and game start. The nickname can only be typed after the sign-in, because its input
    /// panel shows up only then.
    /// </summary>
    static void NewGuest(Play play, string name)
    {
        play.Do("wait 3", "click UITitle.OnClick_HiveGuestLogin", "press UISimpleMsgBox(Clone)/grp_btn_two/btn_yes", "wait 1",
            "input UITitle._inputNickName " + name, "click UITitle.OnClick_OK_CreateNickName", "click UITitle.OnClick_GameStart", "wait 3");
        // The lobby entry opens offers over the city; left open, they would add extra names to the
        // "popups:" line that later asserts match exactly.
        play.CloseOffers();
    }

    // The program started again on the same device: the guest signs in by itself.
    static void StartAgain(Play play)
    {
        // Restart starts a new host on the same data folder, so the account is remembered and no
        // nickname is asked.
        play.Restart();
        // Only game start is clicked, because the guest is signed in again without the login
        // buttons.
        play.Do("wait 3", "click UITitle.OnClick_GameStart", "wait 3");
        // CloseOffers loops until no popup is open, so this works whether or not the offers show
        // again on this start.
        play.CloseOffers();
    }

    // The first active component of that class under an object of that name.
    static T Row<T>(string under) where T : Component
    {
        // Searches every root, and for each root every component of type T in its children, in
        // that order. For each component it walks up from the component's own transform through
        // its parents, so an object that itself has the name also matches. The first match wins,
        // which makes a name shared by several lists, such as "_itemPrefab_1", pick whichever list
        // is found first.
        foreach (GameObject root in EngineLoop.Roots)
        {
            foreach (T c in root.GetComponentsInChildren<T>())
            {
                for (Transform t = c.transform; t != null; t = t.parent)
                {
                    if (t.name == under) return c;
                }
            }
        }
        // Callers call a method on the result straight away, so when nothing matches, the test
        // ends with an exception there.
        return null;
    }

    /// <summary>
    /// Reads a private instance field by name on the owner's runtime type; a wrong name makes
    /// GetField return null and a wrong T fails the cast, both as exceptions.
    /// </summary>
    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    /// <summary>
    /// The active character slot's info holds the worn mask ID, the costume ID and the costume
    /// visibility byte that the tests assert.
    /// </summary>
    static CharacterInfo Worn()
    {
        return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info;
    }

    // The pre-battle preset switch, as the stage, tower and dungeon screens hold it, over the city.
    static UIGameSkillPreset PlaceSkillPreset()
    {
        // The preset switch is placed bare under UI Root and filled by Init; a click on its skill
        // icon is what opens UIPopupCharPreset. After StartAgain it has to be placed again.
        UIGameSkillPreset preset = EngineLoop.Place("UI Root/UIGameSkillPreset", typeof(UIGameSkillPreset), null).GetComponent<UIGameSkillPreset>();
        preset.Init();
        return preset;
    }

    [Fact]
    public void TheMaskScreenListsTheMasksAndTheirPieces()
    {
        // Dispose stops the server this Play started.
        using (Play play = new Play())
        {
            NewGuest(play, "Mia");
            // A new guest holds 3 of 3 masks, and the worn one is at level 0.
            string masks = play.Do("click UICityMenu.OnClick_Sub_Mask", "wait 1", "screen");
            Assert.Contains(Popup + "UIPopupMask/_labelMaskCount: 3/3", masks);
            Assert.Contains(Popup + "UIPopupMask/_labelEquipMaskLevel: 0", masks);

            string pieces = play.Do("click UIPopupMask.OnClick_Tab_MaskPiece", "screen");
            // The first piece row shows 10 pieces; the upgrade test below uses all of them in one
            // step.
            Assert.Contains("UIPopupMask/_dragPanelMaskPieces/_itemPrefab_0/_lblCount: × 10", pieces);
        }
    }

    [Fact]
    public void AMaskEquippedFromItsInfoStaysWornAfterTheProgramStartsAgain()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Ned");
            // The worn mask's info opens over the mask screen, so both names are listed in stack
            // order.
            string info = play.Do("click UICityMenu.OnClick_Sub_Mask", "wait 1", "click UIPopupMask.OnClick_CurMask_DetailInfo", "wait 1", "screen");
            Assert.Contains("popups: UIPopupMask, UIPopupMaskItemInfoEquip\n", info);

            string equipped = play.Do("click UIPopupMaskItemInfoEquip.OnClick_Equip", "wait 1", "screen");
            // Equipping closes the info popup, which leaves only the mask screen.
            Assert.Contains("popups: UIPopupMask\n", equipped);

            StartAgain(play);
            // The same ID that the class test later calls the knight's mask remains worn after the
            // restart.
            Assert.Equal(201011000, Worn().mUseMaskID);
            Assert.Contains(Popup + "UIPopupMask/_labelEquipMaskLevel: 0", play.Do("click UICityMenu.OnClick_Sub_Mask", "wait 1", "screen"));
        }
    }

    [Fact]
    public void AMaskUpgradeRaisesItsLevelForItsPiecesAndGoldAndWithoutPiecesShowsTheBox()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Una");
            // Order matters: the piece tab and piece are chosen first, then the worn mask's info,
            // and only from there the enhance popup.
            play.Do("click UICityMenu.OnClick_Sub_Mask", "wait 1", "click UIPopupMask.OnClick_Tab_MaskPiece", "click UIGameMaskPieceItemIconInfo.OnClick_MaskPiece",
                "click UIPopupMask.OnClick_CurMask_DetailInfo", "wait 1", "click UIPopupMaskItemInfoEquip.OnClick_Enhance", "wait 1");
            // Worked numbers: level 0 becomes 1 of 5, pieces go from 10 to 0, and gold goes from
            // 1,000 to 500, so one step takes all 10 pieces and 500 gold.
            string upgraded = play.Do("click UIPopupMaskItemEnhance.OnClick_Enhance", "wait 3", "screen");
            Assert.Contains("UIPopupMaskItemEnhance/_lblCurLevel: 1/5", upgraded);
            Assert.Contains("UIPopupMaskItemEnhance/_lblMaskPieceCount: 0/10", upgraded);
            Assert.Contains("UICityTopMenu/_lblGold: 500", upgraded);

            // A second upgrade with 0 pieces shows the message box and does not go to the server.
            string lacking = play.Do("click UIPopupMaskItemEnhance.OnClick_Enhance", "screen");
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: Not enough mask pieces.", lacking);
            // the upgraded mask is the worn one: the mask screen shows the stats it gives, as after a new start
            Assert.Contains(Popup + "UIPopupMask/_labelAP: 87", play.Do("click UIMsgBox.OnButtonConfirm", "click UIPopupMaskItemEnhance.OnClick_Exit",
                "click UIPopupMaskItemInfoEquip.OnClick_Exit", "wait 1", "screen"));
            // the piece picked before is used up: the sell button has none to offer
            int faults = EngineLoop.Exceptions.Count;
            // Counting engine exceptions before and after shows that selling with no piece left
            // closes quietly rather than failing inside a handler.
            Assert.Contains("popups: UIPopupMask\n", play.Do("click UIPopupMask.OnClick_Sell_MaskPiece", "wait 1", "screen"));
            Assert.Equal(faults, EngineLoop.Exceptions.Count);

            StartAgain(play);
            // After the restart the worn ID is 201011001 rather than 201011000, and the gold and
            // piece count match the 500 and 0 on screen, so the server kept all three.
            Assert.Equal(201011001, Worn().mUseMaskID);
            Assert.Equal(500, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold);
            Assert.Equal(0, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, 603011000));
        }
    }

    [Fact]
    public void ACostumeIsBoughtForItsPriceWornAndHiddenAndStaysSoAfterTheProgramStartsAgain()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Cora");
            // The costume list is reached through the mask screen and its normal tab.
            string costumes = play.Do("click UICityMenu.OnClick_Sub_Mask", "wait 1", "click UIPopupMask.OnClick_Costum_Button", "wait 1",
                "click UIPopUpCostume.OnClickNormal", "screen");
            // Owned count out of the listed costumes: 0 of 2 before buying.
            Assert.Contains("UIPopUpCostume/_lbHaveCostumNum: 0/2", costumes);
            Assert.Contains("UIPopUpCostume/_arrCostumItem0/_costumName: Knight's Jacket", costumes);

            // Buying needs the yes of the buy box; afterwards the count is 1 of 2 and gold drops
            // from 1,000 to 500.
            string bought = play.Do("click Costum_Item.OnClick_Buy", "click UIMsgBoxBuyItem.OnClick_Yes", "screen");
            Assert.Contains("UIPopUpCostume/_lbHaveCostumNum: 1/2", bought);
            Assert.Contains("UICityTopMenu/_lblGold: 500", bought);

            play.Do("click Costum_Item.OnClick_Equip", "wait 2");
            Assert.Equal(160004, Worn().mCostumeID);
            // The exit has to come first, because the visibility toggle is on the mask screen
            // beneath the costume popup.
            play.Do("click UIPopUpCostume.OnClick_Exit", "click UIPopupMask.OnClick_Costume_Visable");

            StartAgain(play);
            Assert.Equal(160004, Worn().mCostumeID);
            // The visibility is stored as a byte, so the enum is cast to compare.
            Assert.Equal((byte)EEquipVisable.UNSHOW, Worn().mCostumeVisable);
        }
    }

    [Fact]
    public void APresetTakesAMaskANameAndSkillsThatItKeepsAfterTheProgramStartsAgain()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Pia");
            PlaceSkillPreset();
            // Tab2 selects the second preset, whose default name is "Preset 2".
            string preset = play.Do("click UIGameSkillIconInfo.OnClick_Skill", "wait 1", "click UIPopupCharPreset.OnClick_Tab2", "screen");
            Assert.Contains("popups: UIPopupCharPreset\n", preset);
            Assert.Contains("UIPopupCharPreset/_presetName: Preset 2", preset);

            Row<UIGameMaskItemIconInfo>("_dragpanelMasks").OnClick_MaskItem();
            // the name field shows what is typed in the preset's name label, as the art links them
            UIPopupCharPreset popup = Row<UIPopupCharPreset>("_wndRoot");
            Field<UIInput>(popup, "_inputPresetName").label = Field<UILabel>(popup, "_presetName");
            // The typed name is submitted before the skill is picked and put in active slot 2.
            play.Do("input UIPopupCharPreset._inputPresetName Hunt", "click UIPopupCharPreset.OnSubmitPresetName",
                "click UIGameSkillSimpleInfo.OnClick_Skill", "click UIPopupCharPreset.OnClick_ActiveSkill2");
            Assert.Contains("UIPopupCharPreset/_presetName: Hunt", play.Do("screen"));

            StartAgain(play);
            // Save type 2 is the preset of Tab2; Find returns null when the server holds no such
            // preset.
            masquerade_netmodule.LastUseSkillMask second = NetModule.Preset_GetList().mListLastUseSkillMask.Find(p => p.mSaveType == 2);
            Assert.Equal("Hunt", second.mPresetName);
            Assert.Equal(201011000, second.mMaskID);
            // Slot 1 stays empty (0) and slot 2 holds the picked skill.
            Assert.Equal(new[] { 0, 1460360001 }, second.mActiveSkillID);
        }
    }

    [Fact]
    public void APresetsSecondSkillComesBackTheSameAfterTheProgramStartsAgain()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Fay");
            PlaceSkillPreset();
            play.Do("click UIGameSkillIconInfo.OnClick_Skill", "wait 1", "click UIPopupCharPreset.OnClick_Tab2");
            Row<UIGameMaskItemIconInfo>("_dragpanelMasks").OnClick_MaskItem();
            // Slash in the first slot, Fireball (the list's second skill) in the second
            play.Do("click UIGameSkillSimpleInfo.OnClick_Skill", "click UIPopupCharPreset.OnClick_ActiveSkill1");
            // This picks the first component under any object named "_itemPrefab_1", which here is
            // the skill list's second row.
            Row<UIGameSkillSimpleInfo>("_itemPrefab_1").OnClick_Skill();
            // The preset's meta value is 230 with both skills placed.
            Assert.Contains("UIPopupCharPreset/_metaInfo: 230", play.Do("click UIPopupCharPreset.OnClick_ActiveSkill2", "screen"));

            StartAgain(play);
            PlaceSkillPreset();
            // The same 230 after the restart shows the second slot came back with the same skill.
            Assert.Contains("UIPopupCharPreset/_metaInfo: 230", play.Do("click UIGameSkillIconInfo.OnClick_Skill", "wait 1", "click UIPopupCharPreset.OnClick_Tab2", "screen"));
        }
    }

    [Fact]
    public void TheKnightIsRefusedTheReapersMaskAndTheScytheWornInIt()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Kay");
            PlaceSkillPreset();
            play.Do("click UIGameSkillIconInfo.OnClick_Skill", "wait 1");
            // the third mask of the preset's list is the reaper's: the code's box, and closing the
            // preset keeps the knight's mask; the server refuses the reaper's too
            Row<UIGameMaskItemIconInfo>("_itemPrefab_2").OnClick_MaskItem();
            Assert.Contains("message box GameUIMgr/_uiMsgBox/_contents: Reaper Mask cannot be worn by this character. Open the inventory?", play.Do("screen"));
            play.Do("click UIMsgBox.OnButtonNo", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");
            Assert.Equal(201011000, Worn().mUseMaskID);
            // Calling Mask_Use directly skips the client's check and shows that the server also
            // refuses the mask.
            Assert.Equal(GameServer.GameCalls.ErrNotForThisClass, NetModule.Mask_Use(201031000).mResult);

            StartAgain(play);
            Assert.Equal(201011000, Worn().mUseMaskID);
            // the reaper's scythe is worn, not spare, and not for the knight; the knight's hood is
            // not the reaper's while the knight's mask holds it
            ItemMgr items = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();
            EquipItem_Client scythe = items.GetEquipItemList(PartsType.Weapon, true, 0L, 1, 99, 1, 7, 0).Find(e => e.ItemID == 101031000);
            Assert.DoesNotContain(scythe, items.GetEquipItemList(PartsType.Weapon, false, 0L, 1, 99, 1, 7, 0));
            // The server refuses to install the scythe by its item index for this class.
            Assert.Equal(GameServer.GameCalls.ErrNotForThisClass, NetModule.Equip_Install(scythe.ItemIdx).mResult);
            long hood = items.GetEquippedItemClientBy(MINORPARTS.HEAD).ItemIdx;
            // The head item is installed again after the selected character is set to 1003, and
            // the server answers that it is worn in another mask.
            NetModule.SetSelectCharacter(1003);
            Assert.Equal(GameServer.GameCalls.ErrWornInAnotherMask, NetModule.Equip_Install(hood).mResult);
        }
    }

    [Fact]
    public void ThePreBattleSwitchPlaysWithThePresetOfItsTab()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Sam");
            // The preset of slot 2 is written to the server before the switch is placed, so Init
            // already reads the name "Two" and its mask.
            NetModule.Preset_SetInfo(2, "Two", 0, 201011000, new[] { 1460360001, 0 }, new[] { 0, 0, 0 });
            UIGameSkillPreset preset = PlaceSkillPreset();
            string two = play.Do("click UIGameSkillPreset.OnClick_Tab2", "screen");
            Assert.Contains("UIGameSkillPreset/_presetName: Two", two);

            // ApplyPreset is called directly, as starting a stage would; the user's selected mask
            // becomes the preset's mask.
            preset.ApplyPreset();
            UserInfo user = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
            Assert.Equal(201011000, user.SelectedMaskID);
        }
    }

    // The leader is the first character's first preset: the same slot of another character,
    // changed, leaves the leader as it was.
    [Fact]
    public void ASlotSavedForAnotherCharacterLeavesTheLeaderAsItWas()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Lee");
            // The leader's ID is read before switching to the third city character.
            int leader = GameMgr.Inst.UserInfo.ActiveCharacterID;
            play.Do("click \"LobbyChar3\" LobbyChar.onSelect", "click UIMsgBox.OnButtonYes", "wait 3", "click UIMsgBox.OnButtonNo", "wait 1");
            PlaceSkillPreset();
            play.Do("click UIGameSkillIconInfo.OnClick_Skill", "wait 1", "click UIPopupCharPreset.OnClick_PassiveSkillTab",
                "click \"" + Popup + "UIPopupCharPreset/_dragpanelSkills/_itemPrefab_0\" UIGameSkillSimpleInfo.OnClick_Skill",
                "click UIPopupCharPreset.OnClick_PassiveSkill1");
            // The saved passive slot belongs to the switched character, while the leader that the
            // server reports stays the first one.
            Assert.NotEqual(leader, GameMgr.Inst.UserInfo.ActiveCharacterID);
            Assert.Equal(leader, NetModule.Preset_GetPresentInfo().mPresentCharID);
        }
    }

    // Two presets with other support skills (Vigour, life +100, in the first; Keen Eye, critical
    // hit chance +5%, in the second), each chosen before a tower floor: the stage's player has the
    // support skill that the chosen preset's combat power counts, and not the other.
    [Fact]
    public void TheStagesPlayerTakesTheSupportSkillsOfThePresetChosenBeforeIt()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Sky");
            const string Skills = "\"" + Popup + "UIPopupCharPreset/_dragpanelSkills/_itemPrefab_";
            // The whole setup runs from the tower screen: tab 1 gets support skill row 0, tab 2
            // gets mask row 0 and support skill row 1, and then the preset popup is closed.
            play.Do("click UICityMenu.OnClickChallenge", "wait 1", "click UIPopupChallenge.OnClick_InfiniteTower", "wait 1",
                "click UIGameSkillIconInfo.OnClick_Skill", "wait 1", "click UIPopupCharPreset.OnClick_PassiveSkillTab",
                "click " + Skills + "0\" UIGameSkillSimpleInfo.OnClick_Skill", "click UIPopupCharPreset.OnClick_PassiveSkill1",
                "click UIPopupCharPreset.OnClick_Tab2", "click \"" + Popup + "UIPopupCharPreset/_dragpanelMasks/_itemPrefab_0\" UIGameMaskItemIconInfo.OnClick_MaskItem",
                "click UIPopupCharPreset.OnClick_PassiveSkillTab", "click " + Skills + "1\" UIGameSkillSimpleInfo.OnClick_Skill",
                "click UIPopupCharPreset.OnClick_PassiveSkill1", "click LobbyMgr.OnClick_ExitByFirstPopup", "wait 1");

            // Tab 1 shows 215. The stage's player then has life 670 and critical hit chance 0.12,
            // compared to three decimals.
            Assert.Contains("UIInfiniteTower/_skillPreset/_metaInfo: 215", play.Do("click UIGameSkillPreset.OnClick_Tab1", "screen"));
            play.Do("click UIInfiniteTower.OnClick_Start");
            CharacterProperty first = InGameMain.Inst.GamePlayer.CharProp;
            Assert.Equal(670f, first.GetLife());
            Assert.Equal(0.12f, first.GetCriticalHitChance(MonsterType.Normal), 3);

            // Tab 2 shows 220. Its player has life 570, 100 less, and chance 0.17, 0.05 more,
            // which matches the two support skills the test describes.
            Assert.Contains("UIInfiniteTower/_skillPreset/_metaInfo: 220", play.Do("wait 3", "click UIGameSkillPreset.OnClick_Tab2", "screen"));
            play.Do("click UIInfiniteTower.OnClick_Start");
            CharacterProperty second = InGameMain.Inst.GamePlayer.CharProp;
            Assert.Equal(570f, second.GetLife());
            Assert.Equal(0.17f, second.GetCriticalHitChance(MonsterType.Normal), 3);
        }
    }

    [Fact]
    public void TheAlbumListsTheMasksAndShowsAMaskAtAGrade()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Abe");
            // The album lists the masks in the order knight, sage, reaper, and each row carries
            // its skill description.
            string album = play.Do("click UICityMenu.OnClick_Menu_Album", "wait 1", "screen");
            Assert.Contains("popups: UIPopupAlbum\n", album);
            Assert.Contains("UIPopupAlbum/_maskListPanel/_itemPrefab_0/_maskName: Knight Mask", album);
            Assert.Contains("UIPopupAlbum/_maskListPanel/_itemPrefab_1/_maskName: Sage Mask", album);
            Assert.Contains("UIPopupAlbum/_maskListPanel/_itemPrefab_2/_maskName: Reaper Mask", album);
            Assert.Contains("UIPopupAlbum/_maskListPanel/_itemPrefab_0/_maskSkillDetailDesc: Raises attack by 5%.", album);

            // Grade 1 opens the mask's info over the album.
            string mask = play.Do("click UIAlbumMaskListSimpleInfo.OnClick_Skin_1", "wait 1", "screen");
            Assert.Contains("popups: UIPopupAlbum, UIPopupAlbumMaskInfo\n", mask);
            Assert.Contains("UIPopupAlbumMaskInfo/_uiMaskDetailInfo/_maskName: Knight Mask", mask);
            Assert.Contains("UIPopupAlbumMaskInfo/_uiAlbumMaskDetailInfo/_maskDescLabel: The mask of a knight of old.", mask);

            // Choosing equip slot 0 replaces the mask description with the equip details, so the
            // description label is gone from the dump.
            string equip = play.Do("click UIMaskDetailInfo.OnClick_EquipSlot_0", "screen");
            Assert.Contains("UIPopupAlbumMaskInfo/_uiAlbumEquipDetailInfo/_lblName: ", equip);
            Assert.DoesNotContain("_uiAlbumMaskDetailInfo/_maskDescLabel", equip);
        }
    }

    [Fact]
    public void TheCharacterDetailShowsTheCharacterOfThePlayer()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Dee");
            // The character detail opens over the mask screen with level 1, the nickname and 0.00%
            // experience.
            string detail = play.Do("click UICityMenu.OnClick_Sub_Mask", "wait 1", "click UIPopupMask.OnClick_Char_DetailInfo", "wait 1", "screen");
            Assert.Contains("popups: UIPopupMask, UIPopupCharDetailInfo\n", detail);
            Assert.Contains("UIPopupCharDetailInfo/_charFace/_lblLevel: Lv.1 Dee", detail);
            Assert.Contains("UIPopupCharDetailInfo/_expRate: 0.00%", detail);
        }
    }

    [Fact]
    public void AnotherUsersDetailOpensFromTheChatAndComparesWithThePlayer()
    {
        using (Play bob = new Play())
        {
            NewGuest(bob, "Bob");
            bob.Do("click UICityTopMenu.OnClickChatting", "wait 1", "click UIChat.OnClick_TabNormal", "input UIChat._inputChat hi there",
                "click UIChat.OnSubmit_SendMessage", "wait 1");

            // Alice uses Bob's server without owning it, so she is not disposed; only Bob's
            // Dispose stops the server.
            Play alice = new Play(bob.Server);
            NewGuest(alice, "Alice");
            string chat = alice.Do("click UICityTopMenu.OnClickChatting", "wait 1", "click UIChat.OnClick_TabNormal", "wait 3", "screen");
            // The sender's name is underlined in the chat line with the [u] tags.
            Assert.Contains("[u]Bob[/u]:hi there", chat);

            // The chat item click opens the sender's detail.
            string detail = alice.Do("click UIChat.OnClickChatItem 0 1 1", "wait 1", "screen");
            Assert.Contains("popups: UIPopupUserDetailInfo\n", detail);
            Assert.Contains("UIPopupUserDetailInfo/_labelNameAndLevel: Lv. 1 Bob", detail);

            string compare = alice.Do("click UIPopupUserDetailInfo.OnClick_Compare", "wait 1", "screen");
            Assert.Contains("popups: UIPopupUserDetailInfo, UIPopupUserCompare\n", compare);
            // In the compare popup the viewing user, Alice, is on the right.
            Assert.Contains("UIPopupUserCompare/_rightUserLabel: Alice", compare);
        }
    }

    [Fact]
    public void TheSkillTooltipsShowASkillAndCloseOnTheirBackground()
    {
        using (Play play = new Play())
        {
            NewGuest(play, "Tia");
            UITooltipSkillDetailInfo tooltip = EngineLoop.Place("UI Root/UITooltipSkillDetailInfo", typeof(UITooltipSkillDetailInfo), null).GetComponent<UITooltipSkillDetailInfo>();
            // The tooltip is filled directly with a skill ID, the source mask's name and a number.
            tooltip.Init(false, 1470010001, "Knight Mask", 1);
            string shown = play.Do("screen");
            Assert.Contains("UITooltipSkillDetailInfo/_name: Might", shown);
            // The source name is wrapped in NGUI's color tags, green [00FF00] closed by [-].
            Assert.Contains("UITooltipSkillDetailInfo/_howtoGet: [00FF00]Knight Mask[-]", shown);
            // Pressing the shared popup background hides the tooltip rather than destroying it.
            play.Do("press UI Root/UIPopupBackground");
            Assert.False(tooltip.gameObject.activeSelf);

            UITooltipGetSkillDetailInfo got = EngineLoop.Place("UI Root/UITooltipGetSkillDetailInfo", typeof(UITooltipGetSkillDetailInfo), null).GetComponent<UITooltipGetSkillDetailInfo>();
            got.Init(1470010001);
            Assert.Contains("UITooltipGetSkillDetailInfo/_skillName: Might", play.Do("screen"));
            // The second tooltip closes only through its confirm button, which leaves it inactive.
            play.Do("click UITooltipGetSkillDetailInfo.OnClick_Confirm");
            Assert.False(got.gameObject.activeSelf);
        }
    }
}
