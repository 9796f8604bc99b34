/*
 * Exercises the shop card for each tool, reading its text, cost icons and stars, buying upgrades,
 * and then checking the saved stock and levels and what a later game does with the upgraded tool.
 * Click returns null when the tap went through and a message when the button is disabled or not
 * shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests {
    /// <summary>
    /// Returns eight strings in a fixed order: the level, next level, effect, up cost and down cost
    /// texts, the up and down cost icon sprite names, and the number of active stars out of four,
    /// which is index 7.
    /// </summary>
    private static string[] Card(Scene scene, string tool) {
        return new[] { "Level", "NextLevel", "Effect", "CostUp", "CostDown" }.Select(t => scene.Get<Text>(tool + t).text)
            .Append(scene.Get<Image>(tool + "CostUpIcon").sprite.name).Append(scene.Get<Image>(tool + "CostDownIcon").sprite.name)
            .Append(Enumerable.Range(1, 4).Count(i => scene[tool + "Star" + i].activeSelf).ToString()).ToArray();
    }

    [Fact]
    public void AnUpgradeTheStockPaysSpendsBothCostsAndRaisesTheToolAndTheGameLevel() {
        // The stock of 300 wood and 30 iron covers the pickaxe's first upgrade, 250 wood and 25
        // iron, leaving 50 and 5.
        Scene scene = TestScene.Load(1, ("playerPrefsKeyWoodResources", 300), ("playerPrefsKeyIronResources", 30));
        scene.Click("Shop");

        Assert.Equal(new[] { "Level 1", "Level 2", "Strength <color=#FFCC00>1</color> > <color=#98DF2C>5</color>", "250", "25", "woodIcon", "ironIcon", "1" }, Card(scene, "Pickaxe"));
        Assert.Equal("Time +<color=#FFCC00>0s</color> > +<color=#98DF2C>5s</color>", scene.Get<Text>("ClockEffect").text);
        // The button uses the greenTint material while the stock covers both costs.
        Assert.Equal("greenTint", scene.Get<Image>("UpgradePickaxe").material.name);
        Assert.Null(scene.Click("UpgradePickaxe"));

        Assert.Equal(new[] { "50", "5" }, new[] { "ShopWood", "ShopIron" }.Select(t => scene.Get<Text>(t).text));
        Assert.Equal(2, PlayerPrefs.GetInt("playerPrefsKeyPickaxeLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("playerPrefsKeyLevel"));
        // The next level costs 198 wood and 44 iron, more than the 50 and 5 left, so the effect
        // numbers switch to the #534843 color.
        Assert.Equal(new[] { "Level 2", "Level 3", "Strength <color=#534843>5</color> > <color=#534843>20</color>", "198", "44", "woodIcon", "ironIcon", "2" }, Card(scene, "Pickaxe"));
        Assert.Equal("Lives <color=#534843>1</color> > <color=#534843>2</color>", scene.Get<Text>("ArmorEffect").text);
        // The armor card can no longer be paid for either, so its button is disabled and has no
        // material.
        Assert.Equal("UpgradeArmor is disabled.", scene.Click("UpgradeArmor"));
        Assert.Null(scene.Get<Image>("UpgradeArmor").material);
        Assert.Equal("pickaxe1", scene.Get<Image>("PickaxeIcon").sprite.name);
        // The pickaxe icon still shows pickaxe1 right after buying and has changed to pickaxe2 by
        // 0.3 s.
        scene.Wait(0.3f);
        Assert.Equal("pickaxe2", scene.Get<Image>("PickaxeIcon").sprite.name);

        scene.Click("Play");
        BlockController iron = TestScene.Block(BlockType.Iron);
        scene.TapCell(iron.Row, iron.Col);
        // At level 2 the pickaxe's strength is 5, so an iron block shows iron1 after one tap and
        // is collected on the second.
        Assert.Equal("Iron(iron1)", Scene.Cell(iron));
        scene.TapCell(iron.Row, iron.Col);
        Assert.Equal("1", scene.Get<Text>("HudIron").text);
    }

    [Fact]
    public void AToolAtTheTopLevelShowsItsMaxPanelAndTheGameLevelStopsAtTwelve() {
        // A pickaxe at level 4 is at its top level, and the game level starts at 12.
        Scene scene = TestScene.Load(1, ("playerPrefsKeyLevel", 12), ("playerPrefsKeyPickaxeLevel", 4), ("playerPrefsKeyGoldResources", 100), ("playerPrefsKeyDiamondResources", 80));
        scene.Click("Shop");

        Assert.True(scene["PickaxeMax"].activeSelf);
        Assert.False(scene["PickaxeUpgradable"].activeSelf);
        Assert.Equal("No button UpgradePickaxe is shown.", scene.Click("UpgradePickaxe"));
        // At the top level, the level and next level both read Level 4, the effect shows just 40,
        // and all four stars are on.
        Assert.Equal(new[] { "Level 4", "Level 4", "40", "4" }, new[] { "Level", "NextLevel", "Effect" }.Select(t => scene.Get<Text>("Pickaxe" + t).text).Append(Card(scene, "Pickaxe")[7]));
        // Armor costs 90 gold and 70 diamond, which the stock of 100 and 80 covers, leaving 10 of
        // each.
        Assert.Equal(new[] { "90", "70", "goldIcon", "diamondIcon" }, Card(scene, "Armor").Skip(3).Take(4));

        Assert.Null(scene.Click("UpgradeArmor"));
        // The armor upgrade still goes through, but the game level stays at 12.
        Assert.Equal(12, PlayerPrefs.GetInt("playerPrefsKeyLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("playerPrefsKeyArmorLevel"));
        Assert.Equal(new[] { "10", "10" }, new[] { "ShopGold", "ShopDiamond" }.Select(t => scene.Get<Text>(t).text));
    }
}
