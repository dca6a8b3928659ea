/*
 * Moves a projectile along its own x axis at a speed chosen by its tag, in units per second: 20
 * for Bullet and BulletEnemy, 15 for Cannon, and 10 for Rocket and RocketEnemy. Other tags stay
 * still.
 */
using UnityEngine;

public class GunBulletScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.tag == "Bullet")
        {
            transform.Translate(new Vector2(20 * Time.deltaTime, 0),Space.Self);
        }
        if (gameObject.tag == "Rocket")
        {
            transform.Translate(new Vector2(10 * Time.deltaTime, 0), Space.Self);
        }
        if (gameObject.tag == "BulletEnemy")
        {
            transform.Translate(new Vector2(20 * Time.deltaTime, 0), Space.Self);
        }
        if (gameObject.tag == "RocketEnemy")
        {
            transform.Translate(new Vector2(10 * Time.deltaTime, 0), Space.Self);
        }
        if (gameObject.tag == "Cannon")
        {
            transform.Translate(new Vector2(15 * Time.deltaTime, 0), Space.Self);
        }
    }

    /// <summary>
    /// Unity calls this once no camera renders the object any more, so projectiles that leave the
    /// view are removed.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
