using UnityEngine;

/// <summary>
/// Each sound plays from its own AudioSource, set in the inspector.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioSource buttonSound;
	public AudioSource gamePlaySound;
	public AudioSource levelCompleteSound;
	public AudioSource levelFailedSound;

	public void playButtonSound ()
	{
		buttonSound.Play ();
	}

	public void PlayGamePlaySound ()
	{
		gamePlaySound.Play ();
	}

	public void StopGamePlaySound ()
	{
		gamePlaySound.Stop ();
	}

	public void PlayLevelCompleteSound ()
	{
		levelCompleteSound.Play ();
	}

	public void PlayLevelFailedSound ()
	{
		levelFailedSound.Play ();
	}
}
