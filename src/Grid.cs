/*
 * Builds a square board of letter tiles when the scene starts, runs the on-screen level timer, and
 * handles the pause, resume, refresh, reload and exit buttons. InitCells takes the board size from
 * passGrid.grid and fills each cell with a random prefab from Charac. Where file's row and column
 * arrays name a cell, it puts the prefab named by the character array there instead. Update shows
 * elapsed time until the static timeChecker is set, then writes the frozen time into WinText while
 * line_renderer.levelcomplete holds. Button handlers play clickSound and wait 0.3 scaled seconds
 * before changing panels, Time.timeScale or the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Grid : MonoBehaviour {

	public Text timerText;
	float startTime;

	[SerializeField]
	private int rows;
	[SerializeField]
	private int cols;
	[SerializeField]
	private Vector2 gridSize;
	[SerializeField]
	private Vector2 gridOffset;
	[SerializeField]
	private Sprite cellSprite;

	private Vector2 cellSize;
	private Vector2 cellScale;
	public int grid;

	public GameObject[] Charac;
	private int ch;
	private int key;
	public GameObject fr;
	File_Reading file;
	int value;
	GameObject RefreshPanel;
	GameObject pausePanel;
	GameObject Rateus;
	public Text WinText;
	CircleCollider2D Wordscoll;
	public AudioClip clickSound;


	void Start () {
		
		// Time.timeScale is global and lasts across scene loads, so it is reset here after a pause
		// or refresh left it at 0.
		Time.timeScale = 1;
		startTime = Time.time;
		timeChecker = false;


		file = fr.GetComponent<File_Reading> ();
		// GameObject.Find skips inactive objects, so both panels must be looked up while still
		// active and only then hidden.
		RefreshPanel = GameObject.Find("RefreshLevel");
		RefreshPanel.SetActive (false);
		pausePanel = GameObject.Find ("PPanel");
		pausePanel.SetActive (false);


		InitCells ();


	}

	/// <summary>
	/// These statics are shared by all instances and outlive scene loads; Start clears timeChecker
	/// but leaves timeduration as it was.
	/// </summary>
	public static float timeduration =0;
	public static bool timeChecker;
	float time;
	string minutes;
	string seconds;

	void Update(){

		if (!timeChecker) {
			time = Time.time - startTime;
			timeduration = time;
			// Example: time 125.7 gives minutes 125/60 = 2 → "02" and seconds (int)5.7 = 5 → "05",
			// shown as "02 : 05".
			minutes = ((int)time / 60).ToString("00");
			seconds = ((int)(time % 60)).ToString ("00");
			timerText.text = minutes + " : " + seconds;
		} else if (line_renderer.levelcomplete && timeChecker == true) {
			
			// minutes and seconds still hold their last values from before timeChecker was set, so
			// this shows the stopped time.
			WinText.text = "You Have Completed This Level in " +minutes + ":" + seconds;
		}


	}
		
	
	void InitCells(){
		grid = passGrid.grid;
		// The board is always square, with rows and cols both equal to grid.
		rows = grid;
		cols = grid;

		GameObject gridcell = new GameObject (); // used to calculate bounds of sprite
		gridcell.AddComponent<SpriteRenderer> ().sprite = cellSprite;

		cellSize = cellSprite.bounds.size;
		// Example: gridSize (6,6) with grid 6 gives cells of 1×1; a sprite with 2×2 bounds then
		// gives cellScale 0.5.
		Vector2 scaledCellSize = new Vector2 (gridSize.x / cols, gridSize.y / rows);
		cellScale.x = scaledCellSize.x / cellSize.x;
		cellScale.y = scaledCellSize.y / cellSize.y;
		cellSize = scaledCellSize;

		// The offset becomes the centre of the bottom-left cell, so with width 6 and cell width 1
		// columns sit from -2.5 to 2.5 around the transform.
		gridOffset.x = -(gridSize.x / 2f) + cellSize.x / 2f;
		gridOffset.y = -(gridSize.y / 2f) + cellSize.y / 2f;
		int ran = 0;

		for (int r = 0; r < rows; r++) {
			
			for (int c = 0; c < cols; c++) {

				Vector2 pos = new Vector2 (gridOffset.x + c * cellSize.x + transform.position.x,
					             gridOffset.y + r * cellSize.y + transform.position.y);
				
				// The int overload excludes the upper bound, giving 0 to 25, so Charac needs at
				// least 26 entries.
				ch = Random.Range(0,26); 
				GameObject GameObjectCharacter;
				GameObjectCharacter = Instantiate(Charac[ch],pos,Quaternion.identity) as GameObject;
				Wordscoll = GameObjectCharacter.gameObject.AddComponent<CircleCollider2D> ();
				Wordscoll.isTrigger = true;

				string [] charArr = file.getcharcarray ();


				Rigidbody2D Wordsrb = GameObjectCharacter.AddComponent<Rigidbody2D>();
				Wordsrb.gravityScale = 0;
				GameObjectCharacter.gameObject.AddComponent<checkCollsion> ();
				GameObjectCharacter.gameObject.tag = "words";

				string [] RowArr = file.getrowarray ();
				string [] ColArr = file.getcolarray ();

				// RowArr and ColArr are indexed up to charArr.Length, and int.Parse throws if an
				// entry is not a number.
				for(int j=0;j< charArr.Length;j++){
					
					if (r == int.Parse (RowArr [j]) && c == int.Parse (ColArr [j])) {

						// With no name match, ran keeps its earlier value, starting at 0; with
						// several matches the last one wins.
						for (int q = 0; q <= 25; q++) {

							string item = Charac [q].name;

							if (item.Equals (charArr [j])) {

								ran = q;

							}
						}

						// The random filler tile is replaced; filler keeps the "words" tag, while
						// placed letters are tagged "mywords".
						Destroy (GameObjectCharacter.gameObject);

						GameObjectCharacter = Instantiate(Charac[ran],pos,Quaternion.identity) as GameObject;



						if (ran == 0) {

							GameObjectCharacter.gameObject.GetComponent<Animation> ().enabled = true;
						}
							
							
						GameObjectCharacter.gameObject.AddComponent<CircleCollider2D> ();
						// Wordscoll now points at the new tile's collider, so the size switch
						// below sets the right radius.
						Wordscoll = GameObjectCharacter.gameObject.GetComponent<CircleCollider2D> ();
						Wordscoll.isTrigger = true;
						GameObjectCharacter.gameObject.tag = "mywords";


						Rigidbody2D Wordsrb1 = GameObjectCharacter.AddComponent<Rigidbody2D>();
						Wordsrb1.gravityScale = 0;
						GameObjectCharacter.gameObject.AddComponent<checkCollsion> ();

					}

				}

				GameObjectCharacter.transform.parent = transform;

				// Larger boards get smaller tiles, a smaller collider and their own clip; sizes
				// 13, 14 and any unlisted size keep the prefab's defaults.
				switch (grid) {

				case 13:
					break;

				case 14:
					break;
				case 6:
					GameObjectCharacter.transform.localScale = new Vector2 (0.7f, 0.7f);
					GameObjectCharacter.gameObject.GetComponent<Animation> ().Play ("wordAnim");
					Wordscoll.radius = 0.29f;
					break;
				case 9:
					GameObjectCharacter.transform.localScale = new Vector2 (0.5f, 0.5f);
					GameObjectCharacter.gameObject.GetComponent<Animation> ().Play ("wordAnim9");
					Wordscoll.radius = 0.27f;
					break;
				case 12:
					GameObjectCharacter.transform.localScale = new Vector2 (0.4f, 0.4f);
					GameObjectCharacter.gameObject.GetComponent<Animation> ().Play ("wordAnim12");
					Wordscoll.radius = 0.25f;
					break;
				case 15:
					GameObjectCharacter.transform.localScale = new Vector2 (0.3f, 0.3f);
					GameObjectCharacter.gameObject.GetComponent<Animation> ().Play ("wordAnim15");
					Wordscoll.radius = 0.24f;
					break;

				}
			}
		}
		Destroy (gridcell);
	}
		


		
	void OnDrawGizmos(){
		
		Gizmos.DrawWireCube(transform.position, gridSize);
	}

	public void Goback(){
		StartCoroutine ("soundPlay");
		// This runs right away, so the scaled delay in soundPlay can elapse after a pause.
		Time.timeScale = 1;
	
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay only elapses while timeScale is above 0.
	/// </summary>
	IEnumerator soundPlay(){
	
		AudioSource.PlayClipAtPoint (clickSound, transform.position);
		yield return new WaitForSeconds(0.30f);

		pausePanel.SetActive (false);
		Time.timeScale = 1;
		Application.LoadLevel ("levelmanager");
	}
	/// <summary>
	/// Same result as Goback, but with no click sound and no delay.
	/// </summary>
	public void LoadMainMenu(){

		pausePanel.SetActive (false);
		Time.timeScale = 1;
		Application.LoadLevel ("levelmanager");
	
	}

	public void RefreshLevel(){
		StartCoroutine ("soundPlay1");
	
	
	} 
	/// <summary>
	/// Freezes the game behind the refresh prompt; NotRefreshed hides the prompt and sets timeScale
	/// back to 1.
	/// </summary>
	IEnumerator soundPlay1(){

		AudioSource.PlayClipAtPoint (clickSound, transform.position);
		yield return new WaitForSeconds(0.30f);
		RefreshPanel.SetActive (true);
		Time.timeScale = 0;
	}
	public void PauseLevel(){

		StartCoroutine ("pauseSound");
	}

	/// <summary>
	/// The panel toggles, but timeScale is set to 0 either way; ResumeGame restores it.
	/// </summary>
	IEnumerator pauseSound()
	{
		AudioSource.PlayClipAtPoint (clickSound, transform.position);
		yield return new WaitForSeconds(0.30f);
		pausePanel.SetActive (!pausePanel.activeSelf);
		Time.timeScale = 0;
		
	}



	public void ResumeGame(){
		StartCoroutine ("ResumeSound");
		// Set before the wait, so ResumeSound's scaled delay can finish and hide the panel.
		Time.timeScale = 1;
	
	}

	IEnumerator ResumeSound()
	{
		AudioSource.PlayClipAtPoint (clickSound, transform.position);
		yield return new WaitForSeconds(0.30f);
		pausePanel.SetActive (false);
		
	}

	public void NotRefreshed(){

		RefreshPanel.SetActive (false);
		Time.timeScale = 1;

	}


	public void ReloadLevel(){
		
		Time.timeScale = 1;
		// This advances the saved level for the current board size and wraps within its range:
		// key6 51→1, key9 71→51, key12 76→71, key15 78→76. A missing key reads as 0.
		switch (passGrid.grid) {
		case 6:
			
			value = PlayerPrefs.GetInt ("key6");
			value++;
			if (value ==51) {
				value = 1;

			}
			PlayerPrefs.SetInt ("key6", value);
			break;
		case 9:
			
			value = PlayerPrefs.GetInt ("key9");
			value++;
			if (value == 71) {
				value = 51;

			}
			PlayerPrefs.SetInt ("key9", value);
			break;
		
		case 12:
			
			
			value = PlayerPrefs.GetInt ("key12");
			print (value);
			value++;
			if (value == 76) {
				value = 71;
			}
			PlayerPrefs.SetInt ("key12", value);
			break;

		case 15:
			value = PlayerPrefs.GetInt ("key15");
			value++;
			if (value == 78) {

				value = 76;
			}
			PlayerPrefs.SetInt ("key15", value);
			break;
		}

		StartCoroutine ("ReloadbtnSound");


	}


	IEnumerator ReloadbtnSound()
	{
		AudioSource.PlayClipAtPoint (clickSound, transform.position);
		yield return new WaitForSeconds(0.30f);
		// Reloads the current scene by build index after the click sound.
		Application.LoadLevel (Application.loadedLevel);
		
	}








}
