/*
 * Plays this object's own AudioSource whenever Onclicksound is invoked.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour
{
	public AudioSource clickingSound;
	
	public void Onclicksound ()
	{
		print (clickingSound);
		GetComponent<AudioSource>().Play ();
	}
}
