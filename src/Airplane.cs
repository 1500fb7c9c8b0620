using UnityEngine;

/// <summary>
/// Holds an aircraft on the launch pad it was placed on until it lifts off, drops bombs, and
/// puts it back on the pad.
/// </summary>
public class Airplane : MonoBehaviour {

    public bool Locked = true;
    public Vector3 PadPosition;
    public float BombDropDistance = 2f;
    private Vector3 PadAngle;

    void Start () {
        PadPosition = transform.position;
        PadAngle = transform.eulerAngles;
    }

    void Update () {
        if (Locked) {
            transform.position = PadPosition;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public void DropBomb () {
        Vector3 below = transform.position + new Vector3(0, -BombDropDistance, 0);
        GameObject bomb;
        if (PlayerPrefs.GetInt("Multiplayer") == 1) {
            bomb = PhotonNetwork.Instantiate("BulletBasic", below, Quaternion.identity, 0);
            bomb.AddComponent<SmoothSyncMovement>();
        } else {
            bomb = Instantiate(Resources.Load("BulletBasic")) as GameObject;
            bomb.transform.position = below;
        }
        bomb.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
    }

    public void RelockAircraft () {
        GetComponent<Flight>().IsFlying = false;
        GetComponent<Flight>().StopRotate();
        transform.eulerAngles = PadAngle;
        Locked = true;
    }
}
