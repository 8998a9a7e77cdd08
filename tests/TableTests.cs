/*
 * Checks the level, upgrade and shop tables loaded through their Instance singletons against the
 * counts and values of the bundled data. It also checks that rows parsed by hand are rejected when
 * malformed, and that decimals written with a dot read the same whatever the current culture.
 */
using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class TableTests
{
    [Fact]
    public void LevelTable_HoldsOrdinaryLevelsByPositionAndSpecialLevelsById()
    {
        LevelConfigs levels = LevelConfigs.Instance();
        Assert.Equal(4, levels.GetLevelCount());
        LevelConfig first = levels.GetLevelConfig(0);
        Assert.Equal(new[] { 1, 2, 3, 50 }, new[] { first.m_level, first.m_type, first.m_goalCount, first.m_reward });
        Assert.Equal(new[] { 10, 7, 5 }, first.m_starCon);
        Assert.Equal(new[] { 1, 25, 4 }, new[] { first.m_shootPosInfo[1].m_posType, first.m_shootPosInfo[1].m_distance, first.m_shootPosInfo[1].m_wallCount });
        Assert.Equal(20000, levels.GetLevelConfig(LevelConfigs.SpecialLevel20000).m_level);
        // Ordinary levels are indexed from 0 by position, so index 4 is past the four rows, while
        // special levels such as SpecialLevel20000 are looked up by their id.
        Assert.Null(levels.GetLevelConfig(4));
    }

    [Fact]
    public void LevelRows_WithBadPositionsOrFieldsAreRejected()
    {
        // Three dash-separated numbers are required: 1-20 has only two, while 1-5-3 and 4-20-3 are
        // rejected for their values.
        Assert.True(new ShootPosWallCfg().ReadFromString("0-0-0"));
        Assert.False(new ShootPosWallCfg().ReadFromString("1-5-3"));
        Assert.False(new ShootPosWallCfg().ReadFromString("4-20-3"));
        Assert.False(new ShootPosWallCfg().ReadFromString("1-20"));
        LevelConfig cfg = new LevelConfig { m_level = 1, m_type = 2, m_starCon = new[] { 3, 2, 1 }, m_goalCount = 1, m_keeperAILevel = 13 };
        Assert.True(cfg.Check());
        // Keeper AI level 13 passes and 14 fails, so 13 is the highest accepted here.
        cfg.m_keeperAILevel = 14;
        Assert.False(cfg.Check());
        cfg.m_keeperAILevel = 1;
        // With the AI level valid again, changing only the type from 2 to 3 makes the same row
        // fail.
        cfg.m_type = 3;
        Assert.False(cfg.Check());
    }

    [Fact]
    public void UpgradeTable_ReadsLevelsAndRejectsBlankOrNegativeRows()
    {
        AttributesConfigs upgrades = AttributesConfigs.Instance();
        Assert.Equal(4, upgrades.GetLevelCount());
        Assert.Equal(33f, upgrades.GetAttributeConfig(2).m_speedMax);
        Assert.Null(upgrades.GetAttributeConfig(9));
        // Rows fail on an empty first cell, on a negative value, or on seven cells instead of
        // eight.
        Assert.False(new AttributesConfig().readFromCsvRow(new List<string> { "", "1", "1", "1", "1", "1", "1", "1" }));
        Assert.False(new AttributesConfig().readFromCsvRow(new List<string> { "5", "1", "1", "1", "-1", "1", "1", "1" }));
        Assert.False(new AttributesConfig().readFromCsvRow(new List<string> { "5", "1", "1", "1", "1", "1", "1" }));
    }

    [Fact]
    public void ShopTable_SortsItemsByKindWithTheFreeOneAsDefault()
    {
        ItemConfigs items = ItemConfigs.Instance();
        Assert.Equal(new[] { 2, 3, 2 }, new[] { items.GetActionCount(), items.GetClothCount(), items.GetShoeCount() });
        // Each kind's default is its free item: ids 1, 101 and 201.
        Assert.Equal(new[] { 1, 101, 201 }, new[] { items.m_defaultAction, items.m_defaultCloth, items.m_defaultShoe });
        Assert.Contains(202, items.GetShoeConfigs().Keys);
        ItemConfig cloth = items.GetItemConfig(102);
        // Dash-separated cells become arrays, so 2-3 gives m_power {2, 3} and 2-1-1 gives the
        // three UI levels.
        Assert.Equal(new[] { 2f, 3f }, cloth.m_power);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { cloth.m_powerUI, cloth.m_radiusUI, cloth.m_precisesUI });
        Assert.Equal(2, items.GetItemConfig(2).m_actionID);
        Assert.Null(items.GetItemConfig(999));
    }

    [Fact]
    public void Decimals_ReadTheSameWhereTheDeviceWritesADecimalComma()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting uses a decimal comma, but the rows keep dots, so parsing must not
        // depend on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        AttributesConfig upgrade = new AttributesConfig();
        upgrade.readFromCsvRow(new List<string> { "2", "22", "33", "1.2", "1.1", "1.6", "1.6", "100" });
        ItemConfig cloth = new ItemConfig();
        cloth.readFromCsvRow(new List<string> { "102", "1", "cloth_102", "2-3", "0.2-0.1", "0.3-0.3", "2-1-1", "500", "0", "i", "m" });
        // The culture is restored before asserting, so a failed check cannot leave it changed for
        // later tests.
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(new[] { 1.2f, 1.1f }, new[] { upgrade.m_horizontalRadius, upgrade.m_verticalRadius });
        Assert.Equal(new[] { 0.2f, 0.1f }, cloth.m_radius);
    }
}
