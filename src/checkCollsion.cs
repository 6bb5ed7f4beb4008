/*
 * Tracks a press-and-drag over these objects: a mouse press sets line_renderer.collision and
 * records the first object pressed, and each object whose trigger is entered becomes lastWord and
 * adds its name to line_renderer.highlightedChar.
 */
using UnityEngine;

public class checkCollsion : MonoBehaviour
{
	public static bool firstWordFound = false;
	public static GameObject firstWord;
	public static GameObject lastWord;
	private string myword;
	
	void Start ()
	{
		lastWord = null;
		firstWord = null;	
	}

	void OnMouseDown ()
	{
		line_renderer.collision = true;
       
		if (!firstWordFound) {
			firstWordFound = true;
			firstWord = gameObject;
		}
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		lastWord = gameObject;
		myword = name;
         
		line_renderer.highlightedChar.Add (myword);
	}
}
