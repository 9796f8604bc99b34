using System.IO;
using UnityEngine;

/// <summary>A fresh load of the game's scene, with its own PlayerPrefs folder and a seeded Random.</summary>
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
}
