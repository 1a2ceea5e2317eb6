/*
 * Holds the in-level HUD: the pause button, player controls, objective, wave and tutorial
 * dialogues, and rewarded-video buttons, each toggled by a paired show/hide method. The active
 * control scheme lives in the static string GameConstants.controls. Start maps that string to
 * controlIndex and caches the Arrow, Tilt and Brake objects, and CheckControls then activates the
 * matching set. ChangeControls cycles the scheme and re-runs CheckControls, so other code can
 * switch controls by setting the string and calling CheckControls.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ControlsManager : MonoBehaviour
{
	private static ControlsManager _instance;

	public GameObject pauseButton;
	public GameObject playerContols;
	public GameObject objectiveDialogue;
	public GameObject currentObjectiveDialogue;
	public GameObject rewardedVideoButton;
	public GameObject rewardedVideoButton1;
	public GameObject[] tutorialControls;
	public GameObject[] tutorialDialogues;

	private Text zombieCountText;
	private Text bulletsCountText;
	public GameObject waveDialogue;
	private Text waveText;

	private GameObject Arrow;
	private GameObject Tilt;
	private GameObject Brake;

	public GameObject switchArrow;
	public GameObject switchTilt;

	public GameObject tiltInputControls;

	private int controlIndex;

	private GameObject item;

	/// <summary>
	/// Unlike Awake, this lazy lookup does not mark the found object to survive scene loads.
	/// </summary>
	public static ControlsManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ControlsManager> ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first instance is kept across scene loads, and later copies are destroyed.
	/// </summary>
	private void Awake ()
	{
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} else if (_instance != this) {
			Destroy (gameObject);
		}
	}

	public void DeActiveAllTutorialDialogue ()
	{
		for (int i = 0; i < tutorialDialogues.Length; i++) {
			tutorialDialogues [i].SetActive (false);
		}
	}

	/// <summary>
	/// The index must be within tutorialDialogues, and an out-of-range index throws.
	/// </summary>
	public void ActiveTutorialDialogue (int dialogueIndex)
	{
		tutorialDialogues [dialogueIndex].SetActive (true);
	}

	public void DeActiveTutorialDialogue (int dialogueIndex)
	{
		tutorialDialogues [dialogueIndex].SetActive (false);
	}

	public void DeActiveAllTutorialControls ()
	{
		for (int i = 0; i < tutorialControls.Length; i++) {
			tutorialControls [i].SetActive (false);
		}
	}

	public void ActiveTutorialControls (int tutorialControlIndex)
	{
		tutorialControls [tutorialControlIndex].SetActive (true);
	}

	/// <summary>
	/// Resets the zombie counters each time it runs. The tag lookups only find active objects, so
	/// Arrow, Tilt and Brake must be active when Start runs. Afterwards CheckControls toggles the
	/// cached references. Any scheme other than Arrow or Tilt leaves controlIndex at 0.
	/// </summary>
	void Start ()
	{
		GameConstants.currentZombieCount = 0;
		GameConstants.totalZombieCount = 0;
		if (GameConstants.controls == "Arrow") {
			controlIndex = 0;
		} else if (GameConstants.controls == "Tilt") {
			controlIndex = 1;
		}

		Arrow = GameObject.FindGameObjectWithTag ("Arrow");
		Tilt = GameObject.FindGameObjectWithTag ("Tilt");
		Brake = GameObject.FindGameObjectWithTag ("Brake");
		CheckControls ();
	}

	void UpdateZombieCount ()
	{
		zombieCountText.text = string.Empty;
		zombieCountText.text = GameConstants.currentZombieCount + " /" + GameConstants.totalZombieCount;
	}

	public void UnHideRewardedVideoButton ()
	{
		rewardedVideoButton.SetActive (true);
	}

	public void HideRewardedVideoButton ()
	{
		rewardedVideoButton.SetActive (false);
	}

	public void UnHideRewardedVideoButton1 ()
	{
		rewardedVideoButton1.SetActive (true);
	}

	public void HideRewardedVideoButton1 ()
	{
		rewardedVideoButton1.SetActive (false);
	}

	/// <summary>
	/// The dialogue is activated before the Text lookup because GetComponentInChildren skips
	/// inactive objects by default.
	/// </summary>
	public void UnHideWaveDialogue ()
	{
		waveDialogue.SetActive (true);
		waveText = waveDialogue.GetComponentInChildren<Text> ();
		waveText.text = string.Empty;
		waveText.text = GameConstants.waveText;
	}

	public void HideWaveDialogue ()
	{
		waveDialogue.SetActive (false);
	}

	public void UnHideObjectiveDialogue ()
	{
		objectiveDialogue.SetActive (true);
	}

	public void HideObjectiveDialogue ()
	{
		objectiveDialogue.SetActive (false);
	}

	public void UnHideCurrentObjective ()
	{
		currentObjectiveDialogue.SetActive (true);
	}

	public void HideCurrentObjective ()
	{
		currentObjectiveDialogue.SetActive (false);
	}

	public void UnHidePause ()
	{
		pauseButton.SetActive (true);
	}

	public void HidePause ()
	{
		pauseButton.SetActive (false);
	}

	public void HidePlayerControls ()
	{
		playerContols.SetActive (false);
	}

	public void UnHidePlayerControls ()
	{
		playerContols.SetActive (true);
	}

	/// <summary>
	/// Only "Arrow" and "Tilt" change anything, and "Steering", set by SelectSteering, leaves every
	/// object as it was.
	/// </summary>
	public void CheckControls ()
	{
		if (GameConstants.controls == "Arrow") {
			switchArrow.SetActive (true);
			switchTilt.SetActive (false);
			Arrow.SetActive (true);
			Tilt.SetActive (false);
			Brake.SetActive (true);
			tiltInputControls.SetActive (false);
		} else if (GameConstants.controls == "Tilt") {
			switchArrow.SetActive (false);
			switchTilt.SetActive (true);
			Arrow.SetActive (false);
			Tilt.SetActive (true);
			Brake.SetActive (false);
			tiltInputControls.SetActive (true);
		}
	}

	public void SelectSteering ()
	{
		GameConstants.controls = "Steering";
	}

	public void SelectArrow ()
	{
		GameConstants.controls = "Arrow";
	}

	public void SelectTilt ()
	{
		GameConstants.controls = "Tilt";
	}

	/// <summary>
	/// Toggles between the two schemes, so 0 becomes 1 (Tilt) and 1 becomes 0 (Arrow).
	/// </summary>
	public void ChangeControls ()
	{
		controlIndex = (controlIndex + 1) % 2;
		if (controlIndex == 0) {
			GameConstants.controls = "Arrow";
		} else if (controlIndex == 1) {
			GameConstants.controls = "Tilt";
		}
		CheckControls ();
	}
}
