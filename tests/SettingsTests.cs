/*
 * Drives the settings menu through taps and waits: the help tutorial, the music and sound toggles
 * and how long they are kept, the menu closing on its own, and reset. The timings asserted here
 * set limits on the menu's animations and its auto-close delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests {
    [Fact]
    public void HelpShowsTheTutorialAndCloseHidesItOnceItsClipHasPlayed() {
        Scene scene = TestScene.Load();
        scene.Click("Settings");
        // The menu is open 0.2 s after Settings is tapped, and Help is tapped only after that.
        scene.Wait(0.2f);
        scene.Click("Help");

        Assert.True(scene["Tutorial"].activeSelf);
        // Opening help stores 1 under the tutorial key.
        Assert.Equal(1, PlayerPrefs.GetInt("playerPrefsKeyTutorial"));
        scene.Click("Close");
        // Close does not hide the tutorial right away: it is still active at 0.4 s and gone by 0.6
        // s.
        scene.Wait(0.4f);
        Assert.True(scene["Tutorial"].activeSelf);
        scene.Wait(0.2f);
        Assert.False(scene["Tutorial"].activeSelf);
    }

    [Fact]
    public void SettingsMenuOpensClosesByItselfAndRemembersMusicAndSoundAcrossARestart() {
        Scene scene = TestScene.Load();
        scene.Click("Settings");
        scene.Wait(0.2f);
        Assert.Contains("Settings menu: open", scene.Show());
        scene.Click("Music");
        scene.Click("Sound");
        Assert.Contains("Playing: musicTheme (looping) (muted)", scene.Show());
        // Opened at 0.0 s, the menu is still open at 5.0 s and closed by 5.4 s.
        scene.Wait(4.8f);
        Assert.Contains("Settings menu: open", scene.Show());
        scene.Wait(0.4f);
        Assert.Contains("Settings menu: closed", scene.Show());

        // This load calls Scene.Load directly and so keeps the same PlayerPrefs folder; the muted
        // music and sound must come back from what was saved before it.
        scene = Scene.Load();
        Assert.True(scene.Get<Image>("MusicOff").enabled);
        Assert.True(scene.Get<Image>("SoundOff").enabled);
        scene.Wait(0.1f);
        Assert.Contains("Playing: musicTheme (looping) (muted)", scene.Show());
        scene.Click("Play");
        BlockController wood = TestScene.Block(BlockType.Wood);
        scene.TapCell(wood.Row, wood.Col);
        // A hit on a wood block plays its sound muted.
        Assert.Contains("Playing: soundHitWood (muted)", scene.Show());
    }

    [Fact]
    public void ResetClearsStockAndLevelsButKeepsTheSoundChoices() {
        // The music key is saved as 0 beforehand so the test can check that reset keeps it.
        Scene scene = TestScene.Load(1, ("playerPrefsKeyWoodResources", 50), ("playerPrefsKeyLevel", 5), ("ppKeyCoinRulerMusic", 0));
        Assert.Equal("50", scene.Get<Text>("WelcomeWood").text);
        scene.Click("Settings");
        scene.Wait(0.2f);
        scene.Click("Reset");

        Assert.Equal("0", scene.Get<Text>("WelcomeWood").text);
        // GetInt falls back to -1 only when a key is absent, so these checks show that reset
        // deleted the wood and level keys.
        Assert.Equal(-1, PlayerPrefs.GetInt("playerPrefsKeyWoodResources", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("playerPrefsKeyLevel", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("ppKeyCoinRulerMusic", 1));
        // After reset the sound key reads 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ppKeyCoinRulerSound", 0));
        // The menu is closed 0.2 s after reset.
        scene.Wait(0.2f);
        Assert.Contains("Settings menu: closed", scene.Show());
    }
}
