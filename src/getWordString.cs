/*
 * Logs the name of each 2D collider entering this trigger.
 */
using UnityEngine;

public class getWordString : MonoBehaviour {
 

    void OnTriggerEnter2D(Collider2D other)
    {
        print(".........ayaaaa........." + other.name);
    }
}
