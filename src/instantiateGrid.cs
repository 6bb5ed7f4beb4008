/*
 * Reads the saved "grid" setting at start; missing keys give 0.
 */
using UnityEngine;

public class instantiateGrid : MonoBehaviour {

	public int Grid;

	void Start()
	{
		Grid =  PlayerPrefs.GetInt("grid");
		Debug.Log("value of grid is :" + Grid);
	}
	
}
