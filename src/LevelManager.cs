/*
 * Ends a level on completion or failure: it stops gameplay audio, freezes time, shows the matching
 * panel, shows an interstitial and logs a stat through AdsManager. The first completion per run
 * detours through the rate-us panel. Closing that panel finishes the completion and sets
 * GameConstants.rateUsPanelShowed, so later completions go straight to the result panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
	public SoundManager soundManager;
	public GameObject rateUsPanal;
	public GameObject leveCompletePanal;
	public GameObject leveFailedPanal;
	public GameObject nextLevelImage;
	public GameObject gameOverPanel;

	/// <summary>
	/// Passing false lets callers close the panel without the click sound.
	/// </summary>
	public void DisableRateUsPanal (bool playButtonSound)
	{
		rateUsPanal.SetActive (false);
		LevelCompleteAction ();
		if (playButtonSound) {
			soundManager.playButtonSound ();
		}
		GameConstants.rateUsPanelShowed = true;
	}

	public void EnableRateUsPanal ()
	{
		rateUsPanal.SetActive (true);
		soundManager.StopGamePlaySound ();
		soundManager.PlayLevelCompleteSound ();
		Time.timeScale = 0;
	}

	public void LevelComplete ()
	{
		if (GameConstants.rateUsPanelShowed == false) {
			// Invoke looks methods up by name, which lets it reach the private
			// LevelCompleteAction. Renaming either target breaks the call without a compile error.
			Invoke ("EnableRateUsPanal", 0f);
		} else {
			Invoke ("LevelCompleteAction", 0f);
		}
	}

	public void GameOver ()
	{
		gameOverPanel.SetActive (true);
	}

	public void HideGameOver ()
	{
		gameOverPanel.SetActive (false);
	}

	private void LevelCompleteAction ()
	{
		soundManager.StopGamePlaySound ();
		soundManager.PlayLevelCompleteSound ();
		Time.timeScale = 0;
		// Level 11 shows nextLevelImage instead of the normal complete panel.
		if (GameConstants.selectedLevel == 11) {
			nextLevelImage.SetActive (true);
		} else {
			leveCompletePanal.SetActive (true);
		}
		// Completion uses interstitial index 3, and failure uses index 4.
		if (AdsManager.Instance) {
			AdsManager.Instance.screen = CurrentScreen.LevelComplete;
			AdsManager.Instance.ShowAdd (3);
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance) {
				AdsManager.Instance.ShowStat ("Level Completed " + GameConstants.selectedLevel);
			}
		}
	}

	public void LevelFailed ()
	{
		Invoke ("LevelFailedAction", 0f);
	}

	private void LevelFailedAction ()
	{
		soundManager.StopGamePlaySound ();
		soundManager.PlayLevelFailedSound ();
		Time.timeScale = 0;
		leveFailedPanal.SetActive (true);
		if (AdsManager.Instance) {
			AdsManager.Instance.screen = CurrentScreen.LevelFailed;
			AdsManager.Instance.ShowAdd (4);
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (AdsManager.Instance) {
				AdsManager.Instance.ShowStat ("Level Failed " + GameConstants.selectedLevel);
			}
		}
	}
}
