/*
 * Drives the game from text commands. Start hooks Build into the engine's scene loading and opens
 * the level selection scene. After that, each command line becomes exactly one Engine.Frame: a key
 * press, a public method called by reflection on a live component, or an unknown line. Build
 * creates each scene's objects and assigns the scripts' fields before any of them awakes, because
 * the engine defers Awake while a scene is building. Main reads commands from standard input until
 * it ends and then sends the quit message, while tests call Start and Run directly.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the objects the scenes would hold, wired as the inspector would
/// wire them, and runs one frame a command. Scene 3 is level selection and scene 4 gameplay.
/// </summary>
public static class Host
{
	public const int LevelSelectionScene = 3;
	public const int GamePlayScene = 4;

	static void Main (string[] args)
	{
		// The first argument, if given, must name a RuntimePlatform member exactly, such as
		// LinuxPlayer, since Enum.Parse throws on any other text; with no arguments the platform
		// is Android.
		Start (args.Length > 0 ? Enum.Parse<RuntimePlatform> (args [0]) : RuntimePlatform.Android);
		// Each line read is one frame; end of input ends the loop, and Engine.Quit then sends
		// OnApplicationQuit to every behaviour, active or not.
		for (string line; (line = Console.ReadLine ()) != null;) {
			Run (line);
		}
		Engine.Quit ();
	}

	public static void Start (RuntimePlatform platform)
	{
		Application.platform = platform;
		ConsoliAds.Instance.rateUsURL = "market://details?id=com.example.game";
		ConsoliAds.Instance.moreFunURL = "market://search?q=pub:Example";
		// The hook must be set before LoadScene, which calls it to build scene 3.
		Engine.BuildScene = Build;
		Engine.LoadScene (LevelSelectionScene);
		// This first frame runs Start on the new scene's active behaviours before any command
		// runs.
		Engine.Frame ();
	}

	/// <summary>
	/// One frame: "Class.Method [int|bool]" calls that public method on the live component of that
	/// class, as a button or another script would; "key Escape" presses that key.
	/// </summary>
	public static void Run (string line)
	{
		// Runs of spaces count as one separator, so "LevelSelected  5" still yields two words.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Only a key name KeyCode knows is accepted; "key Foo" falls through, and since "key" has
		// no dot it ends as an unknown command.
		if (words.Length == 2 && words [0] == "key" && Enum.TryParse (words [1], out KeyCode key)) {
			Engine.Frame (null, key);
		} else if (words.Length is 1 or 2 && words [0].Split ('.') is [string className, string methodName]) {
			Engine.Frame (() => Call (className, methodName, words.Skip (1).ToArray ()));
		} else {
			Console.WriteLine ("unknown command: " + line);
			// An unknown line still advances one frame, so every input line costs exactly one
			// frame.
			Engine.Frame ();
		}
	}

	static void Call (string className, string methodName, string[] args)
	{
		// Inactive objects are searched too, so a component on a hidden object can still be
		// called; the first component whose type's simple name matches is used.
		MonoBehaviour target = Engine.Components<MonoBehaviour> (false).FirstOrDefault (b => b.GetType ().Name == className);
		MethodInfo method = target?.GetType ().GetMethod (methodName, BindingFlags.Public | BindingFlags.Instance);
		if (target is null) {
			Console.WriteLine ("no live " + className);
		} else if (method == null || method.GetParameters ().Length != args.Length) {
			// A method with the right name but a different parameter count is reported the same
			// way as a missing one.
			Console.WriteLine ("unknown command: " + className + "." + methodName);
		} else {
			try {
				// Each string is converted to its parameter's type, so "5" becomes int 5 and
				// "true" becomes bool true.
				method.Invoke (target, method.GetParameters ().Select ((p, i) => Convert.ChangeType (args [i], p.ParameterType)).ToArray ());
			} catch (Exception e) {
				// Invoke wraps an exception thrown by the method, and its InnerException message
				// is printed; a failed conversion has no inner exception, so its own message is
				// printed.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Build (int index)
	{
		if (index == LevelSelectionScene) {
			BuildLevelSelection ();
		} else if (index == GamePlayScene) {
			BuildGamePlay ();
		} else {
			// Other indices build nothing, and tests expect this exact line after scenes 2 and 5
			// load.
			Console.WriteLine ("scene " + index + " holds none of these scripts");
		}
	}

	/// <summary>
	/// Created inactive, as a hidden panel or button would be; it and its children stay out of the
	/// hierarchy until SetActive(true).
	/// </summary>
	static GameObject Hidden (string name, GameObject parent) => new GameObject (name, parent, false);

	/// <summary>
	/// An active child object carrying one AudioSource, whose Play and Stop print the object's
	/// name.
	/// </summary>
	static AudioSource Source (string name, GameObject parent) => new GameObject (name, parent).AddComponent<AudioSource> ();

	static void BuildLevelSelection ()
	{
		// AdsManager gets its own root object with nothing wired into it here.
		new GameObject ("AdsManager").AddComponent<AdsManager> ();
		LevelSelectionManager selection = new GameObject ("LevelSelectionManager").AddComponent<LevelSelectionManager> ();
		GameObject screen = selection.gameObject;
		selection.buttonClick = Source ("buttonClick", screen);
		selection.loadingImage = Hidden ("loadingImage", screen);
		selection.audioListner = new GameObject ("audioListner", screen);
		selection.playButton = Hidden ("playButton", screen);
		// Eleven level buttons; index i holds button "level" + (i + 1), so levels[2] is "level3".
		selection.levels = new Levels [11];
		for (int i = 0; i < selection.levels.Length; i++) {
			GameObject button = new GameObject ("level" + (i + 1), screen);
			// Only the locked object starts active; click and selected start hidden.
			selection.levels [i] = new Levels {
				locked = new GameObject (button.name + " locked", button),
				click = Hidden (button.name + " click", button),
				selected = Hidden (button.name + " selected", button)
			};
		}
	}

	static void BuildGamePlay ()
	{
		new GameObject ("GameConstants").AddComponent<GameConstants> ().playerCharacter = new GameObject ("player");

		SoundManager sounds = new GameObject ("SoundManager").AddComponent<SoundManager> ();
		sounds.buttonSound = Source ("buttonSound", sounds.gameObject);
		sounds.gamePlaySound = Source ("gamePlaySound", sounds.gameObject);
		sounds.levelCompleteSound = Source ("levelCompleteSound", sounds.gameObject);
		sounds.levelFailedSound = Source ("levelFailedSound", sounds.gameObject);

		ControlsManager controls = new GameObject ("ControlsManager").AddComponent<ControlsManager> ();
		GameObject hud = controls.gameObject;
		controls.pauseButton = new GameObject ("pauseButton", hud);
		controls.playerContols = new GameObject ("playerContols", hud);
		controls.objectiveDialogue = Hidden ("objectiveDialogue", hud);
		controls.currentObjectiveDialogue = Hidden ("currentObjectiveDialogue", hud);
		controls.rewardedVideoButton = Hidden ("rewardedVideoButton", hud);
		controls.rewardedVideoButton1 = Hidden ("rewardedVideoButton1", hud);
		controls.tutorialControls = new [] { Hidden ("tutorialControl0", hud), Hidden ("tutorialControl1", hud) };
		controls.tutorialDialogues = new [] { Hidden ("tutorialDialogue0", hud), Hidden ("tutorialDialogue1", hud) };
		controls.waveDialogue = Hidden ("waveDialogue", hud);
		new GameObject ("waveText", controls.waveDialogue).AddComponent<Text> ();
		// No field holds these three, so they are reached only through their tags, which match
		// their names; FindGameObjectWithTag finds them only while they are active.
		new GameObject ("Arrow", hud, true, "Arrow");
		new GameObject ("Tilt", hud, true, "Tilt");
		new GameObject ("Brake", hud, true, "Brake");
		controls.switchArrow = new GameObject ("switchArrow", hud);
		controls.switchTilt = new GameObject ("switchTilt", hud);
		controls.tiltInputControls = new GameObject ("tiltInputControls", hud);

		GameManager game = new GameObject ("GameManager").AddComponent<GameManager> ();
		game.pausePanel = Hidden ("pausePanel", game.gameObject);
		// GameManager and LevelManager share the one SoundManager built above.
		game.soundManager = sounds;
		game.controlsManager = controls;

		LevelManager level = new GameObject ("LevelManager").AddComponent<LevelManager> ();
		level.soundManager = sounds;
		level.rateUsPanal = Hidden ("rateUsPanal", level.gameObject);
		level.leveCompletePanal = Hidden ("leveCompletePanal", level.gameObject);
		level.leveFailedPanal = Hidden ("leveFailedPanal", level.gameObject);
		level.nextLevelImage = Hidden ("nextLevelImage", level.gameObject);
		level.gameOverPanel = Hidden ("gameOverPanel", level.gameObject);

		// Tagged LevelObjManager with a bullet reward of 10; the rewarded-video test expects 20
		// after two bindings fire once each.
		new GameObject ("ObjectivesManager", null, true, "LevelObjManager").AddComponent<ObjectivesManager> ().rewardBullets = 10;
	}
}
