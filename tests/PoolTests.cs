/*
 * Checks the sound controller's pool of audio sources and the object pool, advancing frames by
 * hand. The sound tests expect five standing sources that grow to at most fifteen and shrink back
 * once clips end; the object pool should hand out inactive clones again and clone more only for
 * expanding items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PoolTests {
    private static void Frames(int count) {
        for (int i = 0; i < count; i++) {
            Host.Frame();
        }
    }

    [Fact]
    public void PlaySoundTakesAFreeSourceAndFreesItAfterTheClip() {
        SoundController sound = TestScene.LoadAlone<SoundController>();
        var clip = new AudioClip { name = "soundHit", length = 0.5f };
        sound.PlaySound(new List<AudioClip> { clip }, 0.5f);

        AudioSource source = Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == clip);
        Assert.True(source.isPlaying);
        Assert.Equal(0.5f, source.volume);
        Assert.True(sound.IsPlaying(clip));
        // 31 frames are expected to outlast the 0.5 s clip, after which the source is emptied and
        // the pool is back to its five.
        Frames(31);
        Assert.Null(source.clip);
        Assert.Equal(5, Object.FindObjectsOfType<AudioSource>().Length);
    }

    [Fact]
    public void FadeSoundStepsTheVolumeToItsTargetAndStopSoundFreesTheSource() {
        SoundController sound = TestScene.LoadAlone<SoundController>();
        // Five long clips fill the five standing sources, so the music below needs a sixth.
        for (int i = 0; i < 5; i++) {
            sound.PlaySound(new List<AudioClip> { new AudioClip { name = "soundRain", length = 60f } });
        }
        var music = new AudioClip { name = "musicTheme", length = 60f };
        sound.PlaySound(new List<AudioClip> { music }, 1f, true);
        AudioSource source = Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == music);

        sound.FadeSound(music, 0.3f, 0.25f);
        // The volume is expected to move 0.25 a frame and stop at the target rather than pass it:
        // 1, 0.75, 0.5, then 0.3 instead of 0.25, and no further.
        Frames(1);
        Assert.Equal(0.75f, source.volume);
        Frames(2);
        Assert.Equal(0.3f, source.volume);
        Frames(1);
        Assert.Equal(0.3f, source.volume);

        sound.FadeSound(music, 1f, 0.25f);
        sound.StopSound(music);
        Assert.False(source.isPlaying);
        Assert.Null(source.clip);
        // The sixth source is destroyed, and its fade with it.
        Assert.Equal(5, Object.FindObjectsOfType<AudioSource>().Length);
        Frames(2);
        Assert.Equal(0.3f, source.volume);
    }

    [Fact]
    public void APlaylistPlaysItsClipsInTurnAndStaysWholeForTheNextPlay() {
        SoundController sound = TestScene.LoadAlone<SoundController>();
        var playlist = new List<AudioClip> { new AudioClip { name = "musicOne", length = 1f }, new AudioClip { name = "musicTwo", length = 1f } };
        sound.PlaySound(playlist);
        // 61 frames are expected to pass the first 1 s clip but not the second.
        Frames(61);
        // A count of two shows that playing took no clips out of the caller's list, so the same
        // list can start again from its first clip.
        Assert.Equal(2, playlist.Count);
        Assert.False(sound.IsPlaying(playlist[0]));
        Assert.True(sound.IsPlaying(playlist[1]));

        sound.StopSound(playlist[1]);
        sound.PlaySound(playlist);
        Assert.True(sound.IsPlaying(playlist[0]));
    }

    [Fact]
    public void TheSoundPoolGrowsToFifteenAndNoFurther() {
        SoundController sound = TestScene.LoadAlone<SoundController>();
        var clip = new AudioClip { name = "soundTick", length = 1f };
        for (int i = 0; i < 20; i++) {
            sound.PlaySound(new List<AudioClip> { clip });
        }

        Assert.Equal(15, Object.FindObjectsOfType<AudioSource>().Length);
        Assert.Equal(15, Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying));
        Frames(61);
        Assert.Equal(5, Object.FindObjectsOfType<AudioSource>().Length);
    }

    [Fact]
    public void PoolObjectsAreFoundWhileInactiveAndOnlyAnExpandingItemGrows() {
        // The prefabs and pool are made before Host.Load, so itemsToPool is set before the scene
        // loads and runs its first frame.
        Host.Clear();
        GameObject coin = Host.Prefab(new GameObject("Coin") { tag = "Coin" });
        GameObject gem = Host.Prefab(new GameObject("Gem"));
        var pool = new GameObject("Pool").AddComponent<PoolObjectController>();
        pool.itemsToPool = new List<PoolObjectItem> {
            new PoolObjectItem { objectToPool = coin, amountToPool = 1, shouldExpand = true },
            new PoolObjectItem { objectToPool = gem, amountToPool = 1, shouldExpand = false }
        };
        Host.Load();
        Host.Frame();

        GameObject firstCoin = pool.GetPooledObjectByTag("Coin");
        Assert.False(firstCoin.activeSelf);
        Assert.Same(firstCoin, pool.GetPooledObjectByTag("Coin"));
        firstCoin.SetActive(true);
        GameObject secondCoin = pool.GetPooledObjectByTag("Coin");
        Assert.NotSame(firstCoin, secondCoin);
        // Three objects: two coins, since the coin expands, and the one gem.
        Assert.Equal(3, pool.GetAllPooledObject().Count);

        GameObject firstGem = pool.GetPooledObjectByName("Gem");
        Assert.Equal("Gem(Clone)", firstGem.name);
        firstGem.SetActive(true);
        Assert.Null(pool.GetPooledObjectByName("Gem"));
        // The gem keeps the default Untagged tag, so this null also shows the active gem is not
        // handed out by tag.
        Assert.Null(pool.GetPooledObjectByTag("Untagged"));
    }
}
