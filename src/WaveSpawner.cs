using UnityEngine;

/// <summary>
/// Spawns the level's waves one after another. The next wave comes once the last is cleared, and
/// AllWAves is set once the last wave is cleared.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
    [System.Serializable]
    public class Wave
    {
        public GameObject[] Enemies;
    }

    // Counted by EnemyScript: up in its Start, down once when it dies.
    public static int EnemyCount;
    public static bool AllWAves;
    public Wave[] Waves;
    public Transform[] SpawnPoints;
    private int NextWave;

    void Start()
    {
        // Statics outlive a scene load, so each level starts them afresh.
        EnemyCount = 0;
        AllWAves = false;
    }

    void Update()
    {
        // Spawned enemies count themselves in their Start, which runs before the next Update.
        if (AllWAves || EnemyCount > 0)
        {
            return;
        }
        if (NextWave == Waves.Length)
        {
            AllWAves = true;
            return;
        }
        for (int i = 0; i < Waves[NextWave].Enemies.Length; i++)
        {
            Transform point = SpawnPoints[i % SpawnPoints.Length];
            Instantiate(Waves[NextWave].Enemies[i], point.position, point.rotation);
        }
        NextWave++;
    }
}
