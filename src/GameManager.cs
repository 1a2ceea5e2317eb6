/*
 * Handles in-level menu buttons: pause and resume, restart, next level, rate-us and returning to
 * the main menu. Every scene change first sets Time.timeScale back to 1, because the paused value
 * would otherwise carry into the loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
	public GameObject pausePanel;
	public SoundManager soundManager;
	public static bool levelFailed = true;
	public ControlsManager controlsManager;

	public void LoadMainMenu ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
		SceneManager.LoadScene (2);
	}

	public void LoadMainMenuForPause ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
		SceneManager.LoadScene (2);
	}

	/// <summary>
	/// Time is frozen before the pause panel shows. The second rewarded button appears when
	/// rewarded video 0 or interstitial 5 is ready, and off mobile it always appears.
	/// </summary>
	public void Pause ()
	{
		Time.timeScale = 0;
		soundManager.playButtonSound ();
		soundManager.StopGamePlaySound ();
		pausePanel.SetActive (true);
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance.RewardedVideoAvaible (0) || AdsManager.Instance.InterstitialAvaible (5)) {
				controlsManager.UnHideRewardedVideoButton1 ();
			}
		} else {
			controlsManager.UnHideRewardedVideoButton1 ();
		}

		if (AdsManager.Instance) {
			AdsManager.Instance.screen = CurrentScreen.LevelPaused;
		}
	}

	public void Resume ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
		soundManager.PlayGamePlaySound ();
		pausePanel.SetActive (false);

		if (AdsManager.Instance) {
			AdsManager.Instance.screen = CurrentScreen.GamePlay;
		}
	}

	public void RestartForPause ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
		SceneManager.LoadScene (5);

		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAdd (5);
			// There is no separator before the level number, so level 3 logs "Level Restarted3".
			AdsManager.Instance.ShowStat ("Level Restarted" + GameConstants.selectedLevel);
		}
	}

	public void Restart ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
		SceneManager.LoadScene (5);
	}

	public void hookLoadRateUs ()
	{
		soundManager.playButtonSound ();
		if (AdsManager.Instance) {
			AdsManager.Instance.OpenRateUsLink ();
		}
	}

	/// <summary>
	/// The level number is raised before the reload, so selectedLevel already holds the next level
	/// when scene 5 loads.
	/// </summary>
	public void hookNextLevel ()
	{
		soundManager.playButtonSound ();
		Time.timeScale = 1;
		GameConstants.selectedLevel++;
		SceneManager.LoadScene (5);
	}
}
