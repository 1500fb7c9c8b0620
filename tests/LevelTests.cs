/*
 * Checks single-player levels from start to end: how the ground and towers are laid out, how the
 * opponent plays, and what winning or losing saves and where it returns. Levels start through
 * Game.Level or by clicking a level button. Time passes with wait commands. Results are read from
 * PlayerPrefs, the loaded scene and the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void StartALevel()
    {
        var g = new Game(false);
        // The Tutorial flag is set before the level opens, so the tutorial popups show at start.
        PlayerPrefs.SetInt("Tutorial", 1);
        g.Do("call \"UI Root\" OpenSingle", "click Level1Button");
        var tiles = Engine.Objects.Where(o => o.name == "GroundFloor(Clone)").Select(o => o.transform.position.x).ToList();
        // 80 ground tiles span x 0 to 784.47.
        Assert.Equal(80, tiles.Count);
        Assert.Equal(0, tiles.Min());
        Assert.Equal(784.47f, tiles.Max(), 2);
        var tower = g["maintower(Clone)"];
        Assert.Equal(new Vector3(150, 6, 0).ToString(), tower.transform.position.ToString());
        Assert.True(tower.GetComponent<Health>().IsOwner);
        Assert.Equal(150, Camera.main.transform.position.x);
        // Level 1 starts with 110 money.
        Assert.Equal(110, PlayerPrefs.GetInt("Money"));
        Assert.True(g.Shown("BuildingMenu") && g.Shown("TutorialPopups"));
        Assert.NotNull(g.Get<AI1>("UI Root"));
    }

    [Fact]
    public void OpponentsBuildAndFire()
    {
        var g = Game.Level(1).Do("wait 30");
        // After 30 seconds the opposing tower stands at 300, 150 units from the own tower, with
        // its cannon at 270.
        var enemy = g["maintower(Clone)#2"];
        Assert.Equal(300, enemy.transform.position.x);
        Assert.False(enemy.GetComponent<Health>().IsOwner);
        Assert.Equal(270, g["Cannon(Clone)"].transform.position.x);
        Assert.NotNull(g["powerplant(Clone)"]);
        Assert.True(g.Get<Health>("maintower(Clone)").TotalHealth < 100);
    }

    [Fact]
    public void WinAddsCoinsOnceAndTheNextLevel()
    {
        // Three things built in the first half minute: 2 coins for the count, 12 for the time.
        var g = Game.Level(1).Place("OpenRebarMenu", "RebarHoriButton", 170).Place("OpenRebarMenu", "RebarHoriButton", 190).Place("OpenRebarMenu", "RebarHoriButton", 210);
        // 100 damage brings the opposing tower down, and 10 seconds later the result window is up.
        g.Do("call maintower(Clone)#2 DoDamage 100", "wait 10");
        Assert.True(g.Shown("WinLoseWindow") && g.Shown("Stars"));
        Assert.Equal("You Win!", g.Text("Title"));
        g.Do("wait 6");
        // 6 seconds after that, the 14 coins are saved and the level has moved to 2. One more
        // second returns to the title.
        Assert.Equal(14, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal("+14", g.Text("CoinsLabel"));
        g.Do("wait 1");
        Assert.Equal("title", Engine.LoadedScene);
    }

    [Fact]
    public void LoseKeepsTheLevel()
    {
        var g = Game.Level(3).Do("call maintower(Clone) DoDamage 100", "wait 0.1");
        Assert.True(g.Shown("WinLoseWindow") && !g.Shown("Stars"));
        // Exactly one lost event reaches the log.
        Assert.Single(g.Log.ToString().Split('\n'), line => line.StartsWith("Analytics: playerLost"));
        Assert.Equal("You Lost", g.Text("Title"));
        // Losing leaves the saved level at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        g.Do("wait 7");
        Assert.Equal("title", Engine.LoadedScene);
    }

    [Fact]
    public void LevelOutsideOneToFiveHasNoOpponent()
    {
        // Setting the button's Level to 6 before the click starts a level outside 1 to 5.
        var g = new Game(false).Do("call \"UI Root\" OpenSingle", "set Level1Button Level 6", "click Level1Button", "wait 1");
        Assert.Equal(6, PlayerPrefs.GetInt("Level"));
        Assert.Null(g.Get<AIPlayer>("UI Root"));
        // Only the own tower exists, since no opponent player is added.
        Assert.Equal(1, g.Count("maintower(Clone)"));
    }
}
