/*
 * Loads the game data the way a client receives it and checks lookups over it. The fixture packs
 * the data directory into the two table files and writes them under a fresh temporary persistent
 * data path. It then loads the built-in strings, banned words and tables in turn, and every test
 * in a class that uses it shares that one loaded DataMgr singleton. The tests read strings, items,
 * spots, shop rows, formulas and banned words out of it.
 */
using System;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Packs data/ as the server serves it, saves the two files where the patch puts them and loads them
/// the way the launcher and the title screen do.
/// </summary>
public class DataMgrFixture
{
    public DataMgrFixture()
    {
        string dataDir = Server.FindDataDir();
        // A new folder per run, named by a GUID, keeps runs from reading each other's files.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
        EngineLoop.ResourcesPath = Path.Combine(dataDir, "Resources");
        // The packed files must exist before any load below runs.
        string gameData = Path.Combine(Application.persistentDataPath, "assetbundles/assets/resources/gamedata");
        Directory.CreateDirectory(gameData);
        File.WriteAllBytes(Path.Combine(gameData, "GameData.bytes"), DataPacker.Pack(dataDir, "GameData.tables"));
        File.WriteAllBytes(Path.Combine(gameData, "StringData.bytes"), DataPacker.Pack(dataDir, "StringData.tables"));

        Singleton<DataMgr>.Inst.LoadStringDataFromResources();
        // Read before DataLoad, so it holds the built-in text a screen shows before the patch.
        PrePatchTitle = Singleton<DataMgr>.Inst.GetStringNameData(CONSTANT_STRING_TABLE.SERVER_INFOMATION_TITLE);
        Singleton<DataMgr>.Inst.DataLoadBannedWords();
        Singleton<DataMgr>.Inst.DataLoad(null);
    }

    /// <summary>
    /// Set once in the constructor; tests only read it.
    /// </summary>
    public string PrePatchTitle;
}

public class DataMgrTests : IClassFixture<DataMgrFixture>
{
    readonly DataMgrFixture _fixture;
    /// <summary>
    /// The same singleton the fixture loaded, so the tests see its data.
    /// </summary>
    readonly DataMgr _data = Singleton<DataMgr>.Inst;

    public DataMgrTests(DataMgrFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void TheServedFilesFillEveryTableFamilyTheScreensRead()
    {
        // strings: built in before the patch, served after it
        Assert.Equal("Checking the server...", _fixture.PrePatchTitle);
        Assert.Equal("Loading game data...", _data.GetStringNameData(100107));
        Assert.Equal("Lambast", _data.GetStringNameData(_data.GetPCData(1001).StringIndex));
        Assert.Equal("http://127.0.0.1/terms", _data.GetStringDescData(102318));
        // A key with no row gives an empty string rather than null or an exception.
        Assert.Equal(string.Empty, _data.GetStringNameData(1));

        // items of both generations, found through the one item lookup
        EquipItemData sword = (EquipItemData)_data.GetItemData(101011000);
        Assert.Equal(ABILITY.INC_ATTACK, sword.StructMainAbilityGroup[0].MainAbility_Type);
        // The index right after the sword's holds the same sword at enhance level 1.
        Assert.Equal(1, _data.GetEquipItemData(sword.Index + 1).EnhanceLevel);
        Assert.Equal(ElementType.Fire, _data.GetJewelItemData(501011000).Element_Type);
        Assert.Equal(ITEMTYPE.JUNK, _data.GetJunkItemData(801011000).ItemType);
        Assert.Equal("Iron Sword", _data.GetItemName(101011000));
        Assert.Equal(30f, _data.GetItemPocketData(110000001).StructItemGroup[1].Rate_Max);
        Assert.Equal(Location.Stage, _data.GetSpiritItemData(401011000).StructLocationGroup[0].Location_Type);

        // the first zone: spot, its stage, the next spot, the drop pocket
        SpotData spot = _data.GetSpotData(GlobalConst.LeradSpotID);
        StageData stage = _data.GetStageData(spot.MainStageIndex);
        Assert.Equal(STAGETYPE.MAIN, stage.StageType);
        Assert.Equal(1301020000, _data.GetNextSpotDataByIndex(spot.Index).Index);
        // An index one million below the first spot has no row, and the lookup returns null.
        Assert.Null(_data.GetSpotData(spot.Index - 1000000));
        Assert.NotNull(_data.GetItemPocketData(stage.StructDROP[2].Drop_PocketIndex));
        Assert.Equal(150, _data.GetExpDataPureMaxExp(120));
        Assert.Equal(20, _data.GetExpDataPureExp(120));

        // the shop, its cash prices and the last table of the file
        Assert.Equal(2, _data.GetShopDataBy(SHOPCATEGORY.RUBY, SELLINGTYPE.NONE).Count);
        Assert.Equal(30100002, _data.GetShopIDBy("ruby_550"));
        Assert.Equal("$4.99", _data.GetCashData(_data.GetShopData(30100002).PriceValue));
        Assert.Equal(100, _data.GetShopSubscriptionData(_data.GetShopDataByDailyRuby().Index_Min).daily_ruby);
    }

    [Fact]
    public void FormulaKeysOfBothEnumsReadTheSameRowsAsFloats()
    {
        // Both enums key the same row, so the two calls agree.
        Assert.Equal(_data.GetFormulaValue(Formula.Open_Search), _data.GetFormulaValue(FORMULA.OPEN_SEARCH));
        Assert.Equal(130103f, _data.GetFormulaValue(FORMULA.OPEN_SEARCH));
        Assert.Equal(0.35f, _data.GetFormulaValue(Formula.Upgrade_Rate_StarGap_1_Eq));
        Assert.Equal(0.75f, _data.CriticalHitChance_Max);
        // A formula row holding 0 reads back as 0.
        Assert.Equal(0f, _data.GetFormulaValue(Formula.Factor_VITScale));
    }

    [Fact]
    public void FormulaByLevelPicksTheRangeThatHoldsTheLevel()
    {
        // 100 at level 10 and 200 at level 11 show that one range ends at 10 and the next starts
        // at 11.
        Assert.Equal(100f, _data.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 10));
        Assert.Equal(200f, _data.GetFormulaValueByLevel(FORMULA.GROWTHPACK, 11));
        Assert.Equal(2f, _data.GetFormulaValueByLevel(Formula.Infinite_Ticket_Use, 11));
        // At level 100 the ticket cost reads 0.
        Assert.Equal(0f, _data.GetFormulaValueByLevel(Formula.Infinite_Ticket_Use, 100));
    }

    [Fact]
    public void BannedWordsAreFoundInAnyCaseAndMaskedInChat()
    {
        Assert.True(_data.BannedWords.IsBannedWordContain("xBadWordx"));
        Assert.False(_data.BannedWords.IsBannedWordContain("Hero12"));
        // Both cases of the word are masked with one star per letter, seven for seven, and the
        // rest of the line is kept.
        Assert.Equal("you ******* and *******!", _data.BannedWords.CheckBannedWord("you cheater and CHEATER!"));
    }
}
