using UnityEngine;

/// <summary>
/// Flies an aircraft or a missile forward along its nose (its up direction) while IsFlying,
/// turning while a rotate is held. A missile that hits something explodes and damages it; an
/// aircraft that hits something is destroyed.
/// </summary>
public class Flight : MonoBehaviour {

    public bool TrackCamera = true;
    public bool IsFlying;
    public float Speed = 10f;
    public float LiftSpeed = 5f;
    public float RotateSpeed = 60f;
    public int Damage = 25;
    private int Rotating;

    void Update () {
        if (!IsFlying) {
            return;
        }
        Rigidbody body = GetComponent<Rigidbody>();
        body.isKinematic = false;
        transform.Rotate(0, 0, Rotating * RotateSpeed * Time.deltaTime);
        body.velocity = transform.up * Speed;
        if (TrackCamera) {
            Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
        }
    }

    public void Fly () {
        IsFlying = true;
    }

    /// <summary>Frees an aircraft from its launch pad and raises it.</summary>
    public void LiftUp () {
        if (GetComponent<Airplane>() != null) {
            GetComponent<Airplane>().Locked = false;
        }
        Rigidbody body = GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.velocity = new Vector3(0, LiftSpeed, 0);
    }

    public void LaunchMissile () {
        IsFlying = true;
    }

    public void RotateLeft () {
        Rotating = 1;
    }
    public void RotateRight () {
        Rotating = -1;
    }
    public void StopRotate () {
        Rotating = 0;
    }

    void OnCollisionEnter (Collision collision) {
        if (!IsFlying) {
            return;
        }
        if (GetComponent<Airplane>() == null) {
            GameObject Explosion = Instantiate(Resources.Load("BasicExplosion")) as GameObject;
            Explosion.transform.position = collision.contacts[0].point;
            if (collision.gameObject.GetComponent<Health>() != null) {
                collision.gameObject.GetComponent<Health>().DoDamage(Damage);
            }
        }
        Destroy(gameObject);
    }

    void OnClick () {
        if (GetComponent<Health>() == null || !GetComponent<Health>().IsOwner) {
            return;
        }
        MasterGUI master = GameObject.Find("UI Root").GetComponent<MasterGUI>();
        master.SelectedGameObject = gameObject;
        if (GetComponent<Airplane>() != null) {
            master.OpenAircraftFlightMenu();
        } else {
            master.OpenMissilesFlightMenu();
        }
    }
}
