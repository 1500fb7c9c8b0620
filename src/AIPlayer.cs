using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the computer opponents AI1 to AI5 share. On Start it places its own tower to the right
/// of the player's fixed base at x 150; then every second it runs its level's timeline: at set
/// seconds it builds prefabs, by their resource names, beside its tower (widths are offsets from
/// it), and fires the cannons it named at the player's base.
/// </summary>
public abstract class AIPlayer : MonoBehaviour {

    public GameObject Tower;
    public int RealTime;
    public float TowerX = 300f;
    private Dictionary<string, GameObject> Placed = new Dictionary<string, GameObject>();

    void Start () {
        Tower = Instantiate(Resources.Load("maintower")) as GameObject;
        Tower.transform.position = new Vector3(TowerX, 6f, 0);
        InvokeRepeating("UpdateAIFunctions", 0, 1.0f);
    }

    void UpdateAIFunctions () {
        RealTime = Mathf.RoundToInt(Time.timeSinceLevelLoad * 10.0f) / 10;
        if (Tower.GetComponent<Health>().TotalHealth > 0) {
            RunTimeline();
        }
    }

    protected abstract void RunTimeline ();

    /// <summary>Builds a prefab at that offset from the tower; cannons turn to face the player.</summary>
    protected void PlaceObject (string prefab, string name, float width, float height) {
        GameObject placed = Instantiate(Resources.Load(prefab)) as GameObject;
        placed.transform.position = new Vector3(Tower.transform.position.x + width, height, 0);
        if (placed.GetComponent<Cannon>() != null) {
            placed.GetComponent<Cannon>().Barrel.Rotate(0, 0, 90);
        }
        Placed[name] = placed;
    }

    protected void ShootCannon (string name, string ammo) {
        if (Placed[name] != null) {
            Placed[name].GetComponent<Cannon>().ShootBulletType(ammo);
        }
    }
}
