/*
 * Checks the title scene right after start, and its tab switching. It covers which panels show,
 * the saved language, Escape, the rate popup, the link, and the language carried into a level.
 * Every test starts an online Game and calls UI Root methods or presses keys, then reads
 * visibility, PlayerPrefs and the log.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void StartShowsTheGameMenuAndSavesEnglish()
    {
        var g = new Game();
        Assert.True(g.Shown("GameMenu") && g.Shown("SingleTab"));
        // Each hidden panel's name is passed as the message, so a failure names that panel.
        foreach (var hidden in new[] { "MultiplayerTab", "NoInternetTab", "CreateMatchTab", "InRoomTab", "RateMePopup", "LanguageMenu" })
            Assert.False(g.Shown(hidden), hidden);
        // Starting saves English as the language.
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void ShowGameMenuHidesPlayAndRunsWithoutErrors()
    {
        var g = new Game().Do("call \"UI Root\" ShowCreateGameTab", "call \"UI Root\" ShowGameMenu", "wait 3");
        Assert.False(g.Shown("PlayButton") || g.Shown("CreateMatchTab"));
        // Three seconds run on the game menu with no exception text in the log.
        Assert.DoesNotContain("Exception", g.Log.ToString());
    }

    [Fact]
    public void EscapeQuits()
    {
        new Game().Do("key Escape");
        // On the title, Escape requests quit at once with no confirmation.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TitleMenusShowTheirPanels()
    {
        var g = new Game().Do("call \"UI Root\" ShowCreateGameTab");
        Assert.True(g.Shown("CreateMatchTab") && g.Shown("TopUserInfo") && !g.Shown("JoinMatchTab"));
        g.Do("call \"UI Root\" ShowJoinGameTab");
        Assert.True(g.Shown("JoinMatchTab") && !g.Shown("CreateMatchTab") && !g.Shown("TopUserInfo"));
        g.Do("call \"UI Root\" ShowInAppPurchases");
        Assert.True(g.Shown("InAppPurchasesTab") && !g.Shown("MultiplayerTab"));
        g.Do("call \"UI Root\" OpenSingle");
        Assert.True(g.Shown("SingleTab") && !g.Shown("InAppPurchasesTab") && !g.Shown("JoinMatchTab"));
        // The rate popup is switched on by hand here so that closing it can be checked.
        g["RateMePopup"].SetActive(true);
        g.Do("call \"UI Root\" CloseRateMeTab");
        Assert.False(g.Shown("RateMePopup"));
        // In a room, OpenSingle changes nothing.
        g.Do("set \"UI Root\" InRoom true", "call \"UI Root\" ShowJoinGameTab", "call \"UI Root\" OpenSingle");
        Assert.True(g.Shown("JoinMatchTab"));
    }

    [Fact]
    public void TitleLanguageCarriesIntoTheGame()
    {
        var g = new Game().Do("call \"UI Root\" OpenLanguageMenu");
        Assert.True(g.Shown("LanguageMenu"));
        g.Do("call \"UI Root\" LanguageToRussian");
        Assert.False(g.Shown("LanguageMenu"));
        Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
        // Clicking the level button from the title carries the saved Russian into the building
        // menu's title.
        g.Do("click Level1Button", "call \"UI Root\" OpenBuildingMenu");
        Assert.Equal("Постройки", g.Text("ObjectTitle"));
    }

    [Fact]
    public void LinkPrintsItsAddress()
    {
        var g = new Game().Do("call \"UI Root\" OpenFacebook");
        // Opening the link writes an OpenURL line into the log through Engine.Output.
        Assert.Contains("OpenURL: https://www.facebook.com/examplegame", g.Log.ToString());
    }
}
