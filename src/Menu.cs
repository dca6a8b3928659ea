/*
 * Switches the main menu scene between five panels, with each button showing exactly one of them.
 * Start opens the panel named by the static ToUpgrade, which a level sets before loading this
 * scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Menu : MonoBehaviour
{
     private AudioListener Sounds;
    public GameObject MainMenu;
    public GameObject Levels;
    public GameObject Store;
    public GameObject Upgrade;
    public GameObject FreeCoins;
    public static int ToUpgrade = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Static fields survive scene loads. 0 shows the main panel, 1 the upgrades and 2 the
        // levels; any other value leaves the panels as the scene has them.
        if(ToUpgrade == 0)
        {
            Back();
        }
        else if(ToUpgrade == 1)
        {
            ToWeapons();
        }
        else if(ToUpgrade == 2)
        {
            ToLevels();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The target frame rate is a global setting, so this cap of 30 stays in force after
        // leaving this scene.
        Application.targetFrameRate = 30;
    }
    public void ToWeapons()
    {
        MainMenu.SetActive(false);
        Levels.SetActive(false);
        Store.SetActive(false);
        FreeCoins.SetActive(false);
        Upgrade.SetActive(true);
    }
    public void ToLevels()
    {
        MainMenu.SetActive(false);
        Levels.SetActive(true);
        Store.SetActive(false);
        FreeCoins.SetActive(false);
        Upgrade.SetActive(false);
    }
    public void ToStore()
    {
        MainMenu.SetActive(false);
        Levels.SetActive(false);
        Store.SetActive(true);
        FreeCoins.SetActive(false);
        Upgrade.SetActive(false);
    }
    public void ToFreeCoins()
    {
        MainMenu.SetActive(false);
        Levels.SetActive(false);
        Store.SetActive(false); 
        FreeCoins.SetActive(true);
        Upgrade.SetActive(false);
    }
     public void Back()
    {
        MainMenu.SetActive(true);
        Levels.SetActive(false);
        Store.SetActive(false);
        FreeCoins.SetActive(false);
        Upgrade.SetActive(false);
        // Resetting to 0 makes the next load of this scene open on the main panel.
        ToUpgrade = 0;
    }

    public void Level1()
    {
        SceneManager.LoadScene("Level1");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
