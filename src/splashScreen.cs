/*
 * Shows the splash logo for five seconds, then loads the "levelmanager" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class splashScreen : MonoBehaviour {


	public Image logo;

	IEnumerator Start() {

		yield return new WaitForSeconds(5.0f);

		Application.LoadLevel("levelmanager");
	}

	void FadeIn(){
		// The false argument makes the 1.5 second fade follow the scaled game time.
		logo.CrossFadeAlpha (1.0f, 1.5f, false);
	}

	void FadeOut(){
		logo.CrossFadeAlpha (0.0f, 2.5f, false);
	}
}
