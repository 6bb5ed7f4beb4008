/*
 * Drives the game end to end through text commands sent to the example host ("wait", "tap",
 * "drag", "key") and checks scenes, found objects, PlayerPrefs and the collected output lines.
 * Every test gets fresh static state from the constructor, which clears the ad and store fakes and
 * reboots the host, so parallel runs are disabled to keep tests from sharing those statics. The
 * helpers read the level resource, locate each word's cells in it, and build drag commands or read
 * grid letters from the rendered screen.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh through the example host and types its commands.</summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance per test, so these resets run before every test and earlier
	/// cached ads, paid SKUs or owned purchases cannot leak in.
	/// </summary>
	public GameTests ()
	{
		Chartboost.cached.Clear ();
		OpenIAB.paidByTest.Clear ();
		OpenIAB.owned.Clear ();
		// Echo becomes a lambda that ignores each line.
		Engine.Echo = line => { };
		// Boot comes after the clears, so startup code sees the emptied store state (the inventory
		// test relies on this).
		Host.Boot ();
	}

	/// <summary>
	/// Commands go to the host one at a time, in the given order.
	/// </summary>
	static void Run (params string[] commands)
	{
		foreach (string command in commands)
			Host.Run (command);
	}

	/// <summary>
	/// The loaded level index selects the entry in Engine.Scenes whose name is compared.
	/// </summary>
	static string Scene => Engine.Scenes [Application.loadedLevel].name;
	/// <summary>
	/// The found object is converted to bool, so a name with no object gives false.
	/// </summary>
	static bool Open (string name) => GameObject.Find (name);
	/// <summary>
	/// Output lines are joined with newlines, so a Contains check can require two lines in a row,
	/// such as the click sound followed by the ad.
	/// </summary>
	static string Said => string.Join ("\n", Engine.Output);
	static string TextOf (string name) => GameObject.Find (name).GetComponent<Text> ().text;

	static string DataLevel => File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Resources", "DataLevel.txt"));

	/// <summary>Level N of the shipped DataLevel resource: words, rows, columns, letters.</summary>
	static string[][] LevelData (int level)
	{
		// Levels are separated by '!' and fields by '|'; the first field is skipped and the rest
		// are split on commas, so level 1 is chunk 0 and its fields become words, rows, columns
		// and letters.
		return DataLevel.Split ('!') [level - 1].Split ('|').Skip (1).Select (f => f.Split (',')).ToArray ();
	}

	/// <summary>The drag command along word i of a level, from its first letter to its last.</summary>
	static string DragWord (string[][] level, int i, bool backwards = false)
	{
		// Letters are stored word after word, so word i starts after all earlier words' letters;
		// with words CAT, DOG and i = 1, first = 3 and last = 5.
		int first = level [0].Take (i).Sum (w => w.Length), last = first + level [0] [i].Length - 1;
		// A backwards drag starts on the last letter and ends on the first.
		if (backwards)
			(first, last) = (last, first);
		return "drag " + level [1] [first] + " " + level [2] [first] + " " + level [1] [last] + " " + level [2] [last];
	}

	static char Letter (int row, int col)
	{
		// Each grid row on the screen begins with its number padded to two characters and " | ",
		// e.g. " 3 | " for row 3.
		string line = Host.Screen ().Split ('\n').First (l => l.StartsWith (row.ToString ().PadLeft (2) + " | "));
		// The five-character prefix comes first and letters sit at every second character, so
		// column 0 is index 5 and column 2 is index 9.
		return line [5 + 2 * col];
	}

	/// <summary>
	/// Six seconds takes the splash through to the menu (1 + 3 + 1.1 seconds in the splash test);
	/// size 9 taps "pass9x9Grid".
	/// </summary>
	static void Play (int size) => Run ("wait 6", "tap GridButtons pass" + size + "x" + size + "Grid");

	[Fact]
	public void SplashPlaysTheMagnifierThenLoadsTheMenu ()
	{
		Run ("wait 1");
		Assert.Equal ("magnifyanim", GameObject.Find ("BigMagnifier").GetComponent<Animation> ().playing);
		Assert.False (Open ("SmallMagnifier"));
		// 1.7777778 is 16 / 9.
		Assert.Equal (1.7777778f, Camera.main.aspect);
		Run ("wait 3");
		Assert.False (Open ("BigMagnifier"));
		Assert.True (Open ("SmallMagnifier"));
		Assert.Equal ("splash", Scene);
		Run ("wait 1.1");
		Assert.Equal ("levelmanager", Scene);
	}

	[Fact]
	public void ChoosingABoardPlaysTheClickShowsAnAdAndLoadsTheLevel ()
	{
		Play (9);
		Assert.Equal ("Level", Scene);
		Assert.Equal (9, passGrid.grid);
		Assert.Contains ("sound: click\nAdMob interstitial shows", Said);
		// A 9 by 9 board has 81 letter objects tagged "words" or "mywords".
		Assert.Equal (81, Engine.objects.Count (g => g.tag == "words" || g.tag == "mywords"));
	}

	[Fact]
	public void AdsShowChartboostOnceCachedAndNoneWhileRemoveAdsIsSet ()
	{
		Play (6);
		Run ("tap Grid LoadMainMenu");
		// Clearing output leaves only the second board's lines, which show Chartboost rather than
		// AdMob.
		Engine.Output.Clear ();
		Run ("tap GridButtons pass6x6Grid");
		Assert.Contains ("Chartboost interstitial shows", Said);
		Assert.DoesNotContain ("AdMob", Said);
		PlayerPrefs.SetInt ("RemoveAds", 1);
		Run ("tap Grid LoadMainMenu");
		Engine.Output.Clear ();
		Run ("tap GridButtons pass6x6Grid");
		Assert.Equal ("Level", Scene);
		Assert.DoesNotContain ("interstitial", Said);
	}

	[Theory]
	[InlineData (6, "key6", 1)]
	[InlineData (9, "key9", 51)]
	[InlineData (12, "key12", 71)]
	[InlineData (15, "key15", 76)]
	public void ALevelStartsWithItsSavedLevelWordsAndTimer (int size, string key, int firstLevel)
	{
		Play (size);
		// Each size keeps its own key and first level: 6 starts at 1, 9 at 51, 12 at 71, 15 at 76.
		Assert.Equal (firstLevel, PlayerPrefs.GetInt (key));
		string[][] level = LevelData (firstLevel);
		for (int i = 0; i < level [3].Length; i++)
			Assert.Equal (level [3] [i] [0], Letter (int.Parse (level [1] [i]), int.Parse (level [2] [i])));
		Assert.All (level [0], word => Assert.Equal (word, TextOf (word)));
		Assert.Matches ("^0\\d : \\d\\d$", TextOf ("Timer"));
		GameObject letter = Engine.objects.First (g => g.tag == "mywords");
		// size / 3 - 2 maps 6, 9, 12, 15 to indexes 0 to 3, e.g. 12 gives index 2 and scale 0.4.
		Assert.Equal (new[] { 0.7f, 0.5f, 0.4f, 0.3f } [size / 3 - 2], letter.transform.localScale.x);
	}

	[Fact]
	public void ATracedWordIsKeptAndColouredAndAWrongTraceErased ()
	{
		Play (6);
		string[][] level = LevelData (1);
		// Dragging word 1 from its last letter is rejected: a wrong-word sound, an uncoloured
		// label and no line left behind.
		Run (DragWord (level, 1, backwards: true));
		Assert.Contains ("sound: wrong word", Said);
		Assert.False (GameObject.Find (level [0] [1]).GetComponent<Text> ().color.HasValue);
		Assert.DoesNotContain (Engine.objects, g => g.GetComponent<LineRenderer> ());
		Run (DragWord (level, 0));
		Assert.Contains ("sound: word complete line", Said);
		// Exactly one line renderer survives, and its material colour is the colour given to the
		// found word's label.
		LineRenderer line = Engine.objects.Select (g => g.GetComponent<LineRenderer> ()).Single (l => l);
		Assert.Equal (line.material.color, GameObject.Find (level [0] [0]).GetComponent<Text> ().color);
		Run ("tap Grid LoadMainMenu", "tap GridButtons pass9x9Grid");
		// A press and release at (5, 5) spread over two frames happens on the new 9 by 9 board;
		// the drag that follows must still colour word 0 of level 51.
		Input.mousePosition = new Vector3 (5, 5, 0);
		Input.buttonDown = Input.buttonHeld = true;
		Engine.Frame ();
		Input.buttonDown = Input.buttonHeld = false;
		Input.buttonUp = true;
		Engine.Frame ();
		Input.buttonUp = false;
		Run (DragWord (LevelData (51), 0));
		Assert.True (GameObject.Find (LevelData (51) [0] [0]).GetComponent<Text> ().color.HasValue);
	}

	[Fact]
	public void FindingEveryWordCompletesTheLevelAndStopsTheTimer ()
	{
		Play (6);
		string[][] level = LevelData (1);
		// Every word of level 1 is dragged, in order.
		Run (Enumerable.Range (0, level [0].Length).Select (i => DragWord (level, i)).ToArray ());
		Assert.True (Open ("LevelComplete"));
		Assert.Contains ("sound: level win", Said);
		Assert.True (GameObject.Find ("Ray").GetComponent<Animation> ().enabled);
		string time = TextOf ("Timer");
		// The win text repeats the timer text with its spaces removed, e.g. "01 : 23" becomes
		// "01:23".
		Assert.Equal ("You Have Completed This Level in " + time.Replace (" ", ""), TextOf ("WinText"));
		Run ("wait 3");
		// After three more seconds the timer text is unchanged, so it stopped when the level was
		// won.
		Assert.Equal (time, TextOf ("Timer"));
	}

	[Theory]
	[InlineData (6, "key6", 0, 2)]
	[InlineData (6, "key6", 50, 1)]
	[InlineData (9, "key9", 70, 51)]
	[InlineData (12, "key12", 75, 71)]
	[InlineData (15, "key15", 77, 76)]
	public void NextLevelAdvancesAndWrapsTheSavedLevel (int size, string key, int saved, int next)
	{
		// The saved level is set before play; ReloadLevel then stores the next one, and each
		// size's last level wraps to its first (6: 50 to 1, 9: 70 to 51).
		PlayerPrefs.SetInt (key, saved);
		Play (size);
		Run ("tap Grid ReloadLevel");
		Assert.Equal (next, PlayerPrefs.GetInt (key));
		Assert.Equal ("Level", Scene);
		Assert.All (LevelData (next) [0], word => Assert.Equal (word, TextOf (word)));
	}

	[Fact]
	public void RefreshFreezesTimeUntilNotRefreshed ()
	{
		Play (6);
		Run ("tap Grid RefreshLevel");
		Assert.True (Open ("RefreshLevel"));
		// Time is frozen at scale 0 while the refresh panel is open.
		Assert.Equal (0, Time.timeScale);
		Run ("tap Grid NotRefreshed");
		Assert.False (Open ("RefreshLevel"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void PauseFreezesTheTimerUntilResumed ()
	{
		Play (6);
		Run ("tap Grid PauseLevel");
		// The timer is read right after pausing, then compared after a three-second wait.
		string time = TextOf ("Timer");
		Run ("wait 3");
		Assert.True (Open ("PPanel"));
		Assert.Equal (time, TextOf ("Timer"));
		Run ("tap Grid ResumeGame");
		Assert.False (Open ("PPanel"));
		Assert.NotEqual (time, TextOf ("Timer"));
	}

	[Fact]
	public void GobackAndLoadMainMenuReturnToTheMenu ()
	{
		Play (6);
		Run ("tap Grid Goback");
		Assert.Equal ("levelmanager", Scene);
		Run ("tap GridButtons pass6x6Grid", "tap Grid PauseLevel", "tap Grid Goback");
		Assert.Equal ("levelmanager", Scene);
		Run ("tap GridButtons pass6x6Grid", "tap Grid LoadMainMenu");
		Assert.Equal ("levelmanager", Scene);
	}

	[Fact]
	public void SoundButtonMutesThenUnmutesAndTheMusicStaysSingle ()
	{
		Run ("wait 6");
		// The menu's music instance is kept, so after a level round trip the single BGSoundScript
		// object can be checked to be that same one.
		BGSoundScript music = BGSoundScript.Instance;
		Run ("tap Sound PauseMusic");
		Assert.Equal (1, PlayerPrefs.GetInt ("Muted"));
		Assert.Equal ("musicOff", GameObject.Find ("Sound").GetComponent<Image> ().sprite.name);
		Assert.Equal (0, AudioListener.volume);
		Run ("tap Sound PauseMusic");
		Assert.Equal (0, PlayerPrefs.GetInt ("Muted"));
		Assert.Equal ("musicOn", GameObject.Find ("Sound").GetComponent<Image> ().sprite.name);
		Assert.Equal (1, AudioListener.volume);
		Run ("tap GridButtons pass6x6Grid", "tap Grid LoadMainMenu");
		Assert.Same (music.gameObject, Assert.Single (Engine.objects, g => g.GetComponent<BGSoundScript> ()));
	}

	[Fact]
	public void BackKeyTogglesRateUsUntilRatedThenQuits ()
	{
		// Escape opens RateUs and a second escape closes it; once "Rated" is 1, escape quits
		// instead.
		Run ("wait 6", "key escape");
		Assert.True (Open ("RateUs"));
		Run ("key escape");
		Assert.False (Open ("RateUs"));
		PlayerPrefs.SetInt ("Rated", 1);
		Run ("key escape");
		Assert.True (Engine.quit);
		// After a reboot, the quit button on the escape panel also sets the quit flag.
		Host.Boot ();
		Run ("wait 6", "tap Escape QuitAppLication");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void MoreGamesOpensTheStoreUnlessTheExitDialogIsUp ()
	{
		Run ("wait 6", "tap MoreGames Clicked");
		Assert.Contains ("sound: click\nopen url: market://search?q=pub:Sample+Studio", Said);
		Engine.Output.Clear ();
		AppController.isExitDialoge = true;
		// The static flag is reset in finally, so a failed assertion cannot leave later tests with
		// the dialog flag set.
		try {
			Run ("tap MoreGames Clicked");
			Assert.DoesNotContain ("open url", Said);
		} finally {
			AppController.isExitDialoge = false;
		}
	}

	[Fact]
	public void ClickPlaysItsAudioSource ()
	{
		Run ("wait 6", "tap Click Onclicksound");
		Assert.Contains ("sound: click", Said);
	}

	[Fact]
	public void PurchasesAnswerUnpaidUnlessATestPaysThenGrantBySku ()
	{
		Run ("wait 6", "tap InApp PurchaseCall buy_pro");
		// With no SKU in paidByTest the purchase fails and RemoveAds stays 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("RemoveAds"));
		Assert.Contains ("purchaseFailedEvent", Said);
		OpenIAB.paidByTest.UnionWith (new[] { "buy_pro", "buy_10000_coins", "premium_pack" });
		Run ("tap InApp PurchaseCall buy_pro");
		Assert.Equal (1, PlayerPrefs.GetInt ("RemoveAds"));
		Assert.False (GameObject.Find ("AdMob").GetComponent<GoogleMobileAdsDemoScript> ().bannerVisible);
		Run ("tap InApp PurchaseCall buy_10000_coins", "tap InApp PurchaseCall premium_pack");
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ALL"));
		// Owned lists only buy_pro and premium_pack, in that order; the coin SKU is not kept.
		Assert.Equal (new[] { "buy_pro", "premium_pack" }, OpenIAB.owned.Select (p => p.Sku));
	}

	[Fact]
	public void StartupInventorySetsRemoveAdsFromWhatIsOwned ()
	{
		Run ("wait 1");
		// The default of -1 shows that startup wrote 0, rather than the key being unset.
		Assert.Equal (0, PlayerPrefs.GetInt ("RemoveAds", -1));
		OpenIAB.owned.Add (new Purchase { Sku = "buy_pro" });
		Host.Boot ();
		Run ("wait 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("RemoveAds"));
	}

	[Fact]
	public void DataParserSplitsTheLevelTextAndCellCodes ()
	{
		DataParser parser = new GameObject ("parser").AddComponent<DataParser> ();
		// A short wait lets the new parser run its startup before it is queried.
		Run ("wait 0.1");
		Assert.Equal (DataLevel.Split ('|'), parser.GetAllLevel ());
		// Field 2 of the '|' split is level 1's rows field, the same list LevelData(1)[1] returns.
		Assert.Equal (LevelData (1) [1], parser.GetLevelData (2));
		Assert.Equal ("B", parser.GetCharacter ("B12"));
		Assert.Equal (12, parser.GetNumber ("B12"));
	}

	[Fact]
	public void SmallScriptsLogTheGridAndWhatTouchesThem ()
	{
		Play (6);
		Assert.Contains ("log: value of grid is :0", Said);
		// The collision flag is static, so it is cleared before this test relies on it turning
		// true.
		DetectCollision.collision = false;
		GameObject target = new GameObject ("target");
		target.AddComponent<CircleCollider2D> ();
		target.AddComponent<DetectCollision> ();
		target.AddComponent<getWordString> ();
		GameObject other = new GameObject ("other");
		other.AddComponent<CircleCollider2D> ();
		other.AddComponent<Rigidbody2D> ();
		// Both objects are placed on the same point so their circle colliders overlap; only
		// "other" carries the Rigidbody2D.
		target.transform.position = other.transform.position = new Vector3 (100, 100, 0);
		Run ("wait 0.1");
		Assert.True (DetectCollision.collision);
		Assert.Contains ("log: other", Said);
		Assert.Contains (".........ayaaaa.........other", Said);
	}
}
