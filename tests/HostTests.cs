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
	static readonly (FieldInfo, object)[] constants = typeof (GameConstants).GetFields ().Where (f => f.IsStatic).Select (f => (f, f.GetValue (null))).ToArray ();
	readonly StringWriter output = new StringWriter ();

	public HostTests ()
	{
		Engine.Reset ();
		foreach ((FieldInfo field, object value) in constants) {
			field.SetValue (null, value);
		}
		ConsoliAds.onRewardedVideoAdCompletedEvent = null;
		Console.SetOut (output);
	}

	static T Live<T> () => Engine.Components<T> (false).First ();

	/// <summary>
	/// What one command printed, a line each, joined by "|".
	/// </summary>
	string Step (string command)
	{
		int from = output.ToString ().Length;
		Host.Run (command);
		return string.Join ("|", output.ToString ().Substring (from).Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void StartOpensLevelSelectionThenGamePlay ()
	{
		Host.Start (RuntimePlatform.Android);
		LevelSelectionManager selection = Live<LevelSelectionManager> ();
		Assert.All (selection.levels, level => Assert.True (level.click.activeInHierarchy && !level.locked.activeInHierarchy));
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal (CurrentScreen.LevelSelection, AdsManager.Instance.screen);
		Assert.Contains ("ad: interstitial 2" + Environment.NewLine + "stat: Selection Scene", output.ToString ());

		Assert.Equal ("sound buttonClick played|playButton shown|level3 selected shown", Step ("LevelSelectionManager.LevelSelected 3"));
		Assert.Equal (3, GameConstants.selectedLevel);

		Assert.StartsWith ("sound buttonClick played|scene 4 loaded", Step ("LevelSelectionManager.GoToGamePlay"));
		Assert.Same (Live<ObjectivesManager> (), AdsManager.Instance.levelObjManager);
		Engine.Frame ();
		ControlsManager controls = Live<ControlsManager> ();
		Assert.True (controls.switchArrow.activeInHierarchy && !controls.switchTilt.activeInHierarchy && !controls.tiltInputControls.activeInHierarchy);
		Assert.Equal ("player", GameConstants.player.name);
	}
}
