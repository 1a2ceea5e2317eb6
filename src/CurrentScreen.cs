/// <summary>
/// The screen the player is on, kept in AdsManager.screen for the quit stat.
/// </summary>
public enum CurrentScreen
{
	GamePlay,
	LevelPaused,
	LevelComplete,
	LevelFailed,
	LevelSelection
}
