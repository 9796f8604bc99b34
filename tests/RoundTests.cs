/*
 * Plays whole rounds through the scene from saved preferences given to TestScene.Load as key and
 * value pairs, checking the timer, lives, grid, resource taps, enemies, lava, pause and game over.
 * Steps are clicks, cell taps and waits in seconds, so most expected numbers follow from elapsed
 * time in a round of 20 s by default.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RoundTests {
    [Fact]
    public void PlayStartsARoundWithTheUpgradesAndTheLevelsMix() {
        Scene scene = TestScene.Load(1, ("playerPrefsKeyLevel", 12), ("playerPrefsKeyClockLevel", 2), ("playerPrefsKeyArmorLevel", 3));
        scene.Click("Play");
        scene.Wait(0.1f);

        // Clock level 2 is expected to lift the timer from the default 20 s seen in the timer test
        // to 25.
        Assert.Equal("25", scene.Get<Text>("Timer").text);
        // Armor level 3 is expected to give four life slots, the last shown with the upgrade
        // sprite.
        Assert.Equal(new[] { "life", "life", "life", "lifeUpgrade" }, Enumerable.Range(1, 4).Select(i => scene.Get<Image>("Life" + i).sprite.name));
        Assert.All(new[] { "HudWood", "HudIron", "HudGold", "HudDiamond" }, name => Assert.Equal("0", scene.Get<Text>(name).text));
        BlockController[] blocks = TestScene.Blocks();
        Assert.Equal(48, blocks.Length);
        Assert.Equal(48, blocks.Select(b => (b.Row, b.Col)).Distinct().Count());
        // Level 12 has no wood and no creepers.
        Assert.DoesNotContain(blocks, b => b.BlockType == BlockType.Wood || b.BlockType == BlockType.Creeper || b.BlockType == BlockType.None);
        Assert.StartsWith("background", scene.Get<Image>("Background").sprite.name);
        Assert.True(scene["WelcomeScreen"].activeSelf);
        scene.Wait(0.5f);
        // The welcome screen is expected to close between 0.1 s and 0.6 s after Play.
        Assert.False(scene["WelcomeScreen"].activeSelf);
    }

    [Fact]
    public void TappingAResourceWearsItDownBandByBandThenCollectsAndRefillsIt() {
        Scene scene = TestScene.Load(1);
        scene.Click("Play");
        BlockController iron = TestScene.Block(BlockType.Iron);
        int row = iron.Row, col = iron.Col;
        var seen = new System.Collections.Generic.List<string>();
        for (int tap = 0; tap < 9; tap++) {
            scene.TapCell(row, col);
            seen.Add(Scene.Cell(iron));
        }
        // Iron lasts 10 taps at strength 1; the sprite moves on at 7, 5 and 2 left.
        Assert.Equal(new[] { "iron0", "iron0", "iron1", "iron1", "iron2", "iron2", "iron2", "iron3", "iron3" }, seen.Select(s => s.Substring(5, 5)));
        Assert.True(TestScene.Playing("soundHitIron"));
        // Contains with a condition passes when at least one of the four break effects is active
        // in iron's colour.
        Assert.Contains(new[] { "Break1", "Break2", "Break3", "Break4" }, name => scene[name].activeSelf && scene[name].GetComponent<ParticleSystem>().main.startColor.Equals((Color)Constants.IRON_COLOR));
        Assert.Equal("0", scene.Get<Text>("HudIron").text);

        // The tenth tap breaks the iron; its count shows after a short wait, and the cell is
        // expected to be filled again with the grid still at 48 blocks.
        scene.TapCell(row, col);
        scene.Wait(0.05f);
        Assert.Equal("1", scene.Get<Text>("HudIron").text);
        Assert.Equal(48, TestScene.Blocks().Length);
        Assert.NotEqual(BlockType.None, TestScene.Cell(row, col).BlockType);
    }

    [Fact]
    public void EnemiesCostLifeWithAnExplosionAndEndTheRoundAtNoLifeLeft() {
        Scene scene = TestScene.Load(3, ("playerPrefsKeyLevel", 6), ("playerPrefsKeyArmorLevel", 4));
        scene.Click("Play");
        BlockController creeper = TestScene.Block(BlockType.Creeper);
        scene.TapCell(creeper.Row, creeper.Col);

        // Armor level 4 gives four lives here: the creeper takes one, 4 to 3, so slot 4 plays
        // Life_Lose and slot 3 does not.
        Assert.Equal(3, GameController.PlayerLife);
        Assert.Equal(1, scene.Triggers("LifeSlot4", "Life_Lose"));
        Assert.Equal(0, scene.Triggers("LifeSlot3", "Life_Lose"));
        Assert.True(scene["Explosion1"].activeSelf);
        Assert.True(TestScene.Playing("soundExplosion"));
        Assert.Equal(RenderMode.WorldSpace, scene.Get<Canvas>("Canvas").renderMode);
        scene.Wait(0.05f);
        Assert.NotEqual(Vector3.zero, scene["Main Camera"].transform.position);
        Assert.Equal(48, TestScene.Blocks().Length);

        BlockController ghast = TestScene.Block(BlockType.Ghast);
        scene.TapCell(ghast.Row, ghast.Col);
        // A ghast takes two, 3 to 1, and play goes on.
        Assert.Equal(1, GameController.PlayerLife);
        Assert.True(Singleton<GameController>.Instance.CanPlay);

        ghast = TestScene.Block(BlockType.Ghast);
        scene.TapCell(ghast.Row, ghast.Col);
        // The next ghast leaves 0, not -1, and ends the round; the game over screen follows within
        // 1.1 s.
        Assert.Equal(0, GameController.PlayerLife);
        Assert.False(Singleton<GameController>.Instance.CanPlay);
        scene.Wait(1.1f);
        Assert.True(scene["GameOverScreen"].activeSelf);
    }

    [Fact]
    public void LavaCoversTwoColumnsForTheLavaTimeAndBurnsWhoTapsIt() {
        Scene scene = TestScene.Load(2, ("playerPrefsKeyClockLevel", 4), ("playerPrefsKeyShovelLevel", 2), ("playerPrefsKeyArmorLevel", 4));
        scene.Click("Play");
        EnvironmentController environment = Singleton<EnvironmentController>.Instance;
        // The test polls for the rumble, with 15 s as its limit, instead of waiting a fixed time.
        scene.WaitUntil(() => environment.LavaStatusPublic == EnvironmentController.LavaStatus.Rumble, 15f);
        int left = environment.ColumnLeft, right = environment.ColumnRight;
        Assert.Equal(left + 1, right);
        scene.Wait(3.05f);

        // Level time 3 s less the shovel's 0.5 s.
        GameObject[] lava = Object.FindObjectsOfType<LavaController>().Select(l => l.gameObject).ToArray();
        Assert.Equal(16, lava.Length);
        // Columns come from x positions 256 apart from the grid origin: x = origin + 512 rounds to
        // column 2.
        Assert.All(lava, l => Assert.Contains((int)System.Math.Round((l.transform.position.x - Constants.GRID_ORIGIN_POS.x) / 256), new[] { left, right }));
        Assert.All(TestScene.Blocks().Where(b => b.Col == left || b.Col == right), b => Assert.False(b.GetComponent<BoxCollider2D>().enabled));
        // The lava is expected to stay between 2.4 s and 2.8 s past the 3.05 s check, and the
        // status to return to Ready within 0.5 s after that.
        scene.Wait(2.4f);
        Assert.Equal(16, Object.FindObjectsOfType<LavaController>().Length);
        scene.Wait(0.4f);
        Assert.Empty(Object.FindObjectsOfType<LavaController>());
        scene.Wait(0.5f);
        Assert.Equal(EnvironmentController.LavaStatus.Ready, environment.LavaStatusPublic);
        BlockController wood = TestScene.Blocks().First(b => b.Col == left && b.BlockType == BlockType.Wood);
        scene.TapCell(wood.Row, left);
        Assert.Equal("1", scene.Get<Text>("HudWood").text);

        scene.WaitUntil(() => environment.LavaStatusPublic == EnvironmentController.LavaStatus.OnGrid, 15f);
        scene.TapCell(3, environment.ColumnRight);
        // Burning is expected to take all four lives at once, not one.
        Assert.Equal(0, GameController.PlayerLife);
        Assert.True(scene["Smoke"].activeSelf);
        Assert.True(TestScene.Playing("soundBurn"));
        Assert.False(Singleton<GameController>.Instance.CanPlay);
    }

    [Fact]
    public void TimerCountsDownPulsesInTheLastFiveSecondsAndEndsTheRound() {
        Scene scene = TestScene.Load(1);
        scene.Click("Play");
        scene.Wait(1f);
        Assert.Equal("19", scene.Get<Text>("Timer").text);
        scene.Wait(13.9f);
        Assert.Equal(0, scene.Triggers("Timer", "Timer_Pulse"));
        // The pulses start between 14.9 s and 15.2 s, the last five seconds of a 20 s round, and
        // number five by 20.1 s, when the round is lost.
        scene.Wait(0.3f);
        Assert.Equal(1, scene.Triggers("Timer", "Timer_Pulse"));
        Assert.True(TestScene.Playing("soundTimer"));
        Assert.True(Singleton<GameController>.Instance.CanPlay);
        scene.Wait(4.9f);
        Assert.Equal(5, scene.Triggers("Timer", "Timer_Pulse"));
        Assert.True(TestScene.Playing("soundLose"));
        Assert.False(Singleton<GameController>.Instance.CanPlay);
    }

    [Fact]
    public void PauseStopsTheTimerAndTapsUntilPressedAgain() {
        Scene scene = TestScene.Load(1);
        scene.Click("Play");
        scene.Wait(1f);
        scene.Click("Pause");
        scene.Wait(2f);
        // Two seconds of pause leave the timer at 19, and a wood tap gives nothing until play
        // resumes.
        Assert.Equal("19", scene.Get<Text>("Timer").text);
        BlockController wood = TestScene.Block(BlockType.Wood);
        scene.TapCell(wood.Row, wood.Col);
        Assert.Equal("0", scene.Get<Text>("HudWood").text);

        scene.Click("Pause");
        scene.Wait(1f);
        Assert.Equal("18", scene.Get<Text>("Timer").text);
        scene.TapCell(wood.Row, wood.Col);
        Assert.Equal("1", scene.Get<Text>("HudWood").text);
    }

    [Fact]
    public void GameOverShowsTheHaulSavesTheCappedStockAndUnlocksAfterTheCountUp() {
        // Starting at 9990 wood, the 12 collected make 10002, which is saved capped at 9999.
        Scene scene = TestScene.Load(1, ("playerPrefsKeyWoodResources", 9990));
        scene.Click("Play");
        for (int wood = 0; wood < 12; wood++) {
            BlockController block = TestScene.Block(BlockType.Wood);
            scene.TapCell(block.Row, block.Col);
        }
        scene.Wait(20f);
        // The game over screen is expected after 20 s but by 21 s.
        Assert.False(scene["GameOverScreen"].activeSelf);
        scene.Wait(1f);

        Assert.True(scene["GameOverScreen"].activeSelf);
        Assert.False(scene["Hud"].activeSelf);
        Assert.Equal("12", scene.Get<Text>("GameOverHaulWood").text);
        Assert.Equal("0", scene.Get<Text>("GameOverHaulIron").text);
        Assert.Equal(9999, PlayerPrefs.GetInt("playerPrefsKeyWoodResources"));
        // The stock is expected to count up from 9987, the capped 9999 less the 12 hauled,
        // reaching 9999 within 1.1 s.
        Assert.Equal("9987", scene.Get<Text>("GameOverStockWood").text);
        scene.Click("Replay");
        // Replay and Shop are expected to be ignored while the count runs; Replay works once it
        // has reached 9999.
        scene.Click("Shop");
        scene.Wait(0.6f);
        Assert.True(scene["GameOverScreen"].activeSelf);

        scene.Wait(0.5f);
        Assert.Equal("9999", scene.Get<Text>("GameOverStockWood").text);
        scene.Click("Replay");
        scene.Wait(0.6f);
        Assert.False(scene["GameOverScreen"].activeSelf);
        Assert.True(Singleton<GameController>.Instance.CanPlay);
    }
}
