/*
 * Checks the game's rules by driving a freshly loaded scene: how many blocks of each type a
 * level's pool holds, the shares a private spawn method draws, the sprite stage a block shows
 * after each tap, shop cost checks and spending, screen switching, life loss, and camera shake.
 * Each test starts with TestScene.Load, which seeds Random and gives PlayerPrefs a new folder, so
 * pool counts and random draws repeat from run to run. Some tests set static fields such as
 * GameController.PlayerLevel or an entry of Constants.blocks, which later calls in the same test
 * then read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests {
    [Theory]
    [InlineData(1, new[] { 35, 11, 4, 2, 3, 0 })]
    [InlineData(12, new[] { 0, 4, 11, 33, 0, 6 })]
    public void InitBlockTypeAddsOneMoreThanEachRoundedUpShare(int level, int[] counts) {
        TestScene.Load();
        GameController.PlayerLevel = level;
        List<BlockType> types = Singleton<GridController>.Instance.InitBlockType();

        // The order of these kinds matches the order of the counts in each InlineData row, so
        // level 1 expects 35 wood, 11 iron, 4 gold, 2 diamond, 3 creeper and 0 ghast.
        BlockType[] kinds = { BlockType.Wood, BlockType.Iron, BlockType.Gold, BlockType.Diamond, BlockType.Creeper, BlockType.Ghast };
        // Select yields one count per kind in that order, and a kind absent from the list counts
        // as 0, so the whole distribution is compared element by element.
        Assert.Equal(counts, kinds.Select(k => types.Count(t => t == k)));
    }

    [Fact]
    public void RandomBlockSpawnFollowsTheLevelsRates() {
        TestScene.Load();
        GameController.PlayerLevel = 10;
        // RandomBlockSpawn is not public, so it is fetched by reflection with Instance and
        // NonPublic; if it were renamed, GetMethod would return null and Invoke would throw.
        MethodInfo spawn = typeof(GridController).GetMethod("RandomBlockSpawn", BindingFlags.Instance | BindingFlags.NonPublic);
        // Each draw calls the spawn method 4000 times, so the 0.025 tolerance below is 100 draws;
        // iron at 0.15, for example, must land between 500 and 700.
        BlockType[] Draw() => Enumerable.Range(0, 4000).Select(i => (BlockType)spawn.Invoke(Singleton<GridController>.Instance, null)).ToArray();
        BlockType[] spawned = Draw();

        // Level 10: wood 5, iron 15, gold 30, diamond 40, creeper 0, ghast 10 (per cent).
        var rates = new Dictionary<BlockType, float> { { BlockType.Wood, 0.05f }, { BlockType.Iron, 0.15f }, { BlockType.Gold, 0.30f }, { BlockType.Diamond, 0.40f }, { BlockType.Ghast, 0.10f } };
        foreach (KeyValuePair<BlockType, float> rate in rates) {
            Assert.InRange(spawned.Count(t => t == rate.Key) / 4000f, rate.Value - 0.025f, rate.Value + 0.025f);
        }
        // Level 10's creeper rate is 0, so not even one creeper may appear in 4000 draws.
        Assert.DoesNotContain(BlockType.Creeper, spawned);

        // With no iron, gold's band begins where wood's ends.
        BlockData levelOne = Constants.blocks[1];
        Constants.blocks[1].iron = 0;
        GameController.PlayerLevel = 1;
        try {
            spawned = Draw();
        } finally {
            Constants.blocks[1] = levelOne;
        }
        // With iron at 0, gold is expected at about 0.05 of the draws, between 100 and 300 of the
        // 4000.
        Assert.InRange(spawned.Count(t => t == BlockType.Gold) / 4000f, 0.025f, 0.075f);
    }

    [Theory]
    [InlineData(BlockType.Gold, 5, new[] { "gold0", "gold1", "gold1", "gold2", "gold2", "gold3", "gold3" })]
    [InlineData(BlockType.Diamond, 20, new[] { "diamond0", "diamond1", "diamond1", "diamond2", "diamond2", "diamond3", "diamond3" })]
    [InlineData(BlockType.Iron, 5, new[] { "iron1" })]
    [InlineData(BlockType.Iron, 2, new[] { "iron0", "iron1", "iron2", "iron3" })]
    public void DamageMovesOneBandPerTapAtEachQuarterAndTheLastTapCollects(BlockType type, int strength, string[] sprites) {
        Scene scene = TestScene.Load();
        scene.Click("Play");
        GameController.PlayerStrength = strength;
        BlockController block = TestScene.Cell(0, 0);
        // Starts the block in cell (0, 0) at the grid's origin with the type under test, whatever
        // the scene first spawned there.
        block.InitializeBlock(Constants.GRID_ORIGIN_POS, 0, 0, type);

        foreach (string sprite in sprites) {
            block.ClickOnBlock();
            // Scene.Cell gives the text "Type(sprite)", for example "Gold(gold1)".
            Assert.Equal(type + "(" + sprite + ")", Scene.Cell(block));
        }
        block.ClickOnBlock();
        Assert.Equal("1", scene.Get<Text>("Hud" + type).text);
    }

    [Fact]
    public void CostsAreCheckedAgainstTheStockAndBothSpent() {
        // The stock is 200 wood and 10 iron.
        Scene scene = TestScene.Load(1, ("playerPrefsKeyWoodResources", 200), ("playerPrefsKeyIronResources", 10));
        scene.Click("Shop");
        UpgradeController card = scene.Get<UpgradeController>("PickaxeCard");

        // The up cost alone, 201 wood, is more than the 200 in stock, so the upgrade button stays
        // disabled.
        card.Initialize(1, null, "pickEffect", Constants.upgradePickaxe[1], new ResourceData { resTypeUp = ResourcesType.Wood, resValueUp = 201, resTypeDown = ResourcesType.Wood, resValueDown = 100 });
        Assert.False(scene.Get<Button>("UpgradePickaxe").interactable);
        // The wood fits, but the down cost of 11 iron is more than the 10 held.
        card.Initialize(1, null, "pickEffect", Constants.upgradePickaxe[1], new ResourceData { resTypeUp = ResourcesType.Wood, resValueUp = 100, resTypeDown = ResourcesType.Iron, resValueDown = 11 });
        Assert.False(scene.Get<Button>("UpgradePickaxe").interactable);
        // Both costs are wood and add up to 200, exactly the stock, so the button is enabled.
        card.Initialize(1, null, "pickEffect", Constants.upgradePickaxe[1], new ResourceData { resTypeUp = ResourcesType.Wood, resValueUp = 100, resTypeDown = ResourcesType.Wood, resValueDown = 100 });
        Assert.True(scene.Get<Button>("UpgradePickaxe").interactable);

        // Spending both costs takes wood from 200 to 0, and iron stays at 10 because neither cost
        // used it.
        card.UpdateInventoryResources();
        Assert.Equal(0, PlayerPrefs.GetInt("playerPrefsKeyWoodResources"));
        Assert.Equal(10, PlayerPrefs.GetInt("playerPrefsKeyIronResources"));
    }

    [Fact]
    public void DisplayScreenReturnsNullForTheCurrentScreenOrAMissingOne() {
        Scene scene = TestScene.Load();
        ApplicationController application = Singleton<ApplicationController>.Instance;

        // The welcome screen is already showing, so asking for it again returns null; the game
        // screen request that follows also returns null.
        Assert.Null(application.DisplayScreen(ScreenType.welcome));
        Assert.Null(application.DisplayScreen(ScreenType.game));
        Assert.IsType<ScreenShopController>(application.DisplayScreen(ScreenType.shop));
        // Showing the shop does not deactivate the welcome screen.
        Assert.True(scene["WelcomeScreen"].activeSelf);
        application.HideCurrentScreen();
        Assert.False(scene["ShopScreen"].activeSelf);
        // Once the shop has been hidden, showing it again returns a controller instead of null.
        Assert.NotNull(application.DisplayScreen(ScreenType.shop));
    }

    [Fact]
    public void DecreaseLifeRemovesTheIconsAboveTheNewLifeAndAllAtNone() {
        // The armor level is saved as 4 before loading.
        Scene scene = TestScene.Load(1, ("playerPrefsKeyArmorLevel", 4));
        scene.Click("Play");
        Singleton<HudController>.Instance.DecreaseLife(2);

        // Dropping to 2 lives fires Life_Lose once on slots 3 and 4 only, the slots above the new
        // life.
        Assert.Equal(new[] { 0, 0, 1, 1 }, Enumerable.Range(1, 4).Select(i => scene.Triggers("LifeSlot" + i, "Life_Lose")));
        Assert.True(Singleton<GameController>.Instance.CanPlay);
        Singleton<HudController>.Instance.DecreaseLife(3);
        // Taking 3 more from 2 lives leaves 0, not -1, and each of slots 1 and 2 has then fired
        // Life_Lose twice.
        Assert.Equal(0, GameController.PlayerLife);
        Assert.Equal(new[] { 2, 2 }, Enumerable.Range(1, 2).Select(i => scene.Triggers("LifeSlot" + i, "Life_Lose")));
        Assert.False(Singleton<GameController>.Instance.CanPlay);
    }

    [Fact]
    public void CameraShakePutsTheCameraAndCanvasBackWhenItEnds() {
        Scene scene = TestScene.Load();
        // The shake lasts 0.25 s; at 0.1 s the camera is off the origin and the canvas has
        // switched to WorldSpace.
        Singleton<CameraShake>.Instance.VibrateForTime(0.25f);
        scene.Wait(0.1f);
        Assert.NotEqual(Vector3.zero, scene["Main Camera"].transform.position);
        Assert.Equal(RenderMode.WorldSpace, scene.Get<Canvas>("Canvas").renderMode);

        // At 0.3 s the shake has ended, the camera is back at the origin, and the canvas is
        // ScreenSpaceCamera again.
        scene.Wait(0.2f);
        Assert.Equal(Vector3.zero, scene["Main Camera"].transform.position);
        Assert.Equal(RenderMode.ScreenSpaceCamera, scene.Get<Canvas>("Canvas").renderMode);
    }
}
