/*
 * Shows a Unity Ads video when one is ready and pauses the game with Time.timeScale until the ad
 * stops showing. Only a Finished result pays 50 coins into SaveLoadScript.Coins and activates
 * Done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;

public class AdScript : MonoBehaviour
{
    [SerializeField]
    private string gameID = "YOUR_UNITY_GAME_ID";
    public GameObject Done;
    void Awake()
    {
        
        // The second argument turns on Unity Ads test mode.
        Advertisement.Initialize(gameID,true);

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady())
        {
            Advertisement.Show(options);
            StartCoroutine(WaitForAd());
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                SaveLoadScript.Coins += 50;
                Done.SetActive(true);

                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    IEnumerator WaitForAd()
    {
        // The previous scale is kept so that a game already slowed or paused gets that value back,
        // not 1.
        float CurrentTimeScale = Time.timeScale;
        Time.timeScale = 0f;


        // Gives the ad a frame to begin showing before isShowing is polled. Coroutines that yield
        // null keep running at time scale 0.
        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }

        Time.timeScale = CurrentTimeScale;

    }
}
