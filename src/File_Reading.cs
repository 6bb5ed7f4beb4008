/*
 * Loads a text resource, splits it on '!' into level records, picks one through a per-grid-size
 * counter kept in PlayerPrefs, and splits that record on '|' and then ',' into word, row, column
 * and character arrays that the getters hand out. Those arrays stay null until Start has run
 * ParseFileInLevels, so callers should read them only after that.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Parses level data from a text resource.
/// </summary>
 

public class File_Reading : MonoBehaviour {

    public string fileName = "DataLevel";
    public List<string> arrayOfallLevelData = new List<string>();
    string[] splited_selected_level_data;
    public string[] Combinations;
    public List<string> CombinationsInList = new List<string>();
	public List<string> Levels_Data = new List<string>();

    string[] wordArray;
    string[] rowarray;
    string[] colarray;
    string[] charcarray;
    int gridnumber;
	int key ;
	int key6;
	int key9;
	int key12;
	int key15;






	// Use this for initialization
	void Start () 
	{
        ParseFileInLevels(fileName);
	}
    /// <summary>
    /// Function used to read and parse all levels data present in a text file.
    /// </summary>
    /// <param name="fileName">Name of Text_File.</param>
    void ParseFileInLevels(string fileName)
    {
		char cha = '!';
		string text;
		TextAsset levelDataTxtFile = Resources.Load(fileName) as TextAsset;
		text = levelDataTxtFile.text;
		string[] allLevelData = text.Split (cha);



		for (int i = 0; i < allLevelData.Length; i++) {
			arrayOfallLevelData.Add (allLevelData [i]);
		}
		// passGrid.grid selects the counter; PlayerPrefs returns 0 for a missing key, so on first
		// use the counter is seeded with 1, 51, 71 or 76 as the 1-based start record for grid 6,
		// 9, 12 or 15.
		switch (passGrid.grid) {
		case 6:
			if (PlayerPrefs.GetInt ("key6") == 0) {
				key6 = 1;
				PlayerPrefs.SetInt ("key6", key6);
			}
			key = PlayerPrefs.GetInt ("key6");
			break;
		case 9:
			if (PlayerPrefs.GetInt ("key9") == 0) {
				key9 = 51;
				PlayerPrefs.SetInt ("key9", key9);
			}
			key = PlayerPrefs.GetInt ("key9");
			break;
		case 12:
			if (PlayerPrefs.GetInt ("key12") == 0) {
				key12 = 71;
				PlayerPrefs.SetInt ("key12", key12);
			}
			key = PlayerPrefs.GetInt ("key12");
			break;
		case 15:
			if (PlayerPrefs.GetInt ("key15") == 0) {
				key15 = 76;
				PlayerPrefs.SetInt ("key15", key15);
			}
			key = PlayerPrefs.GetInt ("key15");
			break;
		}


		// key is 1-based, so a first-time grid 9 (key 51) reads record index 50; a grid outside
		// the four cases leaves key at 0, and index -1 throws ArgumentOutOfRangeException.
		ParsLevelsData (arrayOfallLevelData[key-1]);

    }

    /// <summary>
    /// Function used to extract the data from the levels data i.e,Grid_Words,Rows,Collumns,Characters.
    /// </summary>
    /// <param name="Selected_Level_Data">Selected level data.</param>
    public void ParsLevelsData(string Selected_Level_Data)
    {


        
        char cha = '|';
        // Field 0 of the record is not read; fields 1 to 4 hold words, rows, columns and
        // characters, so a record with fewer than five '|' fields throws IndexOutOfRangeException.
        splited_selected_level_data = Selected_Level_Data.Split(cha);
        wordArray = getWordsString(splited_selected_level_data[1]);
        rowarray = getWordsString(splited_selected_level_data[2]);
        colarray = getWordsString(splited_selected_level_data[3]);
        charcarray = getWordsString(splited_selected_level_data[4]);


    }





   public string[] getWordsString(string wordsArray)
    {
        
        string[] splitedString;
        char cha=',';
        splitedString=wordsArray.Split(cha);
		return splitedString;
    }

    public string[] getwordArray()
    {
        return wordArray;
    }
    public string[] getrowarray()
    {
        return rowarray;
    }
    public string[] getcolarray()
    {
        return colarray;
    }
    public string[] getcharcarray()
    {
        return charcarray;
    }

    public int getgridnumber()
    {
        return gridnumber;

    }


}
