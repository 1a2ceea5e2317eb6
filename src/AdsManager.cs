/*
 * Wraps the ConsoliAds SDK and GA_Analytics logging behind one persistent object that other
 * managers reach through Instance. Nearly every call acts only on the iPhone or Android player.
 * Elsewhere the show calls do nothing and the availability checks return true. Rewarded-video
 * completion reaches levelObjManager through whichever handler BindReward attached to
 * ConsoliAds.onRewardedVideoAdCompletedEvent. Other managers set the screen field, and this class
 * reads it only for the quit stat.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public string gamePlaySceneName = string.Empty;
	public bool isUsingPriority;
	public ObjectivesManager levelObjManager;
	public CurrentScreen screen;

	private static AdsManager _instance;

	/// <summary>
	/// On quit, the stat includes the selected level only when MainMenuAdd is set.
	/// </summary>
	private void OnApplicationQuit ()
	{
		if (GameConstants.MainMenuAdd) {
			if (Instance) {
				Instance.ShowStat ("Game Quit with Current Level: " + GameConstants.selectedLevel + " Current Screen: " + Instance.screen);
			}
		} else {
			if (Instance) {
				Instance.ShowStat ("Game Quit with Current Screen: " + Instance.screen);
			}
		}
	}

	/// <summary>
	/// If Awake hasn't registered an instance, this finds one lazily and marks it to survive scene
	/// loads. It returns null when none exists, so callers test Instance first.
	/// </summary>
	public static AdsManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<AdsManager> ();
				if (_instance && _instance.gameObject) {
					DontDestroyOnLoad (_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first instance persists, and copies in later-loaded scenes destroy their own GameObject.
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

	void Start ()
	{

	}

	/// <summary>
	/// Only build index 4 is searched, and only while levelObjManager is unset. The lookup needs an
	/// active object tagged LevelObjManager.
	/// </summary>
	void OnLevelWasLoaded (int levelIndex)
	{
		if (levelIndex == 4) {
			if (levelObjManager == null) {
				GameObject LOManager = GameObject.FindGameObjectWithTag ("LevelObjManager");
				if (LOManager != null) {
					levelObjManager = LOManager.GetComponent<ObjectivesManager> ();
				}
			}
		}
	}

	public void ShowRewardedVideo (int rewardedVideoIndex)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			ConsoliAds.Instance.ShowRewardedVideo (rewardedVideoIndex);
		}
	}

	public bool RewardedVideoAvaible (int rewardedVideoIndex)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			return ConsoliAds.Instance.IsRewardedVideoAvailable (rewardedVideoIndex);
		} else {
			return true;
		}
	}

	public bool InterstitialAvaible (int interstitialIndex)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			return ConsoliAds.Instance.IsInterstitialAvailable (interstitialIndex);
		} else {
			return true;
		}
	}

	/// <summary>
	/// A stored RemoveAds value other than 0 suppresses interstitials, while ShowAdd1 below skips
	/// that check.
	/// </summary>
	public void ShowAdd (int addIndex)
	{
		if (PlayerPrefs.GetInt ("RemoveAds", 0) == 0) {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				ConsoliAds.Instance.ShowInterstitial (addIndex);
			}
		}
	}

	public void ShowAdd1 (int addIndex)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			ConsoliAds.Instance.ShowInterstitial (addIndex);
		}
	}

	/// <summary>
	/// Type 0 routes completion to GetReward, type 1 routes it to GetRewardBullets, and other
	/// values do nothing. Each call adds another subscription, so binding a type twice grants its
	/// reward twice per completed video until UnBindReward runs with the same type.
	/// </summary>
	public void BindReward (int rewardType)
	{
		if (rewardType == 0) {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				ConsoliAds.onRewardedVideoAdCompletedEvent += GetReward;
			}
		} else if (rewardType == 1) {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				ConsoliAds.onRewardedVideoAdCompletedEvent += GetRewardBullets;
			}
		}
	}

	private void GetReward ()
	{
		levelObjManager.GetReward ();
	}

	private void GetRewardBullets ()
	{
		levelObjManager.GetRewardBullets ();
	}

	public void UnBindReward (int rewardType)
	{
		if (rewardType == 0) {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				ConsoliAds.onRewardedVideoAdCompletedEvent -= GetReward;
			}
		} else if (rewardType == 1) {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				ConsoliAds.onRewardedVideoAdCompletedEvent -= GetRewardBullets;
			}
		}
	}

	public void ShowStat (string stat)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			GA_Analytics.LogScreen (stat);
		}
	}

	public void OpenRateUsLink ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
		}
	}

	public void OpenMoreAppsLink ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Application.OpenURL (ConsoliAds.Instance.MoreFunURL ());
		}
	}

	/// <summary>
	/// Only the RemoveAds pref gates this call, and there is no platform check.
	/// </summary>
	public void ShowBanner (int bannerIndex)
	{
		if (PlayerPrefs.GetInt ("RemoveAds", 0) == 0) {
			ConsoliAds.Instance.ShowBanner (bannerIndex);
		}
	}

	public void HideBanner ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			ConsoliAds.Instance.HideBanner ();
		}
	}
}
