    /*
     * Menu buttons for choosing a board size. Each stores 6, 9, 12 or 15 in the static grid, plays
     * a click and waits 0.3 seconds. If ads have not been removed, it then shows an interstitial
     * and loads the "Level" scene.
     */
    using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class passGrid : MonoBehaviour {
   
    /// <summary>
    /// Static, so the value survives the scene load and line_renderer reads it in Start.
    /// </summary>
    public static int grid;
    public AudioClip clickSound;

    public void pass6x6Grid()
    {

        grid = 6;
        StartCoroutine("soundPlay");
    }

    public void pass9x9Grid()
    {
        grid = 9;
        StartCoroutine("soundPlay");
    }

    public void pass12x12Grid()
    {
        grid = 12;
        StartCoroutine("soundPlay");
    }
    public void pass15x15Grid()
    {
        grid = 15;
        StartCoroutine("soundPlay");
    }
    IEnumerator soundPlay()
    {
        AudioSource.PlayClipAtPoint(clickSound, transform.position);
        // The wait lets the click sound play before the ad and scene change.
        yield return new WaitForSeconds(0.3f);
        AdCalls();
        Application.LoadLevel("Level");
    }

    void AdCalls()
    {
        // GetInt returns 0 when "RemoveAds" was never saved, so ads show until that key is set to
        // a nonzero value.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {

            // Chartboost is used when it has an ad ready; otherwise the AdMob object shows one and
            // a Chartboost ad is cached for next time.
            if (Chartboost.hasInterstitial(CBLocation.Static))
            {
                Chartboost.showInterstitial(CBLocation.Static);
            }
            else
            {
                GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();

                Debug.Log("CB Pangay admob int In Play");
                Chartboost.cacheInterstitial(CBLocation.Static);
            }
        }
    
    }
}
