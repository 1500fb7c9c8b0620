/*
 * Checks aircraft and missiles by driving the game through Game's typed command lines, then
 * reading transforms, object counts and which menus are shown. The title demo is left to run on
 * its own. The level tests build a launch pad at x 170 and put a plane or a missile on it. They
 * then steer it through "UI Root" calls, with waits between them so the simulation moves on
 * between steps.
 */
using UnityEngine;
using Xunit;

public class AircraftTests
{
    [Fact]
    public void TitleDemoBattle()
    {
        var g = new Game().Do("wait 12");
        // Both demo planes move at 10 units a second. After 12 seconds the first is at -30 + 120 =
        // 90 and the second at -45 + 120 = 75, checked to whole units.
        Assert.Equal(-30 + 10 * 12, g["AirPlane"].transform.position.x, 0);
        Assert.Equal(-45 + 10 * 12, g["AirPlaneTwo"].transform.position.x, 0);
        Assert.True(g["Missile1"].transform.position.y > 0 && g["Missile1"].transform.eulerAngles.z < -30);
        Assert.True(g["Missile2"].transform.position.y > 0);
        Assert.True(g.Count("BulletBasic(Clone)") > 5);
        g.Do("wait 5");
        // Five seconds later neither demo missile is still in flight.
        Assert.False(g.Get<Flight>("Missile1").IsFlying || g.Get<Flight>("Missile2").IsFlying);
    }

    [Fact]
    public void AirplaneLiftsFliesBombsAndRelocks()
    {
        var g = Game.Level(1).Place("OpenAirCraftMenu", "LaunchPadButton", 170).Place("OpenAirCraftMenu", "PlaneButton", 170).Do("click AirPlane(Clone)");
        var plane = g["AirPlane(Clone)"];
        Assert.True(g.Shown("AircraftFlightMenu") && g.Shown("AmmoMenu"));
        g.Do("call \"UI Root\" LiftUp", "wait 1");
        // LiftUp also zooms the camera out to step 6, orthographic size 90, which is the widest
        // size ZoomIn reaches.
        Assert.Equal(6, g.Master.ZoomAmount);
        Assert.Equal(90, Camera.main.orthographicSize);
        Assert.True(plane.transform.position.y > 0);
        g.Do("call \"UI Root\" Fly", "wait 1", "call \"UI Root\" RotateObjectLeft", "wait 0.5", "call \"UI Root\" StopAllRotate");
        var angle = plane.transform.eulerAngles.z;
        // Turning left for half a second leaves the plane tilted between -65 and -55 degrees.
        Assert.InRange(angle, -65, -55);
        Assert.True(plane.transform.position.x > 180);
        g.Do("call \"UI Root\" DropBomb", "wait 0.5");
        // Dropping a bomb leaves the tilt untouched and adds exactly one bullet.
        Assert.Equal(angle, plane.transform.eulerAngles.z);
        Assert.Equal(1, g.Count("BulletBasic(Clone)"));
        g.Do("call \"UI Root\" RelockAircraftInLaunchPad", "wait 0.5");
        // Positions are compared as Vector3.ToString text, so only the digits it prints have to
        // match.
        Assert.Equal(new Vector3(170, -4.48f, 0).ToString(), plane.transform.position.ToString());
        g.Do("call \"UI Root\" CloseAircraftFlightMenu");
        Assert.False(g.Shown("AircraftFlightMenu"));
    }

    [Fact]
    public void MissileLaunchesAndHits()
    {
        var g = Game.Level(1).Place("OpenAirCraftMenu", "LaunchPadButton", 170).Place("OpenAirCraftMenu", "MissileButton", 170).Do("click Missile(Clone)");
        Assert.True(g.Shown("MissileFlightMenu"));
        // A rebar target is set 12 units above the pad. After the hit the missile is gone and the
        // target is left at 5 health.
        var target = Object.Instantiate(Resources.Load("RebarHori")) as GameObject;
        target.transform.position = new Vector3(170, 12, 0);
        g.Do("call \"UI Root\" Launch", "call \"UI Root\" RotateObjectRight", "wait 0.1", "call \"UI Root\" StopAllRotate", "wait 2");
        Assert.Null(g["Missile(Clone)"]);
        Assert.Equal(5, target.GetComponent<Health>().TotalHealth);
        g.Do("call \"UI Root\" CloseMissilesFlightMenu");
        Assert.False(g.Shown("MissileFlightMenu"));
    }
}
