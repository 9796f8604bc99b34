/*
 * Sets up scenes for the tests and reads them as a player would. Load gives PlayerPrefs a new
 * temporary folder, sets the language to English, writes the given prefs and seeds Random before
 * the scene loads, so the scene's startup reads those values. The finders search every live
 * BlockController, and TapCell turns a grid cell into screen coordinates.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>A fresh load of the game's scene, with its own PlayerPrefs folder and a seeded Random, and what a player reads of it.</summary>
static class TestScene {
    public static Scene Load(int seed = 1, params (string key, int value)[] prefs) {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.systemLanguage = SystemLanguage.English;
        foreach ((string key, int value) in prefs) {
            PlayerPrefs.SetInt(key, value);
        }
        Random.InitState(seed);
        return Scene.Load();
    }

    /// <summary>A scene of one object holding T, with its own PlayerPrefs folder.</summary>
    public static T LoadAlone<T>() where T : MonoBehaviour {
        // Host is cleared before the new object is made, so the scene holds only T's object when
        // Host.Load runs.
        Host.Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        T component = new GameObject(typeof(T).Name).AddComponent<T>();
        Host.Load();
        return component;
    }

    public static BlockController[] Blocks() => Object.FindObjectsOfType<BlockController>();

    /// <summary>
    /// First throws if the scene has no block of that type.
    /// </summary>
    public static BlockController Block(BlockType type) => Blocks().First(b => b.BlockType == type);

    /// <summary>
    /// Single throws if the cell holds no block or more than one.
    /// </summary>
    public static BlockController Cell(int row, int col) => Blocks().Single(b => b.Row == row && b.Col == col);

    /// <summary>
    /// Columns are 256 px apart starting at x 380.5, and rows are 240 px apart starting at y 1008,
    /// so cell (2, 1) is tapped at (636.5, 1488).
    /// </summary>
    public static void TapCell(this Scene scene, int row, int col) => scene.Tap(380.5f + 256 * col, 1008 + 240 * row);

    public static bool Playing(string clip) => Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

    public static int Triggers(this Scene scene, string animator, string trigger) => scene.Get<Animator>(animator).triggers.Count(t => t == trigger);

    /// <summary>
    /// Runs frames until the condition holds, allowing seconds times the target frame rate; at 60
    /// fps, 0.5 s gives 30 frames before the assertion fails.
    /// </summary>
    public static void WaitUntil(this Scene scene, Func<bool> condition, float seconds) {
        for (int frame = 0; !condition(); frame++) {
            Assert.True(frame < seconds * Application.targetFrameRate, "waited " + seconds + " s");
            Host.Frame();
        }
    }
}
