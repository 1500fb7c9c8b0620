/// <summary>Level 5: four cannons behind two walls, tri-bombs every three seconds.</summary>
public class AI5 : AIPlayer {

    protected override void RunTimeline () {
        // The second wall, placed at 6, stands 2 units right of the first (-36 against -38).
        // Volleys need RealTime above 6 and divisible by 3, so they come at 9, 12, 15, by which
        // time all four cannons exist. Cannons 1 and 2 fire tri-bombs; 3 and 4 fire basic bullets.
        if (RealTime == 1) { PlaceObject("RebarVert", "wall1", -38f, -3.98f); }
        else if (RealTime == 2) { PlaceObject("Cannon", "cannon1", -30f, -4.98f); }
        else if (RealTime == 3) { PlaceObject("Cannon", "cannon2", -25f, -4.98f); }
        else if (RealTime == 4) { PlaceObject("Cannon", "cannon3", -20f, -4.98f); }
        else if (RealTime == 5) { PlaceObject("Cannon", "cannon4", -15f, -4.98f); }
        else if (RealTime == 6) { PlaceObject("RebarVert", "wall2", -36f, -3.98f); }
        else if (RealTime > 6 && RealTime % 3 == 0) { ShootCannon("cannon1", "TriBomb"); ShootCannon("cannon2", "TriBomb"); ShootCannon("cannon3", "BulletBasic"); ShootCannon("cannon4", "BulletBasic"); }
    }
}
