using UnityEngine;

/// <summary>
/// The player's coins, progress and supplies. Static, so they last across scene loads.
/// </summary>
public class SaveLoadScript : MonoBehaviour
{
    public static int Coins;
    // The next level to open, and whether each level's unlock has been applied.
    public static int Levels = 1;
    public static bool L1, L2, L3, L4, L5, L6, L7, L8;

    public static int bulletsCount = 100;
    public static int RocketsCount;
    public static int BombCount;
    public static int FixCount;
}
