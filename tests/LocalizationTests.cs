using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests
{
    [Fact]
    public void InitFillsTheMenuTextsFromTheEnglishData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("lang", "en");
        var localization = new GameObject("Canvas").AddComponent<Localization>();
        localization.Init();
        Assert.Equal("Start", Localization.MenuStart);
        Assert.Equal("Fight!", Localization.Fight);
        Assert.Equal("Settings", Localization.Settings);
    }
}
