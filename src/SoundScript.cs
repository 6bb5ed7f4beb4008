/*
 * Keeps a music toggle button in step with a stored "Muted" preference. On start it applies that
 * preference to the global listener volume and the button sprite. A press plays a click, waits,
 * asks the background music object to toggle, then refreshes the icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SoundScript : MonoBehaviour {

	BGSoundScript music;
    public Button musicToggleButton;
    public Sprite musicOn;
    public Sprite musicOff;
    public AudioClip clickSound;

	/// <summary>
	/// The music object is looked up once here, so a PauseMusic press relies on that object already
	/// existing when this Start ran.
	/// </summary>
	void Start () {
		music = FindObjectOfType<BGSoundScript>();
		UpdateVolumeIcon ();
	}
	

	void Update () {
	
	}

	public void PauseMusic ()
	{

        // Runs the coroutine by name so the click can play before the toggle happens.
        StartCoroutine("soundPlay");
	}

    void UpdateVolumeIcon()
    {
        // A missing "Muted" key reads as 0, so a first run counts as unmuted at full volume.
        if (PlayerPrefs.GetInt("Muted", 0) == 0)
        {
            AudioListener.volume = 1.0f;
            musicToggleButton.GetComponent<Image>().sprite = musicOn;
          

        }
        else
        {
            AudioListener.volume = 0.0f;
            musicToggleButton.GetComponent<Image>().sprite = musicOff;
           

        }
    }

    IEnumerator soundPlay()
    {
        AudioSource.PlayClipAtPoint(clickSound, transform.position);
        // The 0.3 second wait lets the click be heard before the volume may drop to zero.
        yield return new WaitForSeconds(0.3f);
        music.ToggleSound();
        // The preference is read again after ToggleSound, so the icon and volume follow whatever
        // that call leaves stored.
        UpdateVolumeIcon();
    }
}
