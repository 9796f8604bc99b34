using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests {
    [Fact]
    public void AwakenedControllerFormatsTheEnglishTable() {
        Host.Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var controller = new GameObject("LocalizationController").AddComponent<LocalizationController>();
        Host.Load();

        Assert.Equal("Level 2", controller.GetLocalizedTextValue("level", 2));
        Assert.Equal("#missing#", controller.GetLocalizedTextValue("missing"));
    }
}
