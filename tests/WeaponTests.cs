/*
 * Integration tests that load level 1 through Game and drive it with Do scripts of clicks, method
 * calls and waits. They read state back by clone name through the indexer, Get, Count and Log.
 * Place is called with a menu, a button and an x position, and Drop spawns projectiles directly.
 * Tests check cannon aiming, tri-bomb splitting, damage, and power under EMP.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// The prefab must load as a GameObject with a Rigidbody, or the cast or the velocity
    /// assignment throws.
    /// </summary>
    static GameObject Drop(string prefab, float x, float y, Vector3 velocity)
    {
        var go = Object.Instantiate(Resources.Load(prefab)) as GameObject;
        go.transform.position = new Vector3(x, y, 0);
        go.GetComponent<Rigidbody>().velocity = velocity;
        return go;
    }

    [Fact]
    public void CannonTurnsAndShootsTheSelectedAmmo()
    {
        var g = Game.Level(1).Place("OpenCannonMenu", "CannonButton", 170).Do("click Cannon(Clone)");
        Assert.True(g.Shown("CannonShootMenu") && g.Shown("AmmoMenu"));
        Assert.Same(g["Cannon(Clone)"], g.Master.SelectedGameObject);
        var barrel = g["Cannon(Clone)"].transform.GetChild(0);
        g.Do("call \"UI Root\" RotateObjectLeft", "wait 0.5", "call \"UI Root\" StopAllRotate");
        var angle = barrel.eulerAngles.z;
        // After half a second of left rotation, the barrel must sit 20 to 25 degrees above -45,
        // which is -25 to -20.
        Assert.InRange(angle, -45 + 20, -45 + 25);
        g.Do("wait 0.5", "call \"UI Root\" Shoot");
        // Once StopAllRotate is called, waiting and shooting must leave the barrel angle exactly
        // unchanged.
        Assert.Equal(angle, barrel.eulerAngles.z);
        Assert.Equal(1, g.Count("BulletBasic(Clone)"));
        Assert.Contains("ShootCannon(Cannon(Clone), \"BulletBasic\")", g.Log.ToString());
        g.Do("click TriBombButton", "call \"UI Root\" Shoot");
        Assert.Equal(1, g.Count("TriBomb(Clone)"));
    }

    [Fact]
    public void TriBombSplitsInThreeOrExplodesOnAHit()
    {
        var g = Game.Level(1);
        var bomb = Drop("TriBomb", 200, 60, new Vector3(5, 0, 0));
        g.Do("wait 1.6");
        Assert.True(bomb == null);
        // Sorting by x and then y gives a fixed order, so the offset checks below can index the
        // pieces.
        var pieces = Engine.Objects.Where(o => o.name == "BulletBasic(Clone)").OrderBy(o => o.transform.position.x).ThenBy(o => o.transform.position.y).ToList();
        Assert.Equal(3, pieces.Count);
        // Checked to one decimal: the second piece sits 3 above the first, and the third sits 6 to
        // the right of it.
        Assert.Equal(3, pieces[1].transform.position.y - pieces[0].transform.position.y, 1);
        Assert.Equal(6, pieces[2].transform.position.x - pieces[0].transform.position.x, 1);
        Assert.All(pieces, p => Assert.Equal(5, p.GetComponent<Rigidbody>().velocity.x, 3));
        g.Place("OpenRebarMenu", "RebarHoriButton", 170);
        // A bomb with no velocity lands on the rebar, so it must explode rather than split. Health
        // drops 30 to 25, and no new pieces appear.
        Drop("TriBomb", 170, -3, Vector3.zero);
        g.Do("wait 1");
        Assert.Equal(25, g.Get<Health>("RebarHori(Clone)").TotalHealth);
        Assert.Equal(3, g.Count("BulletBasic(Clone)")); // the first bomb's pieces only
        Assert.True(g.Count("BasicExplosion(Clone)") >= 1);
    }

    [Fact]
    public void HitsLowerHealthAndDestroyAtZero()
    {
        var g = Game.Level(1).Place("OpenRebarMenu", "RebarHoriButton", 170);
        Drop("BulletBasic", 170, 0, Vector3.zero);
        g.Do("wait 1");
        // One basic bullet deals 10, so 30 becomes 20, and the label shows -10.
        Assert.Equal(20, g.Get<Health>("RebarHori(Clone)").TotalHealth);
        Assert.Equal("-10", g["RebarHori(Clone)"].GetComponentInChildren<UILabel>().text);
        g.Do("call RebarHori(Clone) DoDamage 20");
        // Another 20 damage brings health to zero, and the object is destroyed.
        Assert.Null(g["RebarHori(Clone)"]);
        g.Do("call maintower(Clone) DoDamage 65", "wait 0.1");
        // 65 damage to the tower leaves 35, which implies it starts at 100.
        Assert.Equal(35, g.Get<PowerBars>("UI Root").CurrentHealth);
        Assert.True(g.Get<TweenColor>("TotalHealthBar").enabled);
    }

    [Fact]
    public void HitOnSomethingWithoutHealth()
    {
        var g = Game.Level(1);
        var bullet = Drop("BulletBasic", 60, 0, Vector3.zero);
        g.Do("wait 1.5");
        Assert.True(bullet == null);
        Assert.Equal(1, g.Count("BasicExplosion(Clone)"));
        Assert.DoesNotContain("Exception", g.Log.ToString());
    }

    [Fact]
    public void PowerPlantsAndEmp()
    {
        var g = Game.Level(1).Place("OpenBuildingMenu", "PowerPlantButton", 170).Do("wait 0.1");
        var bars = g.Get<PowerBars>("UI Root");
        Assert.Equal(70, bars.CurrentPower);
        Assert.Equal("+20", g["powerplant(Clone)"].GetComponentInChildren<UILabel>().text);
        g.Place("OpenCannonMenu", "CannonButton", 180).Do("wait 0.1");
        // The plant's +20 gives 70, and the cannon then takes 10. The bar width tracks the power
        // value.
        Assert.Equal(60, bars.CurrentPower);
        Assert.Equal(60, g.Get<UI2DSprite>("CurrentPowerBar").width);
        g.Do("call powerplant(Clone) HitByEMP");
        // EMP removes the plant's 20 until the effect expires after about 20 seconds.
        Assert.Equal(40, bars.CurrentPower);
        Assert.NotNull(g["powerplant(Clone)"].transform.FindChild("EMPstatic(Clone)"));
        g.Do("wait 20.1");
        Assert.Equal(60, bars.CurrentPower);
        Assert.Null(g["powerplant(Clone)"].transform.FindChild("EMPstatic(Clone)"));
    }
}
