using UnityEngine;

public class EnemyJet : MonoBehaviour
{
    public GameObject Bomb;
    public GameObject pos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The bomb spawns at pos with the bomb prefab's own rotation.
    /// </summary>
    public void Attack()
    {
        Instantiate(Bomb, pos.transform.position, Bomb.transform.rotation);
    }
    
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
