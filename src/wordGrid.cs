using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows the level's words as a list of Texts and colours each one when it is found.
/// </summary>
public class wordGrid : MonoBehaviour
{
	public static string[] wordArray;
	List<Text> wordTexts = new List<Text> ();

	void Start ()
	{
		wordArray = FindObjectOfType<File_Reading> ().getwordArray ();
		foreach (string word in wordArray) {
			GameObject wordText = new GameObject (word);
			wordText.transform.parent = transform;
			Text text = wordText.AddComponent<Text> ();
			text.text = word;
			wordTexts.Add (text);
		}
	}

	public void colorTheSearchedWord (string word, Color32 colour)
	{
		foreach (Text text in wordTexts) {
			if (text.text == word) {
				text.color = colour;
			}
		}
	}
}
