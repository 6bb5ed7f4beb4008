/*
 * Loads the DataLevel text resource on Start, splits it on '|' into level strings, and splits one
 * chosen level on ',' into cells whose uppercase letters and digits GetCharacter and GetNumber
 * extract. GetLevelData indexes allLevelData, so ParseFileInLevels must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class DataParser : MonoBehaviour
{
	
	List<string> allLevels = new List<string> ();
	private string[] allLevelData;
	private string[] levelData;
	private TextAsset levelDataTxtFile;
	List<string> levelDataList = new List<string> ();
	
	// Use this for initialization
	void Start ()
	{
		ParseFileInLevels ();
		GetLevelData (1);
	}

	void ParseFileInLevels ()
	{
		levelDataTxtFile = Resources.Load ("DataLevel") as TextAsset;
		string text = levelDataTxtFile.text;
		print (text);
		char cha = '|';
		allLevelData = text.Split (cha);
		
		foreach (string perLevelData in allLevelData) {
			allLevels.Add (perLevelData);
		}
		
		foreach (string s in allLevels) {
			print ("sdasda" + s);
		}
	}
	public List<string> GetAllLevel ()
	{
		return allLevels;
	}
	
	void PrintParseData ()
	{
		for (int i = 0; i<allLevels.Count -1; i++) {
			print ("the data of " + i + "level is " + allLevelData [i]);
		}
	}

	/// <summary>
	/// levelNo is a zero-based index into the '|' chunks, so Start's 1 picks the second; an index
	/// past the end throws IndexOutOfRangeException.
	/// </summary>
	public List<string> GetLevelData (int levelNo)
	{
		ParseLevelData (levelNo);
		PrintSpecificLevelData ();
		
		return levelDataList;
	}
	
	void ParseLevelData (int levelNo)
	{
		
		char cha = ',';
		levelData = allLevelData [levelNo].Split (cha);
		levelDataList = new List<string> (levelData);
	}
	
	public string GetCharacter (string colString)
	{
		string cha = Regex.Replace (colString, "[^A-Z]+", string.Empty);
		return cha;
	}
	
	public int GetNumber (string colString)
	{
		// Keeps only digits, so "AB12" gives 12 and GetCharacter gives "AB"; a cell with no digits
		// leaves an empty string, which makes Convert.ToInt32 throw FormatException.
		int number = System.Convert.ToInt32 (Regex.Replace (colString, "[^0-9]+", string.Empty));
		return number;
		
	}
	
	
	void PrintSpecificLevelData ()
	{
		foreach (string data in levelDataList) {
			print ("the character is :" + GetCharacter (data));
			print ("the number is :" + GetNumber (data));
		}
	}
	
	
}
