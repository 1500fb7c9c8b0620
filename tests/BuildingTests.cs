/*
 * Checks placing structures in level 1: choosing an item from a menu, moving the camera so the
 * placement ghost follows it, and confirming. Each test reads the PointerPlace on PlacementExact
 * for the ghost and for the CanBuild and CanReallyPlace flags. After placement it checks money,
 * tags and the log. The rules covered are cost, stacking, distance from the own tower and level
 * locks.
 */
using UnityEngine;
using Xunit;

public class BuildingTests
{
    static PointerPlace Pointer(Game g) { return g.Get<PointerPlace>("PlacementExact"); }

    [Fact]
    public void PlaceAPowerPlantOnTheGround()
    {
        var g = Game.Level(1).Do("call \"UI Root\" OpenBuildingMenu", "click PowerPlantButton");
        Assert.Equal("40", g.Text("CostMoneyLabel"));
        Assert.Equal("0", g.Text("CostEnergyLabel"));
        Assert.True(g.Shown("ConfirmPlacementButton"));
        g.Do("set \"Main Camera\" position 170,0.4,-10", "wait 0.1");
        Assert.True(Pointer(g).GhostObject.activeSelf && Pointer(g).GhostObject.GetComponent<Renderer>().enabled);
        // With the camera at x 170, the ghost sits on the ground at y -4.98.
        Assert.Equal(new Vector3(170, -4.98f, 0).ToString(), Pointer(g).GhostObject.transform.position.ToString());
        g.Do("call \"UI Root\" ConfirmPlacement");
        var plant = g["powerplant(Clone)"];
        Assert.Equal(new Vector3(170, -4.98f, 0).ToString(), plant.transform.position.ToString());
        Assert.True(plant.tag == "UserObject" && plant.GetComponent<Health>().IsOwner);
        // Level 1 starts with 110 money, so paying 40 for the plant leaves 70.
        Assert.Equal(70, PlayerPrefs.GetInt("Money"));
        Assert.False(g.Shown("BuildingMenu") || g.Shown("PlacementExact"));
        Assert.Contains("PlaceObject(\"powerplant\", \"powerplant\", 20f, -4.98f)", g.Log.ToString());
    }

    [Fact]
    public void StackOnRebarButNotOnACannon()
    {
        var g = Game.Level(1).Place("OpenRebarMenu", "RebarHoriButton", 170).Place("OpenCannonMenu", "CannonButton", 170);
        // A cannon on the rebar sits one unit higher than a ground placement: -3.98 against -4.98.
        Assert.Equal(-3.98f, g["Cannon(Clone)"].transform.position.y, 2);
        // A second cannon aimed at the same spot would land on top of the first cannon, and that
        // is refused.
        g.Do("call \"UI Root\" OpenCannonMenu", "click CannonButton", "wait 0.1");
        Assert.True(g.Shown("CannotPlaceHere") && !Pointer(g).GhostObject.activeSelf);
        Assert.False(Pointer(g).CanReallyPlace);
    }

    [Fact]
    public void TooFarFromTheTower()
    {
        // A camera at 225 is 75 units from the own tower at 150, which is too far. At 220, 70
        // units away, building is allowed.
        var g = Game.Level(1).Do("call \"UI Root\" OpenBuildingMenu", "click PowerPlantButton", "set \"Main Camera\" position 225,0.4,-10", "wait 0.1");
        Assert.Equal(Color.red, g.Get<ParticleSystem>("PlacementCloud").startColor);
        Assert.True(g.Shown("CannotPlaceHere") && !Pointer(g).CanBuild);
        g.Do("set \"Main Camera\" position 220,0.4,-10", "wait 0.1");
        Assert.True(!g.Shown("CannotPlaceHere") && Pointer(g).CanBuild);
    }

    [Fact]
    public void CannotPayNothingIsChosen()
    {
        var g = Game.Level(1);
        // Money is lowered after the level has loaded and before the click, so the 40 cost no
        // longer fits into 30.
        PlayerPrefs.SetInt("Money", 30);
        g.Do("call \"UI Root\" OpenBuildingMenu", "click PowerPlantButton");
        Assert.Null(g.Master.PlaceableObject);
        Assert.False(g.Shown("ConfirmPlacementButton"));
        Assert.False(g.Get<UIButton>("PowerPlantButton").isEnabled);
    }

    [Fact]
    public void LockedItemsAreDisabled()
    {
        // Chosen at once, before a menu has updated the buttons, it is refused all the same.
        var g = Game.Level(1).Do("click ComTowerButton");
        Assert.Null(g.Master.PlaceableObject);
        Assert.False(g.Shown("ConfirmPlacementButton"));
        g.Do("call \"UI Root\" OpenBuildingMenu");
        Assert.False(g.Get<UIButton>("ComTowerButton").isEnabled);
        Assert.True(g.Get<UIButton>("PowerPlantButton").isEnabled);
        // Level 2 enables the tower button that level 1 keeps disabled.
        g = Game.Level(2).Do("call \"UI Root\" OpenBuildingMenu");
        Assert.True(g.Get<UIButton>("ComTowerButton").isEnabled);
    }
}
