/*
 * Plays the large magnifier animation, then after 3.5 seconds hides it and shows the small
 * magnifier, which starts hidden.
 */
using UnityEngine;
using System.Collections;

public class playLogoAnimation : MonoBehaviour {


    public GameObject smallmagnifier;
	public GameObject bigmagniyfier;

	// Use this for initialization
	void Start () {
        smallmagnifier.SetActive(false);
	    
	}
	
	// Update is called once per frame
	void Update () {
        // Update runs every frame, so Play and a new coroutine are started each frame while this
        // object is active.
        bigmagniyfier.gameObject.GetComponent<Animation>().Play("magnifyanim");
        StartCoroutine("CloseAnimation");
	}

    IEnumerator CloseAnimation()
    {
       // Each coroutine waits 3.5 seconds of scaled time before swapping the two objects.
       yield return new WaitForSeconds(3.5f);
        bigmagniyfier.SetActive(false);
        smallmagnifier.SetActive(true);

       
    }
}
