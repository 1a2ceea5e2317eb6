/*
 * Drives the level-selection screen. Each Levels entry wraps the locked, clickable and selected
 * overlays of one button. LevelSelectionManager unlocks buttons from the completed-levels pref,
 * tracks the current selection and loads the chosen level. Selection writes
 * GameConstants.selectedLevel, which Start resets to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Levels
{
	public GameObject locked;
	public GameObject click;
	public GameObject selected;

	public void MakeUnlocked ()
	{
		locked.SetActive (false);
		click.SetActive (true);
	}

	public void MakeSelected ()
	{
		selected.SetActive (true);
	}

	public void MakeUnSelected ()
	{
		selected.SetActive (false);
	}
}

public class LevelSelectionManager : MonoBehaviour
{
	public AudioSource buttonClick;
	public GameObject loadingImage;

	public GameObject audioListner;

	public Levels[] levels;
	private int lastSelectedLevel;

	public GameObject playButton;

	private bool levelLocked;
	private bool levelBeingLoaded;

	private int index;

	void Start ()
	{
		PlayerPrefs.SetInt (GameConstants.completedLevels, 10);

		lastSelectedLevel = 1;
		index = PlayerPrefs.GetInt (GameConstants.completedLevels);
		// When index isn't 11, entries 0 through index are unlocked, so index 10 unlocks 11
		// buttons. At 11, only entries 0 to 10 are unlocked, so levels needs at least index+1
		// entries.
		if (index != 11) {
			for (int i = 0; i <= index; i++) {
				levels [i].MakeUnlocked ();
			}
		} else {
			for (int i = 0; i < index; i++) {
				levels [i].MakeUnlocked ();
			}
		}
		SetVolume ();

		GameConstants.selectedLevel = 1;
		if (AdsManager.Instance) {
			AdsManager.Instance.screen = CurrentScreen.LevelSelection;
			AdsManager.Instance.ShowAdd (2);
			AdsManager.Instance.ShowStat ("Selection Scene");
		}
	}

	public void PlayButtonSound ()
	{
		buttonClick.Play ();
	}

	void SetVolume ()
	{
		if (PlayerPrefs.GetInt (GameConstants.volume) == 0) {
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = 1;
		}
	}

	/// <summary>
	/// Once a level load has started, levelBeingLoaded blocks the Escape shortcut back to scene 2.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !levelBeingLoaded) {
			buttonClick.Play ();
			Application.LoadLevel (2);
		}
	}

	public void BackToMainMenu ()
	{
		buttonClick.Play ();
		SceneManager.LoadSceneAsync (2);
	}

	public void GoToGamePlay ()
    {
		buttonClick.Play ();
		levelBeingLoaded = true;
		SceneManager.LoadScene (4);
	}

	public void LoadGamePlay ()
	{
		buttonClick.Play ();
		loadingImage.SetActive (true);
		levelBeingLoaded = true;

		if (AdsManager.Instance) {
			AdsManager.Instance.HideBanner ();
		}
	}

	/// <summary>
	/// Level numbers are 1-based and the array is 0-based. Choosing level 3 after level 1 unselects
	/// levels[0] and selects levels[2].
	/// </summary>
	public void LevelSelected (int levelIndex)
	{
		buttonClick.Play ();
		playButton.SetActive (true);

		levels [lastSelectedLevel - 1].MakeUnSelected ();
		levels [levelIndex - 1].MakeSelected ();

		GameConstants.selectedLevel = levelIndex;
		lastSelectedLevel = GameConstants.selectedLevel;
	}
}
