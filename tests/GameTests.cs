/*
 * Drives the game only through text commands passed to Example.Do ("load", "click", "key", "wait",
 * "hit"). Results are read back from Host's object list, Time.timeScale and the static fields of
 * SaveLoadScript, WaveSpawner, PlayerScript and Advertisement. Those statics outlive a single
 * test, which is why parallel runs are turned off and the constructor resets them. Most level
 * tests first clear the waves with EmptyLevel, so that only the enemy, box or projectile under
 * test is in play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, through the example's scenes and commands, then the rules they rest on.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. It puts back the
    /// statics a test may have changed (pause, upgrade target, ad result) and then restarts the
    /// example.
    /// </summary>
    public GameTests()
    {
        (Time.timeScale, Menu.ToUpgrade, Advertisement.NextResult) = (1, 0, ShowResult.Finished);
        Example.Start();
    }

    /// <summary>
    /// Commands run one after another in the order given, so a "wait" sees the effects of the
    /// commands before it.
    /// </summary>
    static void Do(params string[] lines) => lines.ToList().ForEach(l => Example.Do(l));

    /// <summary>
    /// A missing object counts as not shown instead of throwing, and an object under an inactive
    /// parent also counts as hidden.
    /// </summary>
    static bool Shown(string name) => Host.Find(name)?.activeInHierarchy == true;

    /// <summary>
    /// Matches names exactly, so it counts live objects of one kind, such as bullets or explosions.
    /// </summary>
    static int Count(string name) => Host.objects.Count(o => o.name == name);

    static string Scene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>
    /// Any object without an EnemyScript is dropped, so the result holds only enemies.
    /// </summary>
    static EnemyScript[] Enemies() => Host.objects.Select(o => o.GetComponent<EnemyScript>()).Where(e => e != null).ToArray();

    static Vector3 CameraAt() => Host.Find("Main Camera").transform.position;

    // Level1 with its waves taken away.
    static void EmptyLevel()
    {
        // The spawner is switched off before the enemies are destroyed so that no new wave
        // replaces them.
        Do("load Level1");
        Host.Find("WaveSpawner").SetActive(false);
        Enemies().ToList().ForEach(e => Object.Destroy(e.gameObject));
        // Unity carries out Object.Destroy at the end of the frame, so this short wait lets the
        // enemies actually leave the object list.
        Do("wait 0.05");
    }

    static EnemyScript Spawn(string tag)
    {
        // Every spawn copies the first enemy of the first wave at one fixed point. Only the tag
        // set below decides which enemy type it behaves as.
        var enemy = Object.Instantiate(Host.Find("WaveSpawner").GetComponent<WaveSpawner>().Waves[0].Enemies[0], new Vector3(-3, -2.5f, 0), Quaternion.identity);
        enemy.tag = tag;
        return enemy.GetComponent<EnemyScript>();
    }

    [Fact]
    public void MenuShowsOnePanelAtATime()
    {
        string[] panels = { "MainPanel", "UpgradePanel", "LevelsPanel", "StorePanel", "FreeCoinsPanel" };
        string Open() => string.Join(",", panels.Where(Shown));
        Assert.Equal("MainPanel", Open());
        foreach (var (button, panel) in new[] { ("ToWeapons", "UpgradePanel"), ("ToLevels", "LevelsPanel"), ("ToStore", "StorePanel"), ("ToFreeCoins", "FreeCoinsPanel"), ("Back", "MainPanel") })
        {
            Do("click Menu " + button);
            Assert.Equal(panel, Open());
        }
        // A nonzero upgrade target makes the menu open on the levels panel when the scene loads.
        // Back then clears the target to 0.
        Menu.ToUpgrade = 2;
        Do("load MainMenu");
        Assert.Equal("LevelsPanel", Open());
        Do("click Menu Back");
        Assert.Equal(0, Menu.ToUpgrade);
    }

    [Fact]
    public void Level1ButtonStartsTheLevel()
    {
        Do("click Menu Level1", "wait 0.1");
        Assert.Equal("Level1", Scene());
        // Level1's reward text reads 50, the same amount the win tests pay for level 1.
        Assert.Equal("50", Host.Find("RewardText").GetComponent<Text>().text);
        Assert.Equal(1, WaveSpawner.EnemyCount);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Do("click Menu Quit");
        Assert.False(Host.Running);
    }

    [Fact]
    public void PauseAndResume()
    {
        Do("load Level1", "key Escape");
        Assert.True(Shown("PauseMenu") && !Shown("HUD") && Time.timeScale == 0);
        Do("key Escape");
        Assert.True(!Shown("PauseMenu") && Shown("HUD") && Time.timeScale == 1);
        // Fire is held down when the pause starts. The bullet check after resuming shows that
        // pausing also released the held fire.
        Do("click Player Fire", "click Levels PauseGame");
        Assert.True(Shown("PauseMenu") && Time.timeScale == 0);
        Do("click Levels Contunie");
        Assert.True(!Shown("PauseMenu") && Shown("HUD") && Time.timeScale == 1);
        int bullets = SaveLoadScript.bulletsCount;
        Do("wait 1");
        Assert.Equal(bullets, SaveLoadScript.bulletsCount);
    }

    [Fact]
    public void ClearingTheLastWaveWinsTheLevel()
    {
        Do("load Level1");
        (SaveLoadScript.L1, SaveLoadScript.Levels) = (false, 1);
        int coins = SaveLoadScript.Coins;
        // Hits the first enemy's "Col" until every wave is done, and waits whenever the field is
        // empty between waves. The cap of 50 steps stops a broken spawner from looping forever.
        for (int i = 0; i < 50 && !WaveSpawner.AllWAves; i++) Do(Enemies().Length == 0 ? "wait 0.05" : "hit " + Enemies()[0].name + " Col");
        // The win menu is not shown the moment the last wave ends; it only appears after the wait
        // that follows.
        Assert.False(Shown("WinMenu"));
        Do("wait 0.15");
        Assert.True(Shown("WinMenu") && Time.timeScale == 0 && SaveLoadScript.L1 && SaveLoadScript.Levels == 2);
        Assert.Equal(coins + 50, SaveLoadScript.Coins);
        // Escape pressed twice leaves the win menu, the hidden HUD and the pause as they were, so
        // Escape cannot resume a finished level.
        Do("key Escape", "key Escape");
        Assert.True(Shown("WinMenu") && !Shown("HUD") && Time.timeScale == 0);
    }

    [Fact]
    public void EachLevelPaysItsRewardOnEveryWinAndUnlocksOnce()
    {
        int[] rewards = { 50, 75, 100, 150, 200, 300, 500, 1000 };
        for (int level = 1; level <= 8; level++)
        {
            Do("load Level" + level);
            // Each level has its own static flag named L plus the level number. Clearing it
            // through reflection lets this win count as the first one.
            typeof(SaveLoadScript).GetField("L" + level).SetValue(null, false);
            int coins = SaveLoadScript.Coins;
            Do("click Levels Win");
            Assert.Equal(level + 1, SaveLoadScript.Levels);
            SaveLoadScript.Levels = 1;
            // The second win must not unlock again, so Levels stays at 1, but it still pays. For
            // level 3 the coins rise by 2 × 100 = 200.
            Do("click Levels Win");
            Assert.Equal(1, SaveLoadScript.Levels);
            Assert.Equal(coins + 2 * rewards[level - 1], SaveLoadScript.Coins);
        }
    }

    [Fact]
    public void LosingShowsTheLossMenuAndEnemiesStopFiring()
    {
        EmptyLevel();
        var enemy = Spawn("TankGun");
        Do("wait 0.3");
        Assert.True(enemy.FireEffect.activeSelf && Count("BulletEnemy") > 0);
        // From 100 health a RocketEnemy hit costs 20, so the fifth hit kills; the cap of 10 only
        // bounds the loop.
        for (int i = 0; i < 10 && !PlayerScript.Dead; i++) Do("hit Player RocketEnemy");
        Do("wait 4.5");
        // After 4.5 s the enemy bullets and fire effect are gone, but the loss menu has not
        // appeared yet. It comes within the next 0.6 s.
        Assert.True(PlayerScript.Dead && !Shown("LooseMenu") && Count("BulletEnemy") == 0 && !enemy.FireEffect.activeSelf);
        Do("wait 0.6");
        Do("key Escape", "key Escape");
        Assert.True(Shown("LooseMenu") && !Shown("HUD") && Time.timeScale == 0);
    }

    [Fact]
    public void RetryReloadsAndTheOtherButtonsOpenTheMenu()
    {
        Do("load Level3", "click Levels PauseGame", "click Levels ReTry");
        Assert.True(Scene() == "Level3" && Time.timeScale == 1 && !Shown("PauseMenu"));
        Do("click Levels Upgrades", "wait 0.05");
        Assert.True(Scene() == "MainMenu" && Shown("UpgradePanel"));
        Do("load Level2", "click Levels ToLevels", "wait 0.05");
        Assert.True(Shown("LevelsPanel") && !Shown("MainPanel"));
    }

    [Fact]
    public void EnemyAdvancesFiresTakesHitsAndDies()
    {
        Do("load Level1", "wait 0.05");
        var enemy = Enemies().Single();
        float start = enemy.transform.position.x;
        // Waits in 0.1 s steps, up to 40 s, for the first enemy bullet while the enemy advances to
        // the left.
        for (int i = 0; i < 400 && Count("BulletEnemy") == 0; i++) Do("wait 0.1");
        Assert.True(enemy.transform.position.x < start && Count("BulletEnemy") > 0);
        Do("hit TankGun Bullet", "wait 0.05");
        // A Bullet takes 3 health, and the bar fill is health / 100, so 97 gives 0.97 with the
        // green colour.
        Assert.Equal((97, .97f), (enemy.Health, enemy.HealthBar.fillAmount));
        Assert.Equal(new Color32(100, 190, 20, 100), enemy.HealthBar.color);
        Assert.True(Count("TankHit") == 1 && Count("Bullet") == 0);
        // Setting health to 70 moves the bar into the yellow colour. The Rocket that follows costs
        // 50, which brings it to 20 and red.
        enemy.Health = 70;
        Do("wait 0.05");
        Assert.Equal(new Color32(190, 170, 20, 150), enemy.HealthBar.color);
        Do("hit TankGun Rocket", "wait 0.05");
        Assert.Equal(20, enemy.Health);
        Assert.Equal(new Color32(200, 40, 20, 100), enemy.HealthBar.color);
        var rest = CameraAt();
        // A "Col" hit kills at once: it leaves a TankEX explosion, lowers the enemy count to 0 and
        // shakes the camera.
        Do("hit TankGun Col", "wait 0.01");
        Assert.True(Count("TankEX") == 1 && Count("TankGun") == 0 && WaveSpawner.EnemyCount == 0);
        Do("wait 0.2");
        Assert.NotEqual(rest, CameraAt());
    }

    [Fact]
    public void EachEnemyTypeHasItsHealthWeaponsAndShake()
    {
        // Each entry holds an enemy tag, its starting health and the first letters of the
        // projectile tags it fires (B for BulletEnemy, C for Cannon, R for RocketEnemy).
        var types = "TankGun 100 B,TankGun2 130 B,TankGun3 160 B,HeloG 250 B,Sgun 60 B,TankCan 150 C,TankCan2 200 BC,TankGunCan 300 BC,tankGunCan2 450 BC,TankM1 200 R,HeloM 200 R,SM 60 R,TankMG 250 BR";
        foreach (var type in types.Split(',').Select(t => t.Split(' ')))
        {
            EmptyLevel();
            var enemy = Spawn(type[0]);
            // A sorted set puts the collected letters in alphabetical order, which is why entries
            // read "BC" and "BR".
            var fired = new SortedSet<char>();
            // Samples the projectiles for 70 steps of 0.01 s, so every weapon of the type gets the
            // chance to fire.
            for (int i = 0; i < 70; i++)
            {
                Do("wait 0.01");
                fired.UnionWith(Host.objects.Where(o => o.GetComponent<GunBulletScript>() != null).Select(o => o.tag[0]));
            }
            Assert.Equal(float.Parse(type[1]), enemy.Health);
            Assert.Equal(type[2], string.Concat(fired));
            var rest = CameraAt();
            // The hit is aimed at the name TankGun for every type, because each spawn is a copy of
            // the same prefab with a different tag.
            Do("hit TankGun Col", "wait 0.2");
            // Sgun and SM are the only types whose death leaves the camera where it was; every
            // other type shakes it.
            Assert.True((type[0] is "Sgun" or "SM") == (rest == CameraAt()), type[0]);
        }
    }

    [Fact]
    public void WavesComeOneAfterAnother()
    {
        Do("load Level1", "wait 0.05");
        Assert.Equal(1, WaveSpawner.EnemyCount);
        Do("hit TankGun Col", "wait 0.1");
        // After the first enemy dies, the second wave brings TankGun2 and TankGun3 together.
        // AllWAves stays false until both are gone.
        Assert.Equal(new[] { "TankGun2", "TankGun3" }, Enemies().Select(e => e.name));
        Assert.Equal(2, WaveSpawner.EnemyCount);
        Do("hit TankGun2 Col", "wait 0.01");
        Assert.True(WaveSpawner.EnemyCount == 1 && !WaveSpawner.AllWAves);
        Do("hit TankGun3 Col", "wait 0.05");
        Assert.True(WaveSpawner.AllWAves);
    }

    [Fact]
    public void PlayerFiresWhileHeldFromItsBulletsAndTakesEnemyFire()
    {
        EmptyLevel();
        SaveLoadScript.bulletsCount = 3;
        Do("click Player Fire", "wait 0.3");
        // Fire keeps shooting while held: 3 bullets are used up within the next second, and after
        // Stop the count no longer falls.
        Assert.True(Count("Bullet") > 0 && SaveLoadScript.bulletsCount < 3);
        Do("wait 1");
        Assert.Equal(0, SaveLoadScript.bulletsCount);
        SaveLoadScript.bulletsCount = 3;
        Do("click Player Stop", "wait 1");
        Assert.Equal(3, SaveLoadScript.bulletsCount);
        var player = Host.Find("Player").GetComponent<PlayerScript>();
        // Damage per hit: BulletEnemy 2, Cannon 10, RocketEnemy 20. The player's own Bullet does
        // nothing, so the health stays at 68.
        foreach (var (tag, health) in new[] { ("BulletEnemy", 98), ("Cannon", 88), ("RocketEnemy", 68), ("Bullet", 68) })
        {
            Do("hit Player " + tag);
            Assert.Equal(health, player.Health);
        }
        // Four more rocket hits take 68 down past zero, yet the health is held at 0 when the
        // player dies.
        for (int i = 0; i < 4; i++) Do("hit Player RocketEnemy");
        Assert.True(PlayerScript.Dead && player.Health == 0);
    }

    [Fact]
    public void BoxBreaksUnderFiveBulletsAndGivesItsSupplyOnce()
    {
        EmptyLevel();
        var box = Host.Find("Box").GetComponent<Box>();
        // Exactly one of the four supply visuals (index 1 to 4) is active, and it is the one
        // matching BoxNum.
        Assert.Equal(new[] { box.BoxNum }, Enumerable.Range(1, 4).Where(i => box.Boxs[i].activeSelf));
        box.BoxNum = 1;
        int bullets = SaveLoadScript.bulletsCount;
        // Four bullets leave the box standing and the fifth breaks it. Every bullet leaves its own
        // Hit, which gives five in total.
        for (int i = 0; i < 4; i++) Do("hit Box Bullet");
        Assert.True(Shown("Box"));
        Do("hit Box Bullet", "wait 0.1");
        Assert.True(!Shown("Box") && Count("Explosion") == 1 && Count("Star") == 1 && Count("Hit") == 5);
        Assert.Equal(bullets + 30, SaveLoadScript.bulletsCount);
    }

    [Fact]
    public void EachOfTheFourSuppliesFromARocket()
    {
        int[] Supplies() => new[] { SaveLoadScript.bulletsCount, SaveLoadScript.RocketsCount, SaveLoadScript.BombCount, SaveLoadScript.FixCount };
        // The gains line up with the supply order above. For example, box 2 adds 4 rockets and
        // leaves the other three counts the same.
        int[] gains = { 30, 4, 1, 1 };
        for (int n = 1; n <= 4; n++)
        {
            EmptyLevel();
            Host.Find("Box").GetComponent<Box>().BoxNum = n;
            var before = Supplies();
            // A single Rocket breaks the box, while five Bullets are needed for the same result.
            Do("hit Box Rocket", "wait 0.1");
            Assert.Equal(before.Select((b, i) => i == n - 1 ? b + gains[i] : b), Supplies());
        }
    }

    [Fact]
    public void GroundTakesEachProjectile()
    {
        EmptyLevel();
        Do("hit Ground Bullet");
        Assert.True(Count("Dirt") == 1 && Count("Bullet") == 0);
        // Rockets and boxes that land are both removed and both leave a RocketHit. A Bomb2 leaves
        // a Nuke and shakes the camera.
        Do("hit Ground Rocket", "hit Ground Box1");
        Assert.True(Count("RocketHit") == 2 && Count("Rocket") == 0 && Count("Box1") == 0);
        var rest = CameraAt();
        Do("hit Ground Bomb2", "wait 0.2");
        Assert.True(Count("Nuke") == 1 && rest != CameraAt());
    }

    [Fact]
    public void JetDropsItsBombAndIsRemoved()
    {
        EmptyLevel();
        var jet = Host.Find("Jet").GetComponent<EnemyJet>();
        Do("click Jet Attack");
        var bomb = Host.Find("Bomb").transform;
        // The dropped bomb starts at the jet's drop point with the rotation of its bomb prefab.
        Assert.Equal((jet.pos.transform.position, jet.Bomb.transform.rotation), (bomb.position, bomb.rotation));
        Do("click Jet Destroy");
        Assert.Null(Host.Find("Jet"));
    }

    [Fact]
    public void ProjectilesMoveByTagAndGoOffScreen()
    {
        EmptyLevel();
        foreach (var (tag, speed) in new[] { ("Bullet", 20), ("BulletEnemy", 20), ("Rocket", 10), ("RocketEnemy", 10), ("Cannon", 15) })
        {
            // Each shot is a copy of the player's bullet prefab with only its tag changed, so the
            // speed must come from the tag. The 90° turn points its travel along +y.
            var shot = Object.Instantiate(Host.Find("Player").GetComponent<PlayerScript>().bullet, Vector3.zero, Quaternion.Euler(0, 0, 90));
            shot.tag = tag;
            Do("wait 0.01");
            // After one frame the y position must equal speed × frame time to three decimal
            // places, for example 20 × 0.01 = 0.2.
            Assert.Equal(speed * Time.deltaTime, shot.transform.position.y, 3);
            // After 1.2 s each shot has left the screen and been removed from the object list.
            Do("wait 1.2");
            Assert.DoesNotContain(shot, Host.objects);
        }
    }

    [Fact]
    public void CameraShakesThenComesBackToRest()
    {
        EmptyLevel();
        var rest = CameraAt();
        Do("hit Ground Bomb2", "wait 0.5");
        Assert.NotEqual(rest, CameraAt());
        Do("wait 1.3");
        // 1.8 s after the blast the camera is back exactly at its resting position.
        Assert.Equal(rest, CameraAt());
    }

    [Fact]
    public void FpsReadoutIsDrawnEachFrame()
    {
        Do("load Level1", "wait 0.5");
        // The expected readout looks like "16.7 ms (60 fps)".
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.LastText);
    }

    [Fact]
    public void UnityAdWatchedToTheEndPaysWhileTheGamePauses()
    {
        int coins = SaveLoadScript.Coins;
        Do("click Menu ToFreeCoins", "click UnityAds ShowAd");
        // The game stays paused while the ad plays. When it finishes, play resumes, "Done" is
        // shown and 50 coins are paid.
        Assert.True(Advertisement.isShowing && Time.timeScale == 0);
        Do("wait 6");
        Assert.True(!Advertisement.isShowing && Time.timeScale == 1 && Shown("Done"));
        Assert.Equal(coins + 50, SaveLoadScript.Coins);
    }

    [Fact]
    public void UnityAdSkippedFailedOrNotReadyPaysNothing()
    {
        int coins = SaveLoadScript.Coins;
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.NextResult = result;
            Do("click UnityAds ShowAd", "wait 6");
        }
        Advertisement.NextResult = ShowResult.Finished;
        // A second click while an ad is already playing does not start another one. Only the
        // Finished ad pays, so the total stays at +50.
        Do("click UnityAds ShowAd", "click UnityAds ShowAd");
        Assert.Equal(1, Count("Ad"));
        Do("wait 6");
        Assert.Equal(coins + 50, SaveLoadScript.Coins);
    }

    [Fact]
    public void AdMobRewardPaysOncePerAdAndTheNextLoadsOnClose()
    {
        int coins = SaveLoadScript.Coins;
        // Two clicks in the same scene add 100 coins in total. After MainMenu is reloaded, one
        // more click brings the total gain to 150.
        Do("click AdMob ShowAd", "click AdMob ShowAd");
        Assert.Equal(coins + 100, SaveLoadScript.Coins);
        Do("load MainMenu", "click AdMob ShowAd");
        Assert.Equal(coins + 150, SaveLoadScript.Coins);
    }
}
