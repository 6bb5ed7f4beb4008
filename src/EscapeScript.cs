/*
 * Handles the Escape key: unless a dialogue is open, it toggles the rate-us dialog while Rated is
 * zero, and otherwise quits the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeScript : MonoBehaviour 
{
	public static bool isRateUs = false;
	public bool isMainMenu;
	public GameObject rateUsDialog,quitdialog;
	public bool showExitDb;
    public int GoToLevel = 1;

	public bool BackAllowd = true;
	void Awake () 
	{
		// Forces a 9:16 camera aspect (9 / 16 = 0.5625), whatever the screen shape.
		Camera.main.aspect=0.5625f;
		rateUsDialog.SetActive (false);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	void Update () 
	{
		if(!AppController.isDialogue && Input.GetKeyUp (KeyCode.Escape)) 
		{
			Debug.Log("CurrentLevel");
			if (AppController.isMusic) 
			{
			}

			isRateUs = !isRateUs;
			// GetInt returns 0 for an unset key, so Escape shows the dialog until Rated is saved
			// as nonzero.
			if (PlayerPrefs.GetInt ("Rated") == 0) 
			{
				if (!rateUsDialog.activeSelf) {
					rateUsDialog.SetActive (true);
				} else {
					rateUsDialog.SetActive (false);
				}
			} 
			else 
			{
				Application.Quit ();
				print ("appquite");
			}
		}
	}
		
	public void QuitAppLication()
	{
		Application.Quit();
		Debug.Log("chal raha hy");
	}
	
}
