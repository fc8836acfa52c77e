using System;
using System.Collections.Generic;
using GameServer;
using masquerade_netmodule;
using UnityEngine;
using Xunit;

/// <summary>
/// The player model (UserInfo, ItemMgr, CharacterProperty) as the title and the lobby fill it: from
/// the server stand-in on free loopback ports, with the game data loaded as the patch saves it.
/// </summary>
public class PlayerModelTests : IClassFixture<DataMgrFixture>, IDisposable
{
    /// <summary>
    /// Stays null when an existing GameMgr is borrowed. Dispose uses that to leave a borrowed one
    /// alone.
    /// </summary>
    readonly GameObject _gameMgr;
    readonly UserInfo _savedUserInfo;
    readonly UserInfo _userInfo = new UserInfo();

    // The player is GameMgr's UserInfo: a GameMgr that another test left running lends its place.
    public PlayerModelTests(DataMgrFixture data)
    {
        if (GameMgr.Inst == null)
        {
            _gameMgr = new GameObject("GameMgr");
            _gameMgr.AddComponent<GameMgr>();
        }
        // Saved before the swap so Dispose can restore the borrowed GameMgr's player.
        _savedUserInfo = GameMgr.Inst.UserInfo;
        GameMgr.Inst.UserInfo = _userInfo;
    }

    public void Dispose()
    {
        GameMgr.Inst.UserInfo = _savedUserInfo;
        if (_gameMgr != null)
        {
            UnityEngine.Object.DestroyImmediate(_gameMgr);
        }
    }

    static Server StartServer()
    {
        // Port 0 takes free ports. The served game data gives a new account the figures asserted
        // below.
        Server server = Server.Start(0, 0, Server.FindDataDir());
        NetModule.ServerIP = "127.0.0.1";
        NetModule.ServerPort = server.TcpPort;
        return server;
    }

    [Fact]
    public void LoginAndRequestDataFillTheModelAndACharacterSwitchReloadsIt()
    {
        Server server = StartServer();
        try
        {
            // the title's login
            Assert.Equal(0, NetModule.General_Login_Hive("vid_model", "uid_model", "token", 1, "test device", "did", 1).mResult);
            _userInfo.BaseInfo = NetModule.General_GetUserInfo();
            Assert.True(NetModule.GetCharacterList());
            // GetCharacterList writes into GameMgr's UserInfo, which is _userInfo here, so the
            // list shows up on this test's object.
            Assert.Equal(3, _userInfo.CharacterList.Count);
            Assert.Equal(CharacterClass.Lambast, _userInfo.ActiveCharacterClass);
            Assert.Equal(Theme.Lerad, _userInfo.GetCityThemeBy(_userInfo.GetCurMySpotID()));

            // the lobby's load
            int error = 99;
            // The callback has run by the next line. The starting 99 would show a callback that
            // never fired, since 0 means success.
            _userInfo.RequestData(result => error = result);
            Assert.Equal(0, error);
            Assert.Equal(1000, _userInfo.Gold);
            Assert.Equal(100, _userInfo.Ruby);
            Assert.Equal(30, _userInfo.Stamina);
            Assert.Equal(5, _userInfo.TicketCropsBattle);
            Assert.Equal(1, _userInfo.GetLevel());
            Assert.Equal(60, _userInfo.ActionPoint_AutoRecovery_Max);
            Assert.Equal(3, _userInfo.RemainGambleCount);
            Assert.Equal(1301010000, _userInfo.GetCurrSpot().Data.Index);
            Assert.Single(_userInfo.GetQuestListIng());
            Assert.Equal(2, _userInfo.GetActiveSkillCount());
            ItemMgr items = _userInfo.GetItemMgr();
            Assert.Equal(101011000, items.GetEquippedItemClientBy(MINORPARTS.WEAPON).ItemID);
            Assert.Equal(102011000, items.GetEquippedItemClientBy(MINORPARTS.HEAD).ItemID);
            Assert.Equal(5, items.GetItemCount(ITEMTYPE.DRILLINGTOOL, 602011000));
            Assert.Equal(201011000, _userInfo.UsingPresetInfo.mMaskID);

            // a character switch, as the city page makes it
            Assert.Equal(0, NetModule.SetSelectCharacter(1002).mResult);
            _userInfo.ActiveCharacterID = 1002;
            _userInfo.RequestDataByCharacter(result => error = result);
            Assert.Equal(0, error);
            Assert.Equal(CharacterClass.Phaedra, _userInfo.ActiveCharacterClass);
            Assert.Equal(101021000, items.GetEquippedItemClientBy(MINORPARTS.WEAPON).ItemID);
            Assert.Null(items.GetEquippedItemClientBy(MINORPARTS.HEAD));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void RequestDataAnswersMinusOneWhenTheServerCannotBeReached()
    {
        NetModule.ServerIP = "127.0.0.1";
        // A free port with no server on it, so the request fails and the callback reports -1.
        NetModule.ServerPort = Server.FreePort();

        int error = 0;
        _userInfo.RequestData(result => error = result);
        Assert.Equal(-1, error);
    }

    [Fact]
    public void AddedStacksTakeTheServersTotalsAndConsumedOnesKeepWhatIsLeft()
    {
        ItemMgr items = new ItemMgr();
        // Version 5 with an equipment stack (idx 10), a jewel (idx 11) and two of material
        // 602011000 (idx 12).
        items.AddListItem(5,
            new List<ItemInfo_Equip> { new ItemInfo_Equip { mIdx = 10, mID = 101011000, mCnt = 1 } },
            new List<ItemInfo_Jewel> { new ItemInfo_Jewel { mIdx = 11, mID = 501011000, mCnt = 1 } },
            new List<ItemInfo> { new ItemInfo { mIdx = 12, mID = 602011000, mCnt = 2 } });

        // the server reports totals; what was gained is worked out before they are added
        List<ItemInfo> totals = new List<ItemInfo>
        {
            new ItemInfo { mIdx = 12, mID = 602011000, mCnt = 5 },
            new ItemInfo { mIdx = 13, mID = 603011000, mCnt = 1 },
        };
        // Gained counts are totals minus what is held: idx 12 gives 5 − 2 = 3, and the unheld idx
        // 13 gives 1.
        List<ItemInfo> gained = items.GetItemInfoListByDeductMyInven(totals);
        Assert.Equal(new short[] { 3, 1 }, gained.ConvertAll(item => item.mCnt).ToArray());

        // Adding takes the server's totals as they are, so idx 12 becomes 5, not 2 + 5. The listed
        // mask ID is unlocked.
        items.AddListItem(6, new List<ItemInfo_Equip>(), totals, new List<int> { 201011000 });
        Assert.Equal(6, items.ItemVersion);
        Assert.Equal(5, items.GetItemCount(12));
        Assert.Equal(1, items.GetItemCount(ITEMTYPE.MASKPIECE, 603011000));
        Assert.False(items.GetMaskItemByID(201011000).IsLock);

        // The second argument is the count left, not the count used: 5 becomes 1.
        items.ConsumeMaterial(12, 1);
        Assert.Equal(1, items.GetItemCount(12));
        // A count left of 0 removes the stack. This holds for equipment (idx 10) as well, while
        // the jewel, idx 11, stays.
        items.ConsumeMaterial(12, 0);
        items.ConsumeMaterial(10, 0);
        Assert.Null(items.GetBaseItemClientByItemIdx(12));
        Assert.Null(items.GetEquipItemByItemIdx(10));
        Assert.NotNull(items.GetJewelItemByItemIdx(11));
    }

    [Fact]
    public void BalancesRaiseTheirEventsWhenSetOneByOneOrFromTheAccountRecord()
    {
        int gold = 0, stamina = 0, tickets = 0;
        _userInfo.OnGold += () => gold++;
        _userInfo.OnStamina += () => stamina++;
        _userInfo.OnCorpsBattleTicket += () => tickets++;

        _userInfo.Gold = 500;
        _userInfo.TicketCropsBattle = 2;
        // The record sets gold and stamina and raises OnGold and OnStamina once each. Gold
        // therefore counts two events, and tickets count only the direct set.
        _userInfo.BaseInfo = new Res_General_GetUserInfo { mGold = 700, mStamina = 12 };

        Assert.Equal(new[] { 2, 1, 1 }, new[] { gold, stamina, tickets });
        Assert.Equal(700, _userInfo.Gold);
        Assert.Equal(12, _userInfo.Stamina);
    }

    [Fact]
    public void AnotherPlayersStatsAddMaskAndEquipmentToTheClassStatsOfItsLevel()
    {
        // Character 1001 at level 2, with the +2 sword and mask 201011000.
        OtherUserPresetInfo preset = new OtherUserPresetInfo { mCharID = 1001, mLevel = 2, mMaskID = 201011000 };
        preset.mListEquip.Add(new ItemInfo_Equip { mIdx = 1, mID = 101011002, mCnt = 1 });

        CharacterProperty prop = ItemMgr.GetOtherUserCharProp(preset);

        // Lambast at level 2: attack 55 and life 550; the +2 sword gives 30 attack, the mask 10
        // attack and 50 life
        Assert.Equal(95f, prop.GetAttackPower(false, false, false));
        // 550 + 50 = 600 life.
        Assert.Equal(600f, prop.GetLife());
        Assert.Equal(CharacterClass.Lambast, prop.CharClass);
    }
}
