// The start: an example that does the host's part for the game's scripts. It hands the engine
// stand-in the build list, builds each scene in code from blank placeholders, opens MainMenu and
// runs the frames, taking one typed command a line (see README).
using System;
using System.Globalization;
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Thirteen enemy tags, picked by BuildLevel's Enemy(i) as EnemyTags[i % 13], so each level
    /// uses three consecutive entries and later levels wrap: level 8 asks for 14, 15 and 16, which
    /// give TankGun2, TankGun3 and HeloG.
    /// </summary>
    static readonly string[] EnemyTags = { "TankGun", "TankGun2", "TankGun3", "HeloG", "Sgun", "TankCan", "TankGunCan", "tankGunCan2", "TankCan2", "TankM1", "HeloM", "SM", "TankMG" };

    public static void Main()
    {
        Start();
        string line;
        // Reads until standard input ends or Host.Running goes false, which Application.Quit does;
        // each command's reply is printed on its own line.
        while (Host.Running && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    public static void Start()
    {
        // Clearing first lets Start be called again without adding the scenes twice; MainMenu goes
        // first so it has build index 0, and Level1 to Level8 get 1 to 8, the number BuildLevel
        // reads back.
        Host.Scenes.Clear();
        Host.Scenes.Add(("MainMenu", BuildMenu));
        for (int i = 1; i <= 8; i++)
        {
            Host.Scenes.Add(("Level" + i, BuildLevel));
        }
        Host.Running = true;
        // Load builds the scene at once, and the Frame after it runs every new script's Start
        // before any command arrives.
        Host.Load(0);
        Host.Frame();
    }

    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only three-word commands name an object; when several share the name, Find prefers an
        // active one.
        var target = words.Length == 3 ? Host.Find(words[1]) : null;
        // Checked before the switch, because the click and hit cases use target without a null
        // test.
        if (words.Length == 3 && target == null && words[0] is "click" or "hit")
        {
            return "no object " + words[1];
        }
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length == 3:
                // Calls the method on every script of the object; a name that no script has is
                // only logged.
                target.SendMessage(words[2]);
                Host.Frame();
                return "clicked " + words[1] + "." + words[2] + "; " + Status();
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Host.Press(key);
                Host.Frame();
                return "pressed " + key + "; " + Status();
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // The loop advances by the step the last Frame used, 1/60 s unless
                // Application.targetFrameRate is set, so wait 0.5 runs about 30 frames; a quit
                // ends it early.
                for (float t = 0; t < seconds && Host.Running; t += Time.unscaledDeltaTime)
                {
                    Host.Frame();
                }
                return "waited " + words[1] + " s; " + Status();
            case "hit" when words.Length == 3:
                // A contact as the physics delivers it: a small collider with that tag, there for a frame.
                var shot = Make(words[2], tag: words[2], size: .2f);
                // Set after Make, which leaves the top-level shot at the origin; the contact test
                // compares positions, so only a target with its own collider registers the hit.
                shot.transform.position = target.transform.position;
                Host.Frame();
                // Destroy only queues the shot, so it lasts until the end of the next frame; while
                // it still overlaps, its pair stays in the touching set and does not trigger
                // again.
                UnityEngine.Object.Destroy(shot);
                return "hit " + words[1] + " with " + words[2] + "; " + Status();
            // Only names in the build list are accepted, since an unknown name would give
            // FindIndex -1; Host.Load rebuilds at once rather than at the end of a frame, as
            // SceneManager.LoadScene does.
            case "load" when words.Length == 2 && Host.Scenes.Any(s => s.name == words[1]):
                Host.Load(words[1]);
                Host.Frame();
                return "loaded " + words[1] + "; " + Status();
            case "show" when words.Length == 1:
                return Show();
            default:
                return "unknown command: " + line;
        }
    }

    static string Status()
    {
        // The one-line summary appended to most replies: active scene, time scale, coins and the
        // spawner's live enemy count.
        return SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale + ", coins " + SaveLoadScript.Coins + ", enemies " + WaveSpawner.EnemyCount;
    }

    static string Show()
    {
        var live = Host.objects.Where(o => o.activeInHierarchy).ToList();
        // Prefabs never join Host.objects, so they never appear here; top-level names are grouped,
        // so two spawned TankGun enemies show as TankGun x2.
        var lines = live.Where(o => o.transform.parent == null).GroupBy(o => o.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
        var text = "scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale + "\nobjects: " + string.Join(", ", lines);
        foreach (var o in live)
        {
            // Children are included here, so each Text, enemy, player and box anywhere in the
            // hierarchy adds its own line.
            if (o.GetComponent<Text>() != null) text += "\ntext " + o.name + ": " + o.GetComponent<Text>().text;
            if (o.GetComponent<EnemyScript>() != null) text += "\n" + o.name + " health " + o.GetComponent<EnemyScript>().Health;
            if (o.GetComponent<PlayerScript>() != null) text += "\nplayer health " + o.GetComponent<PlayerScript>().Health;
            if (o.GetComponent<Box>() != null) text += "\nbox supply " + o.GetComponent<Box>().BoxNum;
        }
        // Frame clears LastText before OnGUI runs, so this is the label drawn in the last frame,
        // if any.
        if (GUI.LastText != null) text += "\nFPS " + GUI.LastText;
        var won = new[] { SaveLoadScript.L1, SaveLoadScript.L2, SaveLoadScript.L3, SaveLoadScript.L4, SaveLoadScript.L5, SaveLoadScript.L6, SaveLoadScript.L7, SaveLoadScript.L8 };
        // The unlock flags print as eight digits, L1 first: 11000000 means only L1 and L2 are set.
        return text + "\ncoins " + SaveLoadScript.Coins + ", next level " + SaveLoadScript.Levels + ", unlocked L1-L8 " + string.Concat(won.Select(w => w ? 1 : 0))
            + "\nbullets " + SaveLoadScript.bulletsCount + ", rockets " + SaveLoadScript.RocketsCount + ", bombs " + SaveLoadScript.BombCount + ", repairs " + SaveLoadScript.FixCount
            + "\nenemies " + WaveSpawner.EnemyCount + ", all waves " + WaveSpawner.AllWAves + ", player dead " + PlayerScript.Dead;
    }

    /// <summary>A blank placeholder; with a size it has a collider that big.</summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", float size = 0, float angle = 0, bool active = true)
    {
        var o = new GameObject(name) { tag = tag };
        // With no parent, SetParent(null) leaves the object at the top level, and the position and
        // rotation that follow are then relative to the parent.
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y, 0);
        o.transform.localRotation = Quaternion.Euler(0, 0, angle);
        o.SetActive(active);
        // A size of 0, the default, means no collider, so the object takes part in no contacts.
        if (size > 0)
        {
            o.AddComponent<Collider2D>().size = new Vector2(size, size);
        }
        return o;
    }

    static GameObject Prefab(string name, string tag = "Untagged", float size = 0, float angle = 0)
    {
        // New GameObjects stay out of the scene only while the flag is set; each object stores the
        // flag when it is constructed, so components added after it is cleared still get no Awake.
        Host.MakingPrefabs = true;
        var o = Make(name, tag: tag, size: size, angle: angle);
        Host.MakingPrefabs = false;
        return o;
    }

    static GameObject Shot(string tag)
    {
        // Each shot is a 0.3 box whose name and tag are the same; the tag is what hit scripts
        // compare, as PlayerScript does with BulletEnemy, Cannon and RocketEnemy.
        var shot = Prefab(tag, tag, .3f);
        shot.AddComponent<GunBulletScript>();
        return shot;
    }

    static void BuildMenu()
    {
        // AddComponent runs Awake at once, so Menu's Awake sees none of these fields; they are
        // filled in only after it returns.
        var menu = Make("Menu").AddComponent<Menu>();
        menu.MainMenu = Make("MainPanel");
        menu.Levels = Make("LevelsPanel");
        menu.Store = Make("StorePanel");
        menu.Upgrade = Make("UpgradePanel");
        menu.FreeCoins = Make("FreeCoinsPanel");
        var unityAds = Make("UnityAds", menu.FreeCoins).AddComponent<AdScript>();
        // Done starts inactive, so its scripts get no Start or Update and Show skips it until
        // something activates it.
        unityAds.Done = Make("Done", unityAds.gameObject, active: false);
        Make("AdMob", menu.FreeCoins).AddComponent<ADmobSCript>();
    }

    /// <summary>Every level: the player on the left, enemies coming from the right along -x.</summary>
    static void BuildLevel()
    {
        // MainMenu holds index 0, so Level1 to Level8 read 1 to 8 here.
        int level = SceneManager.GetActiveScene().buildIndex;
        // Tagged MainCamera so Camera.main finds it; its view reaches 5 up and down and about 8.9
        // (5 × 16/9) left and right of x 0.
        var camera = Make("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShaker>();
        camera.AddComponent<FPS>();

        var levels = Make("Levels").AddComponent<Levels>();
        levels.HUD = Make("HUD");
        levels.PauseMenu = Make("PauseMenu", active: false);
        levels.WinMenu = Make("WinMenu", active: false);
        levels.LooseMenu = Make("LooseMenu", active: false);
        levels.RewardText = Make("RewardText").AddComponent<Text>();

        // The player's 1×1 box spans y -3 to -2, above the ground's top edge at -4, so it never
        // touches the ground.
        var player = Make("Player", x: -7, y: -2.5f, tag: "Player", size: 1).AddComponent<PlayerScript>();
        player.bullet = Shot("Bullet");
        player.ShotPos = Make("ShotPos", player.gameObject, .8f);

        var spawner = Make("WaveSpawner").AddComponent<WaveSpawner>();
        // At x 10 and 12 both points lie outside the camera's ±8.9 view, so enemies start unseen
        // and get OnBecameInvisible only after coming into view and leaving it; enemy i of a wave
        // uses point i % 2.
        spawner.SpawnPoints = new[] { Make("Spawn1", x: 10, y: -2.5f).transform, Make("Spawn2", x: 12, y: -2.5f).transform };
        // Three shot prefabs shared by every enemy prefab of the level; each Enemy call builds a
        // fresh prefab, its tag taken from EnemyTags.
        var shots = new[] { Shot("BulletEnemy"), Shot("Cannon"), Shot("RocketEnemy") };
        GameObject Enemy(int i) => EnemyPrefab(EnemyTags[i % EnemyTags.Length], shots);
        // The two waves use three consecutive tags: in level 1, wave one is Enemy(0), TankGun, and
        // wave two is Enemy(1) and Enemy(2), TankGun2 and TankGun3.
        spawner.Waves = new[]
        {
            new WaveSpawner.Wave { Enemies = new[] { Enemy(2 * level - 2) } },
            new WaveSpawner.Wave { Enemies = new[] { Enemy(2 * level - 1), Enemy(2 * level) } },
        };

        var box = Make("Box", x: 2, y: 1.5f, size: 1).AddComponent<Box>();
        box.Boxs = new[] { "Crate", "Bullets", "Rockets", "Bombs", "Repair" }.Select(n => Make(n, box.gameObject)).ToArray();
        box.Hit = Prefab("Hit");
        box.Ex = Prefab("Explosion");
        box.Star = Prefab("Star");

        var ground = Make("Ground", y: -4.5f).AddComponent<Block>();
        // The ground's 20×1 collider, added after Block, covers x -10 to 10 and y -5 to -4.
        ground.gameObject.AddComponent<Collider2D>().size = new Vector2(20, 1);
        ground.Dirt = Prefab("Dirt");
        ground.RocketHit = Prefab("RocketHit");
        ground.Nuke = Prefab("Nuke", "Col", 6);

        // With no gravity here, the jet's bomb comes into being just above the ground.
        var jet = Make("Jet", y: 3).AddComponent<EnemyJet>();
        jet.Bomb = Prefab("Bomb", "Bomb2", 1, -90);
        // BombPos sits 7 below the jet, at world y -4, the top edge of the ground's collider.
        jet.pos = Make("BombPos", jet.gameObject, 0, -7);
    }

    /// <summary>One prefab for every enemy type: a placeholder for each part that EnemyScript uses.</summary>
    static GameObject EnemyPrefab(string tag, GameObject[] shots)
    {
        // The flag stays set to the end, so every part below is a prefab child that Instantiate
        // copies along, and no Awake runs on the prefab's scripts.
        Host.MakingPrefabs = true;
        var o = Make(tag, tag: tag, size: 1.5f);
        var enemy = o.AddComponent<EnemyScript>();
        enemy.HealthBar = Make("HealthBar", o, 0, 1).AddComponent<Image>();
        enemy.truck = Make("Truck", o);
        enemy.truck.AddComponent<Animator>();
        enemy.FireEffect = Make("FireEffect", o, -1, 0, active: false);
        enemy.CannonAnimator = Make("Cannon", o).AddComponent<Animator>();
        enemy.EggAnimator = Make("Egg", o).AddComponent<Animator>();
        enemy.EggGunAnimator = Make("EggGun", o).AddComponent<Animator>();
        // The fire points sit one unit toward -x and are turned 180 degrees, so their rotation
        // points along -x, toward the player.
        enemy.ShotPos = Make("ShotPos", o, -1, 0, angle: 180);
        enemy.CannonShotPos = Make("CannonShotPos", o, -1, .3f, angle: 180);
        enemy.MissileFirpos = Make("MissilePos", o, -1, .5f, angle: 180);
        (enemy.bullet, enemy.CannonShot, enemy.MissileShot) = (shots[0], shots[1], shots[2]);
        // These effect objects have no parent, so Instantiate does not copy them, and every
        // spawned enemy keeps references to these same prefabs.
        enemy.TankHit = Make("TankHit");
        enemy.TankRocketHit = Make("TankRocketHit");
        enemy.TankEX = Make("TankEX");
        enemy.CannonFireEffect = Make("CannonFire");
        enemy.MissileFireEffect = Make("MissileFire");
        Host.MakingPrefabs = false;
        return o;
    }
}
