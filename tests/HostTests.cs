/*
 * Runs the game end to end through Host and checks what it prints. The constructor returns the
 * engine, PlayerPrefs, the static GameConstants fields and the rewarded-video event to their
 * starting state, then routes Console output into a StringWriter. Step runs one command and
 * returns only the lines that frame printed, joined by "|", and GamePlay<T> takes a test into
 * scene 4. Parallel runs are turned off because all of this state, the console included, is static
 * and shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh process's state and drives the game through the host in example/.
/// </summary>
public class HostTests
{
	/// <summary>
	/// Runs once before the first test instance, so it records GameConstants' static fields as
	/// initialised; only fields are captured, not properties.
	/// </summary>
	static readonly (FieldInfo, object)[] constants = typeof (GameConstants).GetFields ().Where (f => f.IsStatic).Select (f => (f, f.GetValue (null))).ToArray ();
	readonly StringWriter output = new StringWriter ();

	public HostTests ()
	{
		// Destroys every object, clears pending invokes, stored keys and any pending load, and
		// sets time scale and volume back to 1.
		Engine.Reset ();
		foreach ((FieldInfo field, object value) in constants) {
			// Undoes any static value that an earlier test or the game changed, such as
			// selectedLevel or controls.
			field.SetValue (null, value);
		}
		// Otherwise handlers bound during an earlier test would still fire when a video completes.
		ConsoliAds.onRewardedVideoAdCompletedEvent = null;
		Console.SetOut (output);
	}

	/// <summary>
	/// Includes inactive objects; First throws if no such component is live.
	/// </summary>
	static T Live<T> () => Engine.Components<T> (false).First ();

	/// <summary>
	/// The lines printed since from, joined by "|".
	/// </summary>
	string Printed (int from = 0) => string.Join ("|", output.ToString ().Substring (from).Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));

	/// <summary>
	/// Reading from the current output length leaves earlier frames out, so the result holds only
	/// what this command printed, and an empty string means it printed nothing.
	/// </summary>
	string Step (string command)
	{
		int from = output.ToString ().Length;
		Host.Run (command);
		return Printed (from);
	}

	/// <summary>
	/// GoToGamePlay asks for scene 4, and the load happens at the end of that same frame; the extra
	/// frame then runs Start on the new scene's behaviours.
	/// </summary>
	static T GamePlay<T> (RuntimePlatform platform = RuntimePlatform.Android)
	{
		Host.Start (platform);
		Host.Run ("LevelSelectionManager.GoToGamePlay");
		Engine.Frame ();
		return Live<T> ();
	}

	[Fact]
	public void LevelSelectionOpens ()
	{
		Host.Start (RuntimePlatform.Android);
		// On a first run every level is expected to be open, with each click object shown, none
		// locked and CompletedLevels stored as 10.
		Assert.All (Live<LevelSelectionManager> ().levels, level => Assert.True (level.click.activeInHierarchy && !level.locked.activeInHierarchy));
		Assert.Equal (10, PlayerPrefs.GetInt ("CompletedLevels"));
		// With no Volume key stored the game is expected to mute, while NonzeroVolumePlays shows
		// that a stored 3 gives volume 1.
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal (1, GameConstants.selectedLevel);
		Assert.Equal (CurrentScreen.LevelSelection, AdsManager.Instance.screen);
		Assert.EndsWith ("volume 0|ad: interstitial 2|stat: Selection Scene", Printed ());
	}

	[Fact]
	public void NonzeroVolumePlays ()
	{
		PlayerPrefs.SetInt ("Volume", 3);
		Host.Start (RuntimePlatform.Android);
		Assert.Equal (1, AudioListener.volume);
	}

	[Fact]
	public void SelectLevel ()
	{
		Host.Start (RuntimePlatform.Android);
		Host.Run ("LevelSelectionManager.LevelSelected 3");
		// Choosing 5 after 3 hides the old selection mark before showing the new one.
		Assert.Equal ("sound buttonClick played|level3 selected hidden|level5 selected shown", Step ("LevelSelectionManager.LevelSelected 5"));
		Assert.True (Live<LevelSelectionManager> ().playButton.activeInHierarchy);
		Assert.Equal (5, GameConstants.selectedLevel);
	}

	[Fact]
	public void StartTheChosenLevel ()
	{
		Host.Start (RuntimePlatform.Android);
		Assert.Equal ("sound buttonClick played|loadingImage shown|ad: banner hidden", Step ("LevelSelectionManager.LoadGamePlay"));
		// Escape, which otherwise leaves for scene 2, is expected to print nothing once
		// LoadGamePlay has run.
		Assert.Equal ("", Step ("key Escape"));
		// The load runs at the end of the same frame as the call, so its line appears in this
		// step.
		Assert.StartsWith ("sound buttonClick played|scene 4 loaded", Step ("LevelSelectionManager.GoToGamePlay"));
		// AdsManager.Instance, which scene 4 does not build, is expected to hold the
		// ObjectivesManager of the scene just loaded.
		Assert.Same (Live<ObjectivesManager> (), AdsManager.Instance.levelObjManager);
	}

	[Theory]
	[InlineData ("LevelSelectionManager.BackToMainMenu", 2)]
	[InlineData ("key Escape", 2)]
	public void LeaveLevelSelection (string command, int scene)
	{
		Host.Start (RuntimePlatform.Android);
		// Both routes end in scene 2, where Build creates nothing.
		Assert.Equal ($"sound buttonClick played|scene {scene} loaded|scene {scene} holds none of these scripts", Step (command));
	}

	[Fact]
	public void GamePlayOpens ()
	{
		Host.Start (RuntimePlatform.Android);
		GameConstants.controls = "Tilt";
		GameConstants.currentZombieCount = 4;
		// These values are set before entering so the test can show that opening the level sets
		// time scale to 1 and the zombie count to 0, and that with Tilt chosen it hides the Arrow
		// and Brake objects.
		Time.timeScale = 0;
		Host.Run ("LevelSelectionManager.GoToGamePlay");
		Engine.Frame ();
		Assert.EndsWith ("time scale 1|switchArrow hidden|Arrow hidden|Brake hidden", Printed ());
		Assert.Equal ("player", GameConstants.player.name);
		Assert.Equal (0, GameConstants.currentZombieCount);
	}

	[Fact]
	public void SwitchControlScheme ()
	{
		GamePlay<ControlsManager> ();
		string tilt = "switchArrow hidden|switchTilt shown|Arrow hidden|Tilt shown|Brake hidden|tiltInputControls shown";
		string arrow = "switchArrow shown|switchTilt hidden|Arrow shown|Tilt hidden|Brake shown|tiltInputControls hidden";
		// ChangeControls flips between the two schemes, and each switch prints all six objects in
		// this order.
		Assert.Equal (tilt, Step ("ControlsManager.ChangeControls"));
		Assert.Equal (arrow, Step ("ControlsManager.ChangeControls"));
		Host.Run ("ControlsManager.SelectTilt");
		Assert.Equal (tilt, Step ("ControlsManager.CheckControls"));
		Host.Run ("ControlsManager.SelectArrow");
		Assert.Equal (arrow, Step ("ControlsManager.CheckControls"));
		Host.Run ("ControlsManager.SelectSteering");
		// Steering changes nothing visible, but it is stored in GameConstants.controls.
		Assert.Equal ("", Step ("ControlsManager.CheckControls"));
		Assert.Equal ("Steering", GameConstants.controls);
	}

	[Fact]
	public void HudDialoguesAndButtons ()
	{
		GamePlay<ControlsManager> ();
		GameConstants.waveText = "Wave 2";
		string[] steps = {
			"ActiveTutorialDialogue 1", "tutorialDialogue1 shown",
			"DeActiveTutorialDialogue 1", "tutorialDialogue1 hidden",
			"ActiveTutorialDialogue 0", "tutorialDialogue0 shown",
			"DeActiveAllTutorialDialogue", "tutorialDialogue0 hidden",
			"ActiveTutorialControls 1", "tutorialControl1 shown",
			"DeActiveAllTutorialControls", "tutorialControl1 hidden",
			"UnHideWaveDialogue", "waveDialogue shown|waveText text: Wave 2",
			"HideWaveDialogue", "waveDialogue hidden",
			"UnHideObjectiveDialogue", "objectiveDialogue shown",
			"HideObjectiveDialogue", "objectiveDialogue hidden",
			"UnHideCurrentObjective", "currentObjectiveDialogue shown",
			"HideCurrentObjective", "currentObjectiveDialogue hidden",
			"HidePause", "pauseButton hidden",
			"UnHidePause", "pauseButton shown",
			"HidePlayerControls", "playerContols hidden",
			"UnHidePlayerControls", "playerContols shown",
			"UnHideRewardedVideoButton", "rewardedVideoButton shown",
			"HideRewardedVideoButton", "rewardedVideoButton hidden",
			"UnHideRewardedVideoButton1", "rewardedVideoButton1 shown",
			"HideRewardedVideoButton1", "rewardedVideoButton1 hidden",
		};
		// steps holds pairs: a ControlsManager method with any argument, then the lines that call
		// must print.
		for (int i = 0; i < steps.Length; i += 2) {
			Assert.Equal (steps [i + 1], Step ("ControlsManager." + steps [i]));
		}
	}

	[Fact]
	public void PauseAndResume ()
	{
		GamePlay<GameManager> ();
		// Pausing is expected to show the reward button on the pause panel; time scale prints
		// first because it changes to 0.
		Assert.Equal ("time scale 0|sound buttonSound played|sound gamePlaySound stopped|pausePanel shown|rewardedVideoButton1 shown", Step ("GameManager.Pause"));
		Assert.Equal (CurrentScreen.LevelPaused, AdsManager.Instance.screen);
		Assert.Equal ("time scale 1|sound buttonSound played|sound gamePlaySound played|pausePanel hidden", Step ("GameManager.Resume"));
		Assert.Equal (CurrentScreen.GamePlay, AdsManager.Instance.screen);
		GameConstants.tutorialCompleted = true;
		Host.Run ("GameManager.Pause");
		// With the tutorial completed, Resume still sets time scale back to 1 first.
		Assert.StartsWith ("time scale 1|", Step ("GameManager.Resume"));
	}

	[Theory]
	[InlineData ("Restart", "")]
	[InlineData ("RestartForPause", "ad: interstitial 5|stat: Level Restarted1|")]
	public void Restart (string method, string ads)
	{
		GamePlay<GameManager> ();
		Host.Run ("GameManager.Pause");
		// The game is paused first, so time scale goes from 0 back to 1 before scene 5 loads; only
		// RestartForPause shows an interstitial and logs a stat.
		Assert.Equal ("time scale 1|sound buttonSound played|" + ads + "scene 5 loaded|scene 5 holds none of these scripts", Step ("GameManager." + method));
	}

	[Theory]
	[InlineData ("LoadMainMenu", "LevelManager.LevelFailed")]
	[InlineData ("LoadMainMenuForPause", "GameManager.Pause")]
	public void MainMenuFromGamePlay (string method, string stop)
	{
		GamePlay<GameManager> ();
		// LevelFailed or Pause stops time first, so both routes print time scale 1 before going to
		// scene 2.
		Host.Run (stop);
		Assert.Equal ("time scale 1|sound buttonSound played|scene 2 loaded|scene 2 holds none of these scripts", Step ("GameManager." + method));
	}

	[Fact]
	public void NextLevel ()
	{
		GamePlay<GameManager> ();
		Host.Run ("GameManager.Pause");
		Assert.Equal ("sound buttonSound played|time scale 1|scene 5 loaded|scene 5 holds none of these scripts", Step ("GameManager.hookNextLevel"));
		// Selected level 1 is expected to advance to 2.
		Assert.Equal (2, GameConstants.selectedLevel);
	}

	[Fact]
	public void LevelCompleteAsksForARatingOnlyTheFirstTime ()
	{
		GamePlay<LevelManager> ();
		// While rateUsPanelShowed is unset, the first completion shows the rating panel and stops
		// time, without the complete panel or the ad.
		Assert.Equal ("rateUsPanal shown|sound gamePlaySound stopped|sound levelCompleteSound played|time scale 0", Step ("LevelManager.LevelComplete"));
		// The bool argument, converted from "true", leads on to the complete panel, interstitial 3
		// and the stat.
		Assert.Equal ("rateUsPanal hidden|sound gamePlaySound stopped|sound levelCompleteSound played|leveCompletePanal shown|ad: interstitial 3|stat: Level Completed 1|sound buttonSound played", Step ("LevelManager.DisableRateUsPanal true"));
		Assert.Equal (CurrentScreen.LevelComplete, AdsManager.Instance.screen);
		// The second completion skips the rating panel and prints no time scale or panel line,
		// since Engine.Change prints only a value that changes.
		Assert.Equal ("sound gamePlaySound stopped|sound levelCompleteSound played|ad: interstitial 3|stat: Level Completed 1", Step ("LevelManager.LevelComplete"));
	}

	[Fact]
	public void LevelElevenShowsTheNextLevelImage ()
	{
		GamePlay<LevelManager> ();
		// Marking the rating as shown skips that step, so completing level 11 shows nextLevelImage
		// at once.
		GameConstants.rateUsPanelShowed = true;
		GameConstants.selectedLevel = 11;
		Assert.Contains ("time scale 0|nextLevelImage shown|ad: interstitial 3", Step ("LevelManager.LevelComplete"));
	}

	[Fact]
	public void LevelFailedAndGameOver ()
	{
		GamePlay<LevelManager> ();
		Assert.Equal ("sound gamePlaySound stopped|sound levelFailedSound played|time scale 0|leveFailedPanal shown|ad: interstitial 4|stat: Level Failed 1", Step ("LevelManager.LevelFailed"));
		Assert.Equal (CurrentScreen.LevelFailed, AdsManager.Instance.screen);
		Assert.Equal ("gameOverPanel shown", Step ("LevelManager.GameOver"));
		Assert.Equal ("gameOverPanel hidden", Step ("LevelManager.HideGameOver"));
	}

	[Fact]
	public void RewardedVideoRewardsOncePerBinding ()
	{
		ObjectivesManager objectives = GamePlay<ObjectivesManager> ();
		Host.Run ("ControlsManager.UnHideRewardedVideoButton");
		// Bound twice, the bullet reward runs twice for one video: 2 × rewardBullets 10 = 20.
		Host.Run ("AdsManager.BindReward 1");
		Host.Run ("AdsManager.BindReward 1");
		Assert.Equal ("ad: rewarded video 0 watched|rewardedVideoButton hidden", Step ("AdsManager.ShowRewardedVideo 0"));
		Assert.Equal (20, objectives.bulletsCount);
		Host.Run ("AdsManager.UnBindReward 1");
		// Unbinding twice removes both bindings, so video 1 below leaves bulletsCount at 20 and
		// sets the two reward flags instead.
		Host.Run ("AdsManager.UnBindReward 1");
		Host.Run ("AdsManager.BindReward 0");
		// Pause shows rewardedVideoButton1, which the reward then hides.
		Host.Run ("GameManager.Pause");
		Assert.Equal ("ad: rewarded video 1 watched|rewardedVideoButton1 hidden", Step ("AdsManager.ShowRewardedVideo 1"));
		Assert.Equal (20, objectives.bulletsCount);
		Assert.True (GameConstants.rewardedVideo && GameConstants.getRewardChecked);
	}

	[Fact]
	public void InterstitialsAndBanners ()
	{
		Host.Start (RuntimePlatform.Android);
		Assert.Equal ("ad: interstitial 1", Step ("AdsManager.ShowAdd 1"));
		Assert.Equal ("ad: banner 0 shown", Step ("AdsManager.ShowBanner 0"));
		Assert.Equal ("ad: banner hidden", Step ("AdsManager.HideBanner"));
		// With RemoveAds set to 1, ShowAdd and ShowBanner are expected to print nothing, while
		// ShowAdd1 still shows its interstitial.
		PlayerPrefs.SetInt ("RemoveAds", 1);
		Assert.Equal ("", Step ("AdsManager.ShowAdd 1"));
		Assert.Equal ("", Step ("AdsManager.ShowBanner 0"));
		Assert.Equal ("ad: interstitial 1", Step ("AdsManager.ShowAdd1 1"));
	}

	[Fact]
	public void RateUsAndMoreApps ()
	{
		GamePlay<GameManager> ();
		Assert.Equal ("sound buttonSound played|URL opened: " + ConsoliAds.Instance.RateUsURL (), Step ("GameManager.hookLoadRateUs"));
		Assert.Equal ("URL opened: " + ConsoliAds.Instance.MoreFunURL (), Step ("AdsManager.OpenMoreAppsLink"));
	}

	[Fact]
	public void OffDeviceOnlyTheBannerReachesTheSdk ()
	{
		// On LinuxPlayer the pause still shows the reward button, yet none of the calls below may
		// print an ad, stat or URL line.
		ControlsManager controls = GamePlay<ControlsManager> (RuntimePlatform.LinuxPlayer);
		Host.Run ("GameManager.Pause");
		Assert.True (controls.rewardedVideoButton1.activeInHierarchy);
		GameConstants.rateUsPanelShowed = true;
		Host.Run ("LevelManager.LevelComplete");
		Host.Run ("LevelManager.LevelFailed");
		foreach (string command in new [] { "ShowAdd 1", "ShowAdd1 1", "HideBanner", "ShowRewardedVideo 0", "OpenRateUsLink", "OpenMoreAppsLink", "ShowStat x" }) {
			Host.Run ("AdsManager." + command);
		}
		// This regular expression is matched against everything the test printed; ShowBanner is
		// the only call expected to reach the ad class, and both availability checks still return
		// true.
		Assert.DoesNotMatch ("ad:|stat:|URL", Printed ());
		Assert.Equal ("ad: banner 0 shown", Step ("AdsManager.ShowBanner 0"));
		Assert.True (AdsManager.Instance.RewardedVideoAvaible (0) && AdsManager.Instance.InterstitialAvaible (0));
	}

	[Theory]
	[InlineData (false, "stat: Game Quit with Current Screen: LevelSelection")]
	[InlineData (true, "stat: Game Quit with Current Level: 1 Current Screen: LevelSelection")]
	public void AnalyticsAndQuit (bool mainMenuAdd, string quitStat)
	{
		Host.Start (RuntimePlatform.Android);
		Assert.Equal ("stat: Level", Step ("AdsManager.ShowStat Level"));
		// MainMenuAdd decides whether the quit stat includes the current level; Engine.Quit sends
		// OnApplicationQuit as leaving the program would.
		GameConstants.MainMenuAdd = mainMenuAdd;
		Engine.Quit ();
		Assert.EndsWith (quitStat, Printed ());
	}
}
