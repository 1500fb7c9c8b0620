/// <summary>Level 4: three cannons and fast fire.</summary>
public class AI4 : AIPlayer {

    protected override void RunTimeline () {
        // Three cannons at offsets -30, -25 and -20 are all placed by second 4. The first volley
        // comes at 8, the next multiple of 4 after that; no powerplant is built.
        if (RealTime == 1) { PlaceObject("RebarVert", "wall", -36f, -3.98f); }
        else if (RealTime == 2) { PlaceObject("Cannon", "cannon1", -30f, -4.98f); }
        else if (RealTime == 3) { PlaceObject("Cannon", "cannon2", -25f, -4.98f); }
        else if (RealTime == 4) { PlaceObject("Cannon", "cannon3", -20f, -4.98f); }
        else if (RealTime > 4 && RealTime % 4 == 0) { ShootCannon("cannon1", "TriBomb"); ShootCannon("cannon2", "BulletBasic"); ShootCannon("cannon3", "BulletBasic"); }
    }
}
