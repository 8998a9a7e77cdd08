/*
 * Builds a Language under a chosen system UI culture and checks which texts it serves, first with
 * no saved preference and then after SetLanguage stores a choice that later instances read back.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    private static Language Loaded(string systemCulture)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(systemCulture);
        Language language = new Language();
        language.Init();
        return language;
    }

    [Fact]
    public void Texts_FollowTheSystemLanguageUntilAChoiceIsSaved()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        PlayerPrefs.DeleteAll();
        Assert.Equal("Start", Loaded("en-US").GetValue("start"));
        Assert.Equal("开始", Loaded("zh-CN").GetValue("start"));
        Language language = Loaded("fr-FR");
        Assert.Equal("Watch a video, get 3 more shots or 30 seconds", language.GetValue("more_chance"));
        Assert.Equal(string.Empty, language.GetValue("no_such_key"));

        language.SetLanguage("cn");
        Assert.Equal("cn", language.GetLanguage());
        // The instance keeps the texts it already loaded, and only a Language built afterwards
        // picks up the saved choice.
        Assert.Equal("Start", language.GetValue("start"));
        Assert.Equal("开始", Loaded("en-US").GetValue("start"));
        PlayerPrefs.SetInt("local_language", 5);
        // A stored index of 5 is expected to come back as 1.
        Assert.Equal(1, Loaded("en-US").GetLanguageIndex());
        CultureInfo.CurrentUICulture = culture;
    }
}
