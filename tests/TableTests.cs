/*
 * Loads the level, model and language tables through XmlManager and checks values read from them,
 * then tests the XElement reading helpers on an inline element. The first test sets a
 * comma-decimal culture so that number parsing is tested against culture settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using GameCore.Loader;
using Xunit;

public class TableTests : GameTest
{
    [Fact]
    public void TablesLoadFromStreamingAssets()
    {
        if (Isolated()) return;
        // The tables write decimals with a point on every system.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        SingleInstance<XmlManager>.Instance.Init();

        LevelConfig random = SingleInstance<LevelXml>.Instance.dicLevels["2"];
        Assert.True(random.isRandom);
        Assert.Null(random.specialLevels);
        Assert.Equal(30f, random.temRate);
        // A random level draws its floors from a model list, and that list must offer at least two
        // models.
        Assert.True(SingleInstance<ModelXml>.Instance.dicModels[random.modelListId].count >= 2);
        LevelConfig fixedLayout = SingleInstance<LevelXml>.Instance.dicLevels["1"];
        Assert.False(fixedLayout.isRandom);
        Assert.Equal(100f, fixedLayout.temRate);
        Assert.Equal("101", fixedLayout.specialLevels[0].modelId);
        Assert.Equal(-30f, fixedLayout.specialLevels[1].angle);
        SpecialLevelConfig between = new SpecialLevelConfig();
        between.Load(XElement.Parse("<config angle='-7.5' />"));
        // Under fr-FR, "-7.5" is still read as -7.5.
        Assert.Equal(-7.5f, between.angle);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, SingleInstance<LevelXml>.Instance.levels.ConvertAll(level => level.id));

        string[] texts = new string[3];
        for (int language = 0; language < 3; language++)
        {
            SingleInstance<LocalStoreManager>.Instance.language = language;
            texts[language] = LocalLanguage.GetText(5);
        }
        Assert.Equal(new[] { "恭喜过关", "Level cleared", "恭喜過關" }, texts);
        // An unknown text id gives an empty string, not an error.
        Assert.Equal(string.Empty, LocalLanguage.GetText(99));
    }

    [Fact]
    public void XmlLoaderRules()
    {
        XElement element = XElement.Parse("<level id='1' list='1,,x, 3,4' />");

        // A missing attribute throws when the default is null, and returns the default when one is
        // given.
        Assert.Throws<KeyNotFoundException>(() => element.GetAttribute("minFloor", null));
        Assert.Equal(string.Empty, element.GetAttribute("configId", string.Empty));
        // Empty and non-numeric entries are skipped and " 3" is trimmed, so "1,,x, 3,4" gives 1,
        // 3, 4.
        Assert.Equal(new[] { 1, 3, 4 }, element.GetIntArray("list"));
        Assert.Empty(element.GetIntArray("missing"));
    }
}
