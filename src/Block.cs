/*
 * Handles projectiles entering the block's trigger. Bullets leave dirt and are removed, and Rocket
 * and Box1 objects leave a RocketHit effect and are removed. Bomb2 objects spawn a nuke and shake
 * the camera but are not destroyed here.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public GameObject Dirt;
    public GameObject RocketHit;
    public GameObject Nuke;
     
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.gameObject.tag == "Bullet")
        {
            Instantiate(Dirt, other.transform.position,Dirt.transform.rotation);
            Destroy(other.gameObject);
        }

        if(other.transform.tag == "Bomb2")
        {
            Instantiate(Nuke, other.transform.position, Quaternion.identity);
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 8f, 0.5f, 1.2f, new Vector3(0.3f, 0.1f, 0), Vector3.zero);
        }

        if(other.transform.gameObject.tag == "Rocket" || other.transform.gameObject.tag == "Box1")
        {
            // The RocketHit effect takes the Dirt prefab's rotation.
            Instantiate(RocketHit, other.transform.position, Dirt.transform.rotation);
            Destroy(other.gameObject);
        }
    }
}
