/// <summary>Level 1: one cannon, slow fire.</summary>
public class AI1 : AIPlayer {

    protected override void RunTimeline () {
        // RealTime counts whole seconds, once a second. The powerplant goes down at 2 and the
        // cannon at 4, then it fires at 8, 16, 24 and so on.
        if (RealTime == 2) { PlaceObject("powerplant", "powerplant", 20f, -4.98f); }
        else if (RealTime == 4) { PlaceObject("Cannon", "cannon1", -30f, -4.98f); }
        else if (RealTime > 4 && RealTime % 8 == 0) { ShootCannon("cannon1", "BulletBasic"); }
    }
}
