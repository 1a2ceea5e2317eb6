using UnityEngine;

/// <summary>
/// Gives the rewards that AdsManager hands on when a rewarded video finishes.
/// </summary>
public class ObjectivesManager : MonoBehaviour
{
	public int rewardBullets;
	public int bulletsCount;

	/// <summary>
	/// Rewarded video 0: the reward is marked earned and the pause panel's reward button hides.
	/// </summary>
	public void GetReward ()
	{
		GameConstants.rewardedVideo = true;
		GameConstants.getRewardChecked = true;
		ControlsManager.Instance.HideRewardedVideoButton1 ();
	}

	/// <summary>
	/// Rewarded video 1: adds rewardBullets to the bullet count and hides the HUD's reward button.
	/// </summary>
	public void GetRewardBullets ()
	{
		bulletsCount += rewardBullets;
		ControlsManager.Instance.HideRewardedVideoButton ();
	}
}
