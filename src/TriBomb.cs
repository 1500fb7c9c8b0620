/*
 * A shell that splits into three BulletBasic shots DelaySeconds after it spawns, unless it hits
 * something first. When the Multiplayer pref is 1 the shots are created through PhotonNetwork and
 * get SmoothSyncMovement; otherwise they are local copies of the resource. A hit plays the
 * explosion effect and sound at the contact point, damages the target's Health component if it has
 * one, and removes the shell.
 */
using UnityEngine;

public class TriBomb : MonoBehaviour 
{
    //A little dmg to bomb by contact:
    public int DoAbleDamage;
    //Just some action effect
    public AudioClip ExplosionSound;
    public float DelaySeconds;
    private float SplitTime;
    private bool IsMultiplayer;
    private GameObject bullet1;
    private GameObject bullet2;
    private GameObject bullet3;
    private bool HasExploded = false;
    // Use this for initialization
    void Start()
    {
        // The split time is fixed once at spawn: a shell spawned at 4 s with DelaySeconds 1.5
        // splits just after 5.5 s.
        SplitTime = Time.time + DelaySeconds;
        if (PlayerPrefs.GetInt("Multiplayer") == 1)
        {
            IsMultiplayer = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // HasExploded keeps it to one split, since Destroy only takes effect at the end of the
        // frame.
        if (Time.time > SplitTime && !HasExploded)
        {
            if (IsMultiplayer == true)
            {
                bullet1 = PhotonNetwork.Instantiate("BulletBasic", Vector3.zero, Quaternion.identity, 0);
                bullet1.AddComponent<SmoothSyncMovement>();
                bullet2 = PhotonNetwork.Instantiate("BulletBasic", Vector3.zero, Quaternion.identity, 0);
                bullet2.AddComponent<SmoothSyncMovement>();
                bullet3 = PhotonNetwork.Instantiate("BulletBasic", Vector3.zero, Quaternion.identity, 0);
                bullet3.AddComponent<SmoothSyncMovement>();
            } else {
            Object Bomb = Resources.Load("BulletBasic");
            bullet1 = Instantiate(Bomb) as GameObject;
            bullet2 = Instantiate(Bomb) as GameObject;
            bullet3 = Instantiate(Bomb) as GameObject;
            }
            // The shots start 3 units left, 3 units right and 3 units up from the shell, on z 0,
            // each with the shell's velocity.
            bullet1.transform.position = new Vector3(gameObject.transform.position.x-3, gameObject.transform.position.y, 0);
            bullet1.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity;
            bullet2.transform.position = new Vector3(gameObject.transform.position.x+3, gameObject.transform.position.y, 0);
            bullet2.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity;
            bullet3.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+3, 0);
            bullet3.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity;
            HasExploded = true;
            Destroy(gameObject);
        }
        // Points the shell's up axis along its flight path each frame.
        transform.up = GetComponent<Rigidbody>().velocity;
    }


    void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        
        Object expl = Resources.Load("BasicExplosion");
        GameObject Explosion = Instantiate(expl) as GameObject;
        Explosion.transform.position = contact.point;
        AudioSource.PlayClipAtPoint(ExplosionSound, Explosion.transform.position);
        if (collision.gameObject.GetComponent<Health>() != null)
        {
            collision.gameObject.GetComponent<Health>().DoDamage(DoAbleDamage);
        }

        Destroy(gameObject);

    }
}
