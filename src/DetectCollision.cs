/*
 * Raises the shared static collision flag when another 2D collider enters or stays in this
 * object's trigger; nothing in this class clears it.
 */
using UnityEngine;

public class DetectCollision : MonoBehaviour
{
	public static bool collision = false;

	void Start ()
	{
		print ("fuck");
	
	}

	void Fun ()
	{
		

	}

	void OnTriggerEnter2D (Collider2D other)
	{
		Debug.Log(other.gameObject.name);
        collision = true;
	}

    void OnTriggerStay2D(Collider2D other)
    {
        Debug.Log(other.gameObject.name);
        collision = true;
    }


      
	
}
