using UnityEngine;

public class BGSoundScript : MonoBehaviour
{
	public static BGSoundScript Instance
	{
		get{
			return instance;
		}
	}
	
	
	
	static BGSoundScript instance = null;
	// Use this for initialization
	void Awake () 
	{
		// The first instance survives scene loads, and duplicates created when a scene loads
		// destroy themselves.
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			instance = this;	
		}
		DontDestroyOnLoad(this.gameObject);
		
	}
	
	public void ToggleSound()
	{
		// A missing Muted key counts as 0 (sound on), as SoundScript reads it, so the first toggle mutes.
		if (PlayerPrefs.GetInt("Muted" , 0) == 1)
		{
            		PlayerPrefs.SetInt("Muted", 0);
		}
		else
		{
		    PlayerPrefs.SetInt("Muted", 1);
		}
	}
}
