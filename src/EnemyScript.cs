/*
 * Drives one enemy unit whose behaviour is chosen by its tag. Start sets its health, a random stop
 * distance and a random speed. Update moves it left in its own space until it is within that
 * distance of the player, then fires the weapons mapped to its tag while the player lives. Trigger
 * hits lower Health, and the bar and its colour follow it. DeadEnemy destroys the unit at zero
 * health, undoing the EnemyCount increment made in Start.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class EnemyScript : MonoBehaviour
{
    public float Health = 200;
    public Image HealthBar;

    public GameObject PlayerObject;
    public GameObject truck;

    public GameObject TankHit;
    public GameObject TankRocketHit;
    public GameObject TankEX;
    public GameObject FireEffect;
    public Animator CannonAnimator;
    public GameObject CannonFireEffect;
    public GameObject CannonShot;

    public GameObject MissileFireEffect;
    public GameObject MissileFirpos;
    public GameObject MissileShot;


    public bool Dead;
    public GameObject ShotPos;
    public GameObject bullet;
    /// <summary>
    /// GunTime spaces single bullets, shootTime cycles the burst window, and the cannon and missile
    /// timers gate their own weapons. All of them count up every frame, including while the unit
    /// drives.
    /// </summary>
    private float GunTime;
    private float shootTime;
    private float FireRate;
    private float HealthCount;
    private float CannonshootTime;
    private float CannonFireRate;
    
    private float MshootTime;
    private float MFireRate;

    public Animator EggAnimator;
    public Animator EggGunAnimator;

    public GameObject CannonShotPos;

    private float StopDes;
    private float Speed;

    // Start is called before the first frame update
    void Start()
    {
        // This must run before the first Update, which divides Health by HealthCount to fill the
        // bar.
        TanksHealth();
        WaveSpawner.EnemyCount++;
        PlayerObject = GameObject.FindWithTag("Player");
        // Sgun and SM units stop 4.7 to 7 units from the player and drive at 0.5 to 1. All others
        // stop 4.7 to 11 units away and drive at 0.5 to 3.
        if (gameObject.tag == "Sgun" || gameObject.tag == "SM")
        {
            StopDes = Random.Range(4.7f, 7);
            Speed = Random.Range(.5f, 1);
        }
        else
        {
            StopDes = Random.Range(4.7f, 11);
            Speed = Random.Range(.5f, 3);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // For example, a TankGun at Health 70 of HealthCount 100 gets a bar filled to 0.7.
        HealthBar.fillAmount = Health / HealthCount;

        DeadEnemy();
        HealthColor();

        MshootTime += Time.deltaTime;
        MFireRate = 2;
        CannonshootTime += Time.deltaTime;
        CannonFireRate = 1;
        GunTime += Time.deltaTime;
        shootTime += Time.deltaTime;
        FireRate = 0.2f;
        float Dis = Vector2.Distance(gameObject.transform.position, PlayerObject.transform.position);
        
        // Once the player is dead the muzzle flash is hidden and the Sgun gun animation stops. The
        // firing block below is skipped as well.
        if (PlayerScript.Dead)
        {
            FireEffect.gameObject.SetActive(false);
            if(gameObject.tag =="Sgun")
            {
                EggGunAnimator.speed = 0;
            }
        }
        // At a distance exactly equal to StopDes neither branch runs, so the unit keeps its last
        // animator state for that frame.
        if (Dis > StopDes)
        {
            transform.Translate(new Vector3(-Speed * Time.deltaTime, 0, 0), Space.Self);
            
            
               
            truck.GetComponent<Animator>().speed = Speed;

            if(gameObject.tag == "Sgun" || gameObject.tag == "SM")
            {
                EggAnimator.enabled = true ;
            }
        }
        
        else if (Dis < StopDes)
        {
             truck.GetComponent<Animator>().speed = 0;
            if (gameObject.tag == "Sgun" || gameObject.tag == "SM")
            {
                EggAnimator.enabled = false;
            }

            if (!PlayerScript.Dead)
            {
                // Gun only for these tags; cannon only for TankCan; cannon and gun for the three
                // combined tags; missiles for TankM1, HeloM and SM; missiles and gun for TankMG.
                // Tags not listed move but never fire.
                if(gameObject.tag == "TankGun" || gameObject.tag == "TankGun2" || gameObject.tag == "TankGun3" || gameObject.tag == "HeloG" || gameObject.tag == "Sgun")
                {
                    Shooting();
                }
                if(gameObject.tag == "TankCan")
                {
                    CannonShooting();
                }
                if(gameObject.tag == "TankGunCan" || gameObject.tag == "tankGunCan2" || gameObject.tag == "TankCan2")
                {
                    CannonShooting();
                    Shooting();
                }
                if(gameObject.tag == "TankM1" || gameObject.tag == "HeloM" || gameObject.tag == "SM")
                {
                    MissileFire();
                }
                if(gameObject.tag == "TankMG")
                {
                    MissileFire();
                    Shooting();
                }
            }
           
        }

    }

    /// <summary>
    /// A Bullet costs 3 health and a Rocket 50, so a 100-health TankGun takes two rockets or 34
    /// bullets. A Col contact sets Health to 0 and leaves the other object in place. The death
    /// itself is handled by DeadEnemy on the next Update.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag == "Bullet")
        {
            Instantiate(TankHit, other.transform.position, TankHit.transform.rotation);
            Health -=3;
            Destroy(other.gameObject);
        }
        if (other.transform.tag == "Rocket")
        {
            Instantiate(TankRocketHit, other.transform.position, Quaternion.identity);
            Health -= 50;
            Destroy(other.gameObject);
        }
        
        if(other.transform.tag == "Col")


        {
            Instantiate(TankRocketHit, other.transform.position, Quaternion.identity);
            Health =0;
            
        }
    }


    /// <summary>
    /// Fires once MFireRate seconds have passed since the last missile. The timer keeps counting
    /// while the unit drives, so the first shot can come as soon as it stops.
    /// </summary>
    void MissileFire()
    {
        if (MshootTime > MFireRate)
        {
            Instantiate(MissileShot, MissileFirpos.transform.position, MissileFirpos.transform.rotation);
            Instantiate(MissileFireEffect, MissileFirpos.transform.position, Quaternion.identity);
            CannonAnimator.Play("Shot");
            MshootTime = 0;
        }
    }
    void CannonShooting()
    {
        if (CannonshootTime > CannonFireRate)
        {
            Instantiate(CannonShot, CannonShotPos.transform.position, CannonShotPos.transform.rotation);
            Instantiate(CannonFireEffect, CannonShotPos.transform.position, Quaternion.identity);
            CannonAnimator.Play("Shot");
            CannonshootTime = 0;
        }
    }
    /// <summary>
    /// shootTime wraps to 0 after passing 5, and bullets come every 0.2 s while it is under 2.
    /// After 2 the flash is switched off. Each 5 s cycle is therefore about 2 s of fire, roughly
    /// ten bullets, then 3 s of silence.
    /// </summary>
    void Shooting()
    {
        if(shootTime > 5)
        {
            shootTime = 0;
        }
         if (GunTime > FireRate && shootTime < 2)
        {
                Instantiate(bullet, ShotPos.transform.position, ShotPos.transform.rotation);
                FireEffect.gameObject.SetActive(true);
            if (gameObject.tag == "Sgun")
            {
                EggGunAnimator.speed = 3;
            }

                GunTime = 0f;
            
        }
         if(shootTime > 2)
        {
            FireEffect.gameObject.SetActive(false);
            if (gameObject.tag == "Sgun")
            {
                EggGunAnimator.speed = 0;
            }
        }
    }

    /// <summary>
    /// Destroy only removes the object at the end of the frame, so the method can be reached again
    /// before then. The Dead flag keeps the explosion and the EnemyCount decrement to one time.
    /// </summary>
    public void DeadEnemy()
    {
        if (Health <= 0 && !Dead)
        {
            Instantiate(TankEX, transform.position, Quaternion.identity);
            if(gameObject.tag!= "Sgun" && gameObject.tag != "SM")
            {
             EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 8f, 0.5f, 1.2f, new Vector3(0.3f, 0.1f, 0), Vector3.zero);

            }
            Destroy(gameObject);
            WaveSpawner.EnemyCount--;

            Dead = true;
        }
    }
    float yallow;
    float red;
    float full;
    /// <summary>
    /// The thresholds scale with Health and HealthCount. At full health, such as 100 of 100 on a
    /// tank, yellow is 60 and red is 30, so the bar shows green. Sgun and SM use 40 and 20 instead.
    /// </summary>
    private void HealthColor()
    {
        if (gameObject.tag == "SM" || gameObject.tag == "Sgun")
        {
            yallow = 40 / Health * HealthCount;
            red = 20 / Health * HealthCount;
            full = 60 / Health * HealthCount;
        }
        else
        {
            yallow = 60 / Health * HealthCount;
            red = 30 / Health * HealthCount;
            full = 100 / Health * HealthCount;
        }
        

        if (Health > yallow && Health <= HealthCount)
        {
            HealthBar.color = new Color32(100, 190, 20, 100);
        }

        else if (Health > red && Health <= yallow)
        {
            HealthBar.color = new Color32(190, 170, 20, 150);
        }
        else if (Health < red)
        {
            HealthBar.color = new Color32(200, 40, 20, 100);
        }
    }
    
    /// <summary>
    /// Sets both the starting and the maximum health from the tag, from 60 for SM and Sgun up to
    /// 450 for tankGunCan2. Other tags keep the Health value set on the component.
    /// </summary>
    public void TanksHealth()
    {
        if (gameObject.tag == "TankGun")
        {
            Health = 100;
            HealthCount = 100;

        }
        if (gameObject.tag == "TankGun2")
        {
            Health = 130;
            HealthCount = 130;
        }
        if (gameObject.tag == "TankGun3")
        {
            Health = 160;
            HealthCount = 160;
        }
        if (gameObject.tag == "HeloM")
        {
            Health = 200;
            HealthCount = 200;
        }
        if (gameObject.tag == "HeloG")
        {
            Health = 250;
            HealthCount = 250;
        }
        if (gameObject.tag == "TankCan")
        {
            Health = 150;
            HealthCount = 150;
        }
        if (gameObject.tag == "TankCan2")
        {
            Health = 200;
            HealthCount = 200;
        }
        if (gameObject.tag == "TankGunCan")
        {
            Health = 300;
            HealthCount = 300;
        }
        if (gameObject.tag == "tankGunCan2")
        {
            Health = 450;
            HealthCount = 450;
        }
        if (gameObject.tag == "TankMG")
        {
            Health = 250;
            HealthCount = 250;
        }
        if(gameObject.tag == "TankM1")
        {
            Health = 200;
            HealthCount = 200;
        }
        if(gameObject.tag == "SM")
        {
            Health =  60;
            HealthCount = 60;
        }
        if (gameObject.tag == "Sgun")
        {
            Health = 60;
            HealthCount = 60;
        }

    }
}
