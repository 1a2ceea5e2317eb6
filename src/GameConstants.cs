using UnityEngine;

/// <summary>
/// Shared state is kept in statics. They outlive scene loads and keep their last values until code
/// resets them.
/// </summary>
public class GameConstants : MonoBehaviour
{
	public static bool tutorialCompleted;
	public static bool infoPanalShowed;

	public static GameObject carSide; //car car on sides
	public static GameObject carSideCompanion; //car for companion on sides
	public static int companionNo;
	public static int playerNo;
	public static bool companionUsing;

	public static bool MainMenuAddShowdOnce = false;
	public static bool MainMenuAdd;
	//ObjectiveText
	public static int objectiveTextNo = 0;//ObjectiveText PlayerPrefs Key

	//LevelFailedText
	public static int levelFailedTextNo = 0;//LevelFailedText PlayerPrefs Key

	//LevelObjectiveText
	public static int levelObjectiveTextNo = 0;//LevelObjectiveText PlayerPrefs Key

	public static bool blast; //blast event for drums
	public static bool plant; //plant event for drums
	public static bool enemyCarHit; //Robert Car express
	public static bool informationGot; //Friends talking property
	public static bool carHitRobertCar; //friend talking about when we hit robert car

	//for level three missing witness
	public static bool inRange;
	public static bool clearPlayerInRange;
	public static int punchCounter;

	//for rating us in level complete panal
	public static bool rateUsPanelShowed;

	//for level ten plant bombs
	public static int plantBombCounter;

	//Reward checked For ReActivating Buttns and all
	public static bool getRewardChecked;
	public static string controls = "Arrow";
	public static string vehicle = "Car";
	public static int selectedLevel = 1;
	public static string gameMode = "Career";
	public static string dayMode = "Night";
	public static int vehicleNo = 1;
	public static string waveText = string.Empty;
	public static bool adsRemoved = false;
	public static bool shouted;
	public static int toPlantBombsNo = 3;
	public static GameObject player;
    public GameObject playerCharacter;


	//Play Checks
	public static string completedLevels = "CompletedLevels";
	public static string qualityLevel = "QualityLevel";
	public static string resolutionLevel = "ResolutionLevel";
	public static string gameStarted = "GameStarted";
	public static string volume = "Volume";

	public static bool culpritDetected = false;

	public static bool rewardedVideo = false;

	public static int currentZombieCount = 0;
	public static int totalZombieCount = 0;

    /// <summary>
    /// Publishes the inspector's playerCharacter into the static player, so other scripts can read
    /// it from their own Start.
    /// </summary>
    private void Awake()
    {
		if (playerCharacter != null) {
            player = playerCharacter;
        }
	}

	/// <summary>
	/// Time.timeScale survives scene loads, and the pause and end screens set it to 0. Resetting it
	/// here unfreezes a freshly loaded scene.
	/// </summary>
	void Start ()
	{
		Time.timeScale = 1;
        if (playerCharacter != null)
        {
			if (player == null)
			{
				player = playerCharacter;
			}
        }
	}
}
