/*
 * Loads the scene with saved wood and diamond counts, then checks that the welcome screen alone is
 * active, shows those counts and starts the looping theme music.
 */
using UnityEngine.UI;
using Xunit;

public class SceneTests {
    [Fact]
    public void LoadedSceneShowsTheWelcomeScreenWithTheSavedStockAndLoopingMusic() {
        Scene scene = TestScene.Load(1, ("playerPrefsKeyWoodResources", 120), ("playerPrefsKeyDiamondResources", 7));
        // The music check waits 0.1 s after loading.
        scene.Wait(0.1f);

        Assert.True(scene["WelcomeScreen"].activeInHierarchy);
        Assert.False(scene["ShopScreen"].activeSelf);
        Assert.False(scene["GameOverScreen"].activeSelf);
        Assert.Equal("120", scene.Get<Text>("WelcomeWood").text);
        Assert.Equal("7", scene.Get<Text>("WelcomeDiamond").text);
        Assert.Contains("Playing: musicTheme (looping)\n", scene.Show());
    }
}
