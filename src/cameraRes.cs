using UnityEngine;

public class cameraRes : MonoBehaviour
{

  
	// Use this for initialization
	void Start ()
	{
		// Forces a 16:9 view (16 / 9 = 1.7777778) whatever the device screen ratio is.
		Camera.main.aspect = 1.7777778f;
		
	}
	
}
