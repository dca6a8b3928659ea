using UnityEngine;

/// <summary>
/// The player. Its fire button fires bullets while it is held, each taken from
/// SaveLoadScript.bulletsCount. Enemy fire takes its health, and it is Dead at 0.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public static bool Dead;
    public float Health = 100;
    public GameObject bullet;
    public GameObject ShotPos;
    public float FireRate = 0.2f;
    private bool Firing;
    private float shootTime;

    void Start()
    {
        // Static, so it is reset when a level starts.
        Dead = false;
    }

    void Update()
    {
        shootTime += Time.deltaTime;
        if (Firing && shootTime > FireRate && SaveLoadScript.bulletsCount > 0)
        {
            Instantiate(bullet, ShotPos.transform.position, ShotPos.transform.rotation);
            SaveLoadScript.bulletsCount--;
            shootTime = 0;
        }
    }

    // The fire button's press.
    public void Fire()
    {
        Firing = true;
    }

    // The fire button's release.
    public void Stop()
    {
        Firing = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "BulletEnemy")
        {
            Health -= 2;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "Cannon")
        {
            Health -= 10;
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "RocketEnemy")
        {
            Health -= 20;
            Destroy(other.gameObject);
        }
        if (Health <= 0)
        {
            Health = 0;
            Dead = true;
        }
    }
}
