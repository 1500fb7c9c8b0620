using UnityEngine;

/// <summary>
/// An ammo button. Tapping it makes its bullet the one held by the "SelectedAmmo" object, which
/// MasterGUI.Shoot and Cannon.Shoot read.
/// </summary>
public class ChangeAmmo : MonoBehaviour {

    public string BulletName = "BulletBasic";

    void OnClick () {
        GameObject.Find("SelectedAmmo").GetComponent<ChangeAmmo>().BulletName = BulletName;
    }
}
