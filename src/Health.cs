using UnityEngine;

/// <summary>
/// Hit points of a tower, structure, aircraft or missile. At 0 the object explodes and is
/// destroyed, except the main tower, which stays so that PowerBars.CheckIfWon can read its health.
/// </summary>
public class Health : MonoBehaviour {

    public bool IsOwner;
    public int TotalHealth = 100;
    public bool IsMainTower;
    private int StartHealth;

    public void DoDamage (int amount) {
        if (StartHealth == 0) StartHealth = TotalHealth;
        TotalHealth -= amount;
        if (GetComponent<HudTextRender>() != null) {
            GetComponent<HudTextRender>().Text("-" + amount, Color.red, 2f);
        }
        // The owner's tower drives the health bar, which shows a share of 100.
        GameObject UIRoot = GameObject.Find("UI Root");
        if (IsOwner && IsMainTower && UIRoot != null && UIRoot.GetComponent<PowerBars>() != null) {
            UIRoot.GetComponent<PowerBars>().CurrentHealth = TotalHealth * 100 / StartHealth;
        }
        if (TotalHealth <= 0 && !IsMainTower) {
            GameObject Explosion = Instantiate(Resources.Load("BasicExplosion")) as GameObject;
            Explosion.transform.position = transform.position;
            Destroy(gameObject);
        }
    }
}
