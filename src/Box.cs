/*
 * A breakable crate that picks one of four variants at start, shows only that variant's child each
 * frame, and loses health to bullets and rockets; once health reaches zero it spawns an explosion
 * and a star, adds that variant's reward to the static counters, and destroys itself.
 */
using UnityEngine;

public class Box : MonoBehaviour
    {
    public GameObject Hit;
    public GameObject Ex;
    public GameObject Star;
    public GameObject[] Boxs;
    public int BoxNum = 1;
    float health = 10;
    bool dead;
    void Start()
    {
        // The integer Random.Range excludes its maximum, so BoxNum is 1 to 4 and Boxs[0] is never
        // used, which means Boxs needs at least five entries.
        BoxNum = Random.Range(1, 5);


    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 1; i < 5; i++)
        {

            if (i == BoxNum)
            {

                Boxs[i].SetActive(true);


            }
            else if (i != BoxNum)
            {
                Boxs[i].SetActive(false);



            }
        }
        if (health <= 0 && !dead)
        {
            Instantiate(Ex, transform.position, Quaternion.identity);
            // The star always appears at Boxs[1]'s position, whichever variant is shown.
            Instantiate(Star,Boxs[1].transform.position, Quaternion.identity);
            if (BoxNum == 1)
            {
                SaveLoadScript.bulletsCount += 30;

            }else if (BoxNum == 2)
            {
                SaveLoadScript.RocketsCount += 4;
            }else if (BoxNum == 3)
            {
                SaveLoadScript.BombCount += 1;

            } else if (BoxNum == 4)
            {
                SaveLoadScript.FixCount += 1;

            }
            Destroy(gameObject);
            // Destroy takes effect after this frame, so dead stops the reward from being granted
            // twice.
            dead = true;

        }


    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            Instantiate(Hit, other.transform.position, Quaternion.identity);
            // Starting from 10, five bullet hits break the box, while one rocket breaks it at
            // once.
            health -= 2;
            Destroy(other.gameObject);

        }
        if (other.gameObject.tag == "Rocket")
        {
            Instantiate(Hit, other.transform.position, Quaternion.identity);
            health = 0;
            Destroy(other.gameObject);

        }
    }

}
