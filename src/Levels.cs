/*
 * Runs a level's pause, win and lose flow. Update sets the coin reward from the scene name,
 * schedules Loose five seconds after PlayerScript.Dead turns true, schedules Win shortly after
 * WaveSpawner.AllWAves does, and toggles pause on Escape. Win pays the reward and unlocks the next
 * level. The buttons reload the level or return to the main menu, passing the panel to open
 * through Menu.ToUpgrade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 
public class Levels : MonoBehaviour
{
    public bool Paused;
    public Text RewardText;
    public GameObject HUD;
    public GameObject PauseMenu;
    public GameObject WinMenu;
    public GameObject LooseMenu;
    public GameObject PlayerOBj;
    public int ReWard;
    
    private bool loosegame;
    private bool wingame;
    void Start()
    {
        HUD.SetActive(false);
        Paused = false;
        loosegame = false;
        wingame = false;
        PlayerOBj = GameObject.FindWithTag("Player");
    }
    void Update()
    {
        RewardText.text = "" + ReWard;
        // Rewards run from 50 coins for Level1 to 1000 for Level8. Other scene names keep the
        // ReWard set on the component.
        if(SceneManager.GetActiveScene().name == "Level1")
        {
            ReWard = 50;
        }
        if (SceneManager.GetActiveScene().name == "Level2")
        {
            ReWard = 75;
        }
        if (SceneManager.GetActiveScene().name == "Level3")
        {
            ReWard = 100;
        }
        if (SceneManager.GetActiveScene().name == "Level4")
        {
            ReWard = 150;
        }
        if (SceneManager.GetActiveScene().name == "Level5")
        {
            ReWard = 200;
        }
        if (SceneManager.GetActiveScene().name == "Level6")
        {
            ReWard = 300;
        }
        if (SceneManager.GetActiveScene().name == "Level7")
        {
            ReWard = 500;
        }
        if (SceneManager.GetActiveScene().name == "Level8")
        {
            ReWard = 1000;
        }
        // The flag makes the invoke happen once; without it a new Loose would be queued every
        // frame while the player stays dead. Invoke runs on scaled time, so the delay does not
        // pass while the game is paused.
        if (PlayerScript.Dead && !loosegame)

        {
            Invoke("Loose", 5f);
            loosegame = true;
        }
        if (WaveSpawner.AllWAves && !wingame)
        {
            Invoke("Win", .1f);
            wingame = true;

        }
        
        // Escape is ignored once the win or lose menu is up, so it cannot unpause a finished
        // level.
        if (Input.GetKeyDown(KeyCode.Escape) && !WinMenu.activeSelf && !LooseMenu.activeSelf)
        {
            Paused = !Paused;
            if (Paused)
            {
                PauseMenu.SetActive(true);
                HUD.SetActive(false);
                Time.timeScale = 0;
            }

            else if (!Paused)
            {
                HUD.SetActive(true);
                PauseMenu.SetActive(false);

                Paused = false;
                Time.timeScale = 1;
            }
        }
    }

    public void PauseGame()
    {
        Paused = !Paused;
        PauseMenu.SetActive(true);
        HUD.SetActive(false);
        if (Paused)
        {
            PauseMenu.SetActive(true);
            HUD.SetActive(false);
            Time.timeScale = 0;
        }
        
        else if (!Paused)
        {
            HUD.SetActive(true);
            PauseMenu.SetActive(false);

            Paused = false;
            Time.timeScale = 1;
        }
    }

    public void Win()
    {
        WinMenu.SetActive(true);
        Time.timeScale = 0;
        // Coins are paid on every win, including replays. The L flags limit the unlock to the
        // first win of each level, setting SaveLoadScript.Levels to the following level number,
        // for example 3 after Level2.
        SaveLoadScript.Coins += ReWard;
        HUD.SetActive(false);

        if(SceneManager.GetActiveScene().name == "Level1" && !SaveLoadScript.L1)
        {
            SaveLoadScript.Levels = 2;
            SaveLoadScript.L1 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level2" && !SaveLoadScript.L2)
        {
            SaveLoadScript.Levels = 3;
            SaveLoadScript.L2 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level3" && !SaveLoadScript.L3)
        {
            SaveLoadScript.Levels = 4;
            SaveLoadScript.L3 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level4" && !SaveLoadScript.L4)
        {
            SaveLoadScript.Levels = 5;
            SaveLoadScript.L4 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level5" && !SaveLoadScript.L5)
        {
            SaveLoadScript.Levels = 6;
            SaveLoadScript.L5 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level6" && !SaveLoadScript.L6)
        {
            SaveLoadScript.Levels = 7;
            SaveLoadScript.L6 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level7" && !SaveLoadScript.L7)
        {
            SaveLoadScript.Levels = 8;
            SaveLoadScript.L7 = true;
        }
        if (SceneManager.GetActiveScene().name == "Level8" && !SaveLoadScript.L8)
        {
            SaveLoadScript.Levels = 9;
            SaveLoadScript.L8 = true;
        }


    }
    public void Loose()
    {
        HUD.SetActive(false);
        LooseMenu.SetActive(true);
        Time.timeScale = 0;
    }

    public void ReTry()
    {
        // Loading a scene does not reset the time scale, so it is set back to 1 from the paused or
        // ended state before the same build index is reloaded.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Contunie()
    {
        HUD.SetActive(true);
        PauseMenu.SetActive(false);

        Paused = false;
        Time.timeScale = 1;
        PlayerOBj.GetComponent<PlayerScript>().Stop();
    }
    public void Upgrades()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
        // LoadScene finishes on a later frame, so this value is set before Menu.Start in the main
        // menu reads it: 1 opens the upgrade panel and 2 the level list.
        Menu.ToUpgrade = 1;
    }
    public void ToLevels()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
        Menu.ToUpgrade = 2;
    }
}
