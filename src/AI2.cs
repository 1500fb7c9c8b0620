/// <summary>Level 2: two cannons.</summary>
public class AI2 : AIPlayer {

    protected override void RunTimeline () {
        // Cannons are placed at 3 and 5, so both exist in Placed before the first volley at 6.
        // Both then fire every six seconds: 6, 12, 18.
        if (RealTime == 2) { PlaceObject("powerplant", "powerplant", 20f, -4.98f); }
        else if (RealTime == 3) { PlaceObject("Cannon", "cannon1", -30f, -4.98f); }
        else if (RealTime == 5) { PlaceObject("Cannon", "cannon2", -25f, -4.98f); }
        else if (RealTime > 5 && RealTime % 6 == 0) { ShootCannon("cannon1", "BulletBasic"); ShootCannon("cannon2", "BulletBasic"); }
    }
}
