/*
 * Checks the in-level menus: the right menu toggle, the five left menus and their titles, and the
 * main menu and chat tab. It also covers the cannon shoot menu, language, the tutorial, zoom, home
 * and exit. Each step calls a UI Root method or presses a key, then compares which panels are
 * shown against which are hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Opening any one of these five left menus should leave just that one shown.
    /// </summary>
    static readonly string[] Menus = { "BuildingMenu", "CannonMenu", "AmmoMenu", "AirCraftMenu", "RebarMenu" };

    [Fact]
    public void RightMenuAndEachLeftMenu()
    {
        var g = Game.Level(1).Do("call \"UI Root\" OpenRightMenu");
        Assert.True(g.Shown("HomeButton") && g.Shown("ExitButton") && g.Shown("MenuMenu"));
        // A second OpenRightMenu closes what the first one opened.
        g.Do("call \"UI Root\" OpenRightMenu");
        Assert.False(g.Shown("HomeButton") || g.Shown("ExitButton") || g.Shown("MenuMenu"));
        var titles = new[] { "Structures", "Weapons", "Ammo", "Aircraft", "Materials" };
        // Open methods, menu names and titles are zipped by position, so the three lists must stay
        // in the same order.
        foreach (var (open, menu, title) in new[] { "OpenBuildingMenu", "OpenCannonMenu", "OpenAmmoMenu", "OpenAirCraftMenu", "OpenRebarMenu" }
            .Zip(new[] { "BuildingMenu", "CannonMenu", "AmmoMenu", "AirCraftMenu", "RebarMenu" }, titles))
        {
            g.Do("call \"UI Root\" " + open);
            // Filtering the list by visibility must give exactly the one menu just opened.
            Assert.Equal(new[] { menu }, Menus.Where(g.Shown));
            Assert.Equal(title, g.Text("ObjectTitle"));
            // Each menu also shows a description that is not empty.
            Assert.True(g.Shown("GameObjectText") && g.Text("ObjectDesc") != "");
        }
        g.Do("call \"UI Root\" HideAllMenus");
        Assert.DoesNotContain(Menus, g.Shown);
        Assert.False(g.Shown("GameObjectText"));
    }

    [Fact]
    public void MainMenuChatTabAndShootMenu()
    {
        var g = Game.Level(1).Do("call \"UI Root\" OpenCannonShootMenu", "call \"UI Root\" OpenMainMenu");
        Assert.True(g.Shown("TopLeftMenu") && !g.Shown("CannonShootMenu"));
        // The Menu key hides the top left menu again.
        g.Do("key Menu");
        Assert.False(g.Shown("TopLeftMenu"));
        g.Do("call \"UI Root\" OpenGlobalChatTab");
        Assert.True(g.Shown("GlobalChatTab") && !g.Shown("MenuMenu"));
        g.Do("call \"UI Root\" CloseGlobalChatTab");
        Assert.True(!g.Shown("GlobalChatTab") && g.Shown("MenuMenu"));
        g.Do("call \"UI Root\" OpenCannonShootMenu");
        Assert.True(g.Shown("CannonShootMenu") && g.Shown("AmmoMenu") && !g.Shown("BuildingMenu"));
        g.Do("call \"UI Root\" CloseCannonShootMenu");
        Assert.False(g.Shown("CannonShootMenu") || g.Shown("AmmoMenu"));
        // CloseCannonMenu hides the shoot menu but leaves the ammo menu up, unlike
        // CloseCannonShootMenu.
        g.Do("call \"UI Root\" OpenCannonShootMenu", "call \"UI Root\" CloseCannonMenu");
        Assert.True(!g.Shown("CannonShootMenu") && g.Shown("AmmoMenu"));
    }

    [Fact]
    public void GameLanguageChangesTheNextMenu()
    {
        var g = Game.Level(1).Do("call \"UI Root\" OpenLanguageMenu");
        Assert.True(g.Shown("LanguageMenu"));
        // The language change closes the language menu and already applies to the next menu
        // opened.
        g.Do("call \"UI Root\" LanguageToGerman", "call \"UI Root\" OpenAirCraftMenu");
        Assert.False(g.Shown("LanguageMenu"));
        Assert.Equal("German", PlayerPrefs.GetString("Language"));
        Assert.Equal("Flugzeuge", g.Text("ObjectTitle"));
    }

    [Fact]
    public void TutorialSwitchesAndWaitsForTheMainMenu()
    {
        var g = Game.Level(1).Do("call \"UI Root\" TurnOnTutorial");
        Assert.True(g.Shown("TutorialPopups") && g.Shown("Tutorial1") && !g.Shown("Tutorial2"));
        Assert.Equal("TutorialOnTexture", g.Get<UI2DSprite>("TutorialOnButton").sprite2D.name);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        // With the right menu opened, closing the first box keeps it up.
        g.Do("call \"UI Root\" OpenRightMenu", "call Tutorial1 CloseBox");
        Assert.True(g.Shown("Tutorial1"));
        // The second OpenRightMenu shuts the right menu, and CloseBox now moves on to the second
        // box.
        g.Do("call \"UI Root\" OpenRightMenu", "call Tutorial1 CloseBox");
        Assert.True(!g.Shown("Tutorial1") && g.Shown("Tutorial2"));
        g.Do("call \"UI Root\" TurnOffTutorial");
        Assert.False(g.Shown("TutorialPopups"));
        Assert.Equal("TutorialOffTexture", g.Get<UI2DSprite>("TutorialOnButton").sprite2D.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
    }

    [Fact]
    public void ZoomStepsAndStopsAndHomeGoesBack()
    {
        var g = Game.Level(1);
        // Each ZoomIn records the camera size. From 25 the steps are 30, 40, 50, 70 and 90, and
        // the sixth call stays at 90.
        var sizes = Enumerable.Range(0, 6).Select(i => { g.Do("call \"UI Root\" ZoomIn"); return Camera.main.orthographicSize; }).ToList();
        Assert.Equal(new float[] { 30, 40, 50, 70, 90, 90 }, sizes);
        sizes = Enumerable.Range(0, 6).Select(i => { g.Do("call \"UI Root\" ZoomOut"); return Camera.main.orthographicSize; }).ToList();
        // ZoomOut walks back down to 25 and stops there.
        Assert.Equal(new float[] { 70, 50, 40, 30, 25, 25 }, sizes);
        // GoHome puts the camera back over the tower at 150 and resets the zoom from 30 to 25.
        g.Do("call \"UI Root\" ZoomIn", "set \"Main Camera\" position 400,3,-10", "call \"UI Root\" GoHome");
        Assert.Equal(150, Camera.main.transform.position.x);
        Assert.Equal(25, Camera.main.orthographicSize);
    }

    [Fact]
    public void ExitAsksThenReturnsToTheTitle()
    {
        // In a level, Escape asks for confirmation, unlike on the title where it quits.
        var g = Game.Level(1).Do("key Escape");
        Assert.True(g.Shown("ConfirmExitMenu"));
        g.Do("call \"UI Root\" CancelExitGame");
        Assert.False(g.Shown("ConfirmExitMenu"));
        g.Do("call \"UI Root\" ExitGame", "call \"UI Root\" ConfirmExitGame");
        Assert.Equal("title", Engine.LoadedScene);
    }
}
