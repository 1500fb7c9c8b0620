using UnityEngine;

/// <summary>
/// A gun that turns its barrel and fires bullet prefabs out of the muzzle along the barrel.
/// The title screen's scenery cannons run in splashDemoMode and take no taps.
/// </summary>
public class Cannon : MonoBehaviour {

    public bool splashDemoMode;
    public Transform Barrel;
    public float BarrelLength = 3f;
    public float ShootSpeed = 36f;
    public float RotateSpeed = 45f;
    private int Rotating;

    void Update () {
        if (Rotating != 0) {
            Aim().Rotate(0, 0, Rotating * RotateSpeed * Time.deltaTime);
        }
    }

    Transform Aim () {
        return Barrel != null ? Barrel : transform;
    }

    public void RotateLeft () {
        Rotating = 1;
    }
    public void RotateRight () {
        Rotating = -1;
    }
    public void StopAllRotate () {
        Rotating = 0;
    }

    public void Shoot () {
        ShootBulletType(GameObject.Find("SelectedAmmo").GetComponent<ChangeAmmo>().BulletName);
    }

    public void ShootBulletType (string BulletName) {
        Vector3 muzzle = Aim().position + Aim().up * BarrelLength;
        GameObject bullet;
        // In multiplayer the bullet is made over the network, as TriBomb does with its pieces.
        if (PlayerPrefs.GetInt("Multiplayer") == 1) {
            bullet = PhotonNetwork.Instantiate(BulletName, muzzle, Quaternion.identity, 0);
            bullet.AddComponent<SmoothSyncMovement>();
        } else {
            bullet = Instantiate(Resources.Load(BulletName)) as GameObject;
            bullet.transform.position = muzzle;
        }
        bullet.GetComponent<Rigidbody>().velocity = Aim().up * ShootSpeed;
    }

    void OnClick () {
        if (splashDemoMode || GetComponent<Health>() == null || !GetComponent<Health>().IsOwner) {
            return;
        }
        MasterGUI master = GameObject.Find("UI Root").GetComponent<MasterGUI>();
        master.SelectedGameObject = gameObject;
        master.OpenCannonShootMenu();
    }
}
