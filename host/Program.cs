// The example host: plays Unity's part. It registers the game's scenes in build order, builds each one's
// objects in code as the editor's scenes hold them, runs frames, and turns typed commands into taps,
// drags and the back key, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state of its own: the game's state lives in Engine and in the scripts that the scene
/// builders below add.
/// </summary>
public static class Host
{
	/// <summary>
	/// Screen reports each of these names as open whenever an active object has that name, with the
	/// clip its Animation last played if it has one.
	/// </summary>
	static readonly string[] Panels = { "BigMagnifier", "SmallMagnifier", "RateUs", "QuitDialog", "RefreshLevel", "PPanel", "LevelComplete" };

	public static void Main ()
	{
		Boot ();
		// Load wakes the splash scripts but does not call Start, so one frame runs each script's
		// Start before the first screen is printed.
		Engine.Frame ();
		Console.WriteLine (Screen ());
		string line;
		// Quit is checked before each read, so a command that quits the game ends the session
		// without printing the screen again.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Run (line);
			if (!Engine.quit)
				Console.WriteLine (Screen ());
		}
	}

	/// <summary>Starts the game afresh at the splash scene.</summary>
	public static void Boot ()
	{
		// List order is build order: index 0 loads first, LoadLevel(int) uses these indexes and
		// LoadLevel(string) matches these names.
		Engine.Scenes = new List<(string, Action)> { ("splash", Splash), ("levelmanager", Menu), ("Level", Level) };
		Engine.Reset ();
	}

	/// <summary>Runs one command, then two seconds of game time.</summary>
	public static void Run (string command)
	{
		string[] word = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// An empty or blank command gives the verb "" and falls through to the unknown-command
		// branch.
		string verb = word.Length > 0 ? word [0] : "";
		// At most one word after the method name is passed, as a string, so "tap Grid click 5"
		// calls a one-parameter click with "5"; any further words are dropped.
		if (verb == "tap" && word.Length >= 3)
			Tap (word [1], word [2], word.Skip (3).Take (1).ToArray<object> ());
		else if (verb == "drag" && word.Length == 5 && word.Skip (1).All (w => int.TryParse (w, out _)))
			Drag (word.Skip (1).Select (int.Parse).ToArray ());
		else if (command.Trim () == "key escape") {
			// Escape is up for exactly one frame, so GetKeyUp is true in a single Update; the two
			// seconds after it then run with the key released.
			Input.escapeUp = true;
			Frames (Engine.frameTime);
			Input.escapeUp = false;
		} else if (verb == "wait" && word.Length == 2 && float.TryParse (word [1], out float seconds)) {
			// Wait returns early so it adds no extra two seconds; unknown commands likewise
			// advance no time.
			Frames (seconds);
			return;
		} else {
			Engine.Write ("unknown command: " + command);
			return;
		}
		// Taps, drags and escape, refused ones included, are followed by two seconds of game time,
		// which is 100 frames of 0.02 s.
		Frames (2);
	}

	static void Frames (float seconds)
	{
		// The frame count is rounded: 2 s gives 100 frames, while "wait 0.01" gives 0.5, which
		// Math.Round takes to 0, so no frame runs.
		for (int i = 0; i < Math.Round (seconds / Engine.frameTime) && !Engine.quit; i++)
			Engine.Frame ();
	}

	static void Tap (string name, string method, object[] args)
	{
		GameObject target = GameObject.Find (name);
		// GetMethods without flags lists only public methods, so only public ones with a matching
		// parameter count count as buttons, even though Send can reach private ones.
		MonoBehaviour script = target ? target.components.OfType<MonoBehaviour> ().FirstOrDefault (c => c.GetType ().GetMethods ()
			.Any (m => m.Name == method && m.GetParameters ().Length == args.Length)) : null;
		if (!target)
			Engine.Write ("refused: " + name + " is not on screen");
		else if (!script)
			Engine.Write ("refused: " + name + " has no button " + method);
		else
			Engine.Send (script, method, args);
	}

	/// <summary>Cell centres of the 6 by 6 unit board centred on the origin; row 0 is the bottom row.</summary>
	static Vector3 Cell (float row, float col)
	{
		// With passGrid.grid at 6 each cell is 1 unit wide, so cell (0, 0) is centred at (-2.5,
		// -2.5, 0) and cell (5, 5) at (2.5, 2.5, 0).
		float size = 6f / passGrid.grid;
		return new Vector3 (-3 + size * (col + 0.5f), -3 + size * (row + 0.5f), 0);
	}

	static void Drag (int[] cells)
	{
		// A drag needs an active Grid component; in other scenes nothing is pressed.
		if (!UnityEngine.Object.FindObjectOfType<Grid> ()) {
			Engine.Write ("refused: no board on screen");
			return;
		}
		// All four numbers are checked against the same bound; they are start row, start column,
		// end row and end column, in that order.
		if (cells.Any (n => n < 0 || n >= passGrid.grid)) {
			Engine.Write ("refused: a cell is off the board");
			return;
		}
		// Steps is the larger of the row and column distances, and each frame's cell is rounded
		// from the straight line. For "drag 0 0 2 4" steps is 4 and the rows go 0, 0, 1, 2, 2 (0.5
		// and 1.5 round to even) while the columns go 0 to 4.
		int steps = Math.Max (Math.Abs (cells [2] - cells [0]), Math.Abs (cells [3] - cells [1]));
		// This runs steps + 2 frames: the press on the first, the button held through frame steps,
		// and the release on one extra frame at the end cell, so even a one-cell drag gets
		// separate press and release frames.
		for (int i = 0; i <= steps + 1; i++) {
			float t = steps == 0 ? 0 : Math.Min (i, steps) / (float)steps;
			Input.mousePosition = Cell ((float)Math.Round (cells [0] + t * (cells [2] - cells [0])), (float)Math.Round (cells [1] + t * (cells [3] - cells [1])));
			Input.buttonDown = i == 0;
			Input.buttonHeld = i <= steps;
			Input.buttonUp = i > steps;
			Engine.Frame ();
		}
		// After the last frame buttonDown and buttonHeld are already false; clearing buttonUp
		// keeps later frames from seeing the release again.
		Input.buttonUp = false;
	}

	public static string Screen ()
	{
		var lines = new List<string> { "== " + Engine.Scenes [Application.loadedLevel].name + " ==" };
		// Board rows print top first and only when a letter object is active; each cell shows the
		// first character of the last object within 0.01 of its centre, so a clone named
		// "A(Clone)" shows as A, and an empty cell shows a dot.
		var letters = Engine.objects.Where (g => (g.tag == "words" || g.tag == "mywords") && g.activeInHierarchy).ToList ();
		for (int row = passGrid.grid - 1; letters.Count > 0 && row >= 0; row--)
			lines.Add (row.ToString ().PadLeft (2) + " | " + string.Join (" ", Enumerable.Range (0, passGrid.grid).Select (col =>
				letters.LastOrDefault (g => Vector3.Distance (g.transform.position, Cell (row, col)) < 0.01f)?.name [0] ?? '.')));
		// Every active object's Text is listed, with its colour only once one has been set.
		foreach (Text text in Engine.objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Text> ()).Where (t => t))
			lines.Add (text.name + ": " + text.text + (text.color.HasValue ? " [" + text.color + "]" : ""));
		foreach (string name in Panels.Where (p => GameObject.Find (p))) {
			Animation animation = GameObject.Find (name).GetComponent<Animation> ();
			lines.Add ("open: " + name + (animation?.playing != null ? " (plays " + animation.playing + ")" : ""));
		}
		// Counts LineRenderer objects whether active or not.
		int lineCount = Engine.objects.Count (g => g.GetComponent<LineRenderer> ());
		if (lineCount > 0)
			lines.Add ("lines kept: " + lineCount);
		// Only the menu scene builds a Sound object, so this line appears there alone.
		Image icon = GameObject.Find ("Sound")?.GetComponent<Image> ();
		if (icon)
			lines.Add ("sound icon: " + icon.sprite + ", volume: " + AudioListener.volume);
		return string.Join ("\n", lines);
	}

	static GameObject Obj (string name, GameObject parent = null)
	{
		GameObject g = new GameObject (name);
		if (parent != null)
			g.transform.parent = parent.transform;
		return g;
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	static AudioSource Audio (GameObject g, string clip)
	{
		AudioSource source = g.AddComponent<AudioSource> ();
		// A null name gives a source with no clip.
		source.clip = clip == null ? null : Clip (clip);
		return source;
	}

	/// <summary>Sets a field the editor would, private [SerializeField] ones too.</summary>
	static void Set (object target, string field, object value)
	{
		// Reaches private fields as the editor's serialization does.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
	}

	static void Splash ()
	{
		GameObject logo = Obj ("Logo");
		logo.AddComponent<splashScreen> ().logo = logo.AddComponent<Image> ();
		playLogoAnimation magnifier = Obj ("Magnifier").AddComponent<playLogoAnimation> ();
		magnifier.bigmagniyfier = Obj ("BigMagnifier", magnifier.gameObject);
		magnifier.smallmagnifier = Obj ("SmallMagnifier", magnifier.gameObject);
		magnifier.bigmagniyfier.AddComponent<Animation> ();
		magnifier.smallmagnifier.AddComponent<Animation> ();
		GameObject camera = Obj ("Camera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<cameraRes> ();
		Obj ("InApp").AddComponent<InAppBtn> ();
	}

	static void Menu ()
	{
		Obj ("Main Camera").AddComponent<Camera> ();
		Obj ("GridButtons").AddComponent<passGrid> ().clickSound = Clip ("click");
		GameObject sound = Obj ("Sound");
		SoundScript soundScript = sound.AddComponent<SoundScript> ();
		soundScript.musicToggleButton = sound.AddComponent<Button> ();
		// The same Sprite is both the Image's sprite and musicOn, so the icon starts by showing
		// musicOn.
		sound.AddComponent<Image> ().sprite = soundScript.musicOn = new Sprite { name = "musicOn" };
		soundScript.musicOff = new Sprite { name = "musicOff" };
		soundScript.clickSound = Clip ("click");
		GameObject music = Obj ("BGMusic");
		music.AddComponent<BGSoundScript> ();
		Audio (music, "music");
		EscapeScript escape = Obj ("Escape").AddComponent<EscapeScript> ();
		escape.isMainMenu = true;
		escape.rateUsDialog = Obj ("RateUs", escape.gameObject);
		escape.quitdialog = Obj ("QuitDialog", escape.gameObject);
		// QuitDialog starts inactive, so Find and Screen see it only once it is shown; RateUs
		// stays active.
		escape.quitdialog.SetActive (false);
		Obj ("MoreGames").AddComponent<MoreGames> ().clickSound = Clip ("click");
		GameObject click = Obj ("Click");
		click.AddComponent<ClickSound> ().clickingSound = Audio (click, "click");
		Obj ("AdMob").AddComponent<GoogleMobileAdsDemoScript> ();
	}

	static void Level ()
	{
		Obj ("Main Camera").AddComponent<Camera> ();
		Obj ("fr").AddComponent<File_Reading> ().fileName = "DataLevel";
		Obj ("wordGrid").AddComponent<wordGrid> ();
		GameObject gridObject = Obj ("Grid");
		Grid grid = gridObject.AddComponent<Grid> ();
		gridObject.AddComponent<instantiateGrid> ();
		// Makes 26 letter prefabs, A to Z, each with an Animation; Engine.Prefab takes them out of
		// the scene so they are neither updated nor printed until cloned.
		grid.Charac = Enumerable.Range ('A', 26).Select (letter => {
			GameObject prefab = new GameObject (((char)letter).ToString ());
			prefab.AddComponent<Animation> ();
			return Engine.Prefab (prefab);
		}).ToArray ();
		// The grid's private fields are set here as the editor would.
		Set (grid, "gridSize", new Vector2 (6, 6));
		Set (grid, "cellSprite", new Sprite { name = "cell", bounds = new Bounds { size = new Vector3 (1, 1, 0) } });
		// Find needs fr to exist and be active, so this must come after fr is built above.
		grid.fr = GameObject.Find ("fr");
		grid.clickSound = Clip ("click");
		Obj ("Lines").AddComponent<line_renderer> ();
		grid.timerText = Obj ("Timer").AddComponent<Text> ();
		Obj ("RefreshLevel");
		Obj ("PPanel");
		// WinText is a child of LevelComplete, so its Text is listed only while that panel is
		// active.
		grid.WinText = Obj ("WinText", Obj ("LevelComplete")).AddComponent<Text> ();
		GameObject trumpet = Obj ("trumpetPanel");
		trumpet.AddComponent<Animation> ();
		Audio (trumpet, "level win");
		Obj ("Ray").AddComponent<Animation> ();
		// GameSounds gets a source with no clip.
		Audio (Obj ("GameSounds"), null);
		Obj ("AdMob").AddComponent<GoogleMobileAdsDemoScript> ();
	}
}
