/*
 * When clicked, plays a click clip at this object's position and then opens a store search link
 * 0.3 seconds later, unless AppController reports that an exit dialog is open.
 */
using UnityEngine;
using System.Collections;

public class MoreGames : MonoBehaviour
{
    public AudioClip clickSound;
    public bool isDb;

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void Clicked()
    {
        if (!AppController.isExitDialoge)
        {
            StartCoroutine("soundPlay");
        }
    }
    IEnumerator soundPlay()
    {
        AudioSource.PlayClipAtPoint(clickSound, transform.position);
        yield return new WaitForSeconds(0.3f);
        Application.OpenURL("market://search?q=pub:Sample+Studio");
    }
}
