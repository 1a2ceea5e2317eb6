// Stand-in for the ConsoliAds ad SDK, not the SDK: it prints the ad it would show, each ad is ready,
// and a rewarded video plays to its end at once. The store links are the ones it is set up with.
using System;

public class ConsoliAds
{
	public static Action onRewardedVideoAdCompletedEvent;

	public static ConsoliAds Instance { get; } = new ConsoliAds ();

	public string rateUsURL;
	public string moreFunURL;

	public void ShowInterstitial (int sceneIndex) => Console.WriteLine ("ad: interstitial " + sceneIndex);

	public void ShowRewardedVideo (int sceneIndex)
	{
		Console.WriteLine ("ad: rewarded video " + sceneIndex + " watched");
		onRewardedVideoAdCompletedEvent?.Invoke ();
	}

	public bool IsRewardedVideoAvailable (int sceneIndex) => true;

	public bool IsInterstitialAvailable (int sceneIndex) => true;

	public void ShowBanner (int sceneIndex) => Console.WriteLine ("ad: banner " + sceneIndex + " shown");

	public void HideBanner () => Console.WriteLine ("ad: banner hidden");

	public string RateUsURL () => rateUsURL;

	public string MoreFunURL () => moreFunURL;
}
