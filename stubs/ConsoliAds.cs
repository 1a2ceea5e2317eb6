// Stand-in for the ConsoliAds ad SDK, not the SDK: it prints the ad it would show, each ad is ready,
// and a rewarded video plays to its end at once. The store links are the ones it is set up with.
using System;

public class ConsoliAds
{
	public static Action onRewardedVideoAdCompletedEvent;

	public static ConsoliAds Instance { get; } = new ConsoliAds ();

	public string rateUsURL;
	public string moreFunURL;

	public void ShowInterstitial (int interstitialIndex) => Console.WriteLine ("ad: interstitial " + interstitialIndex);

	public void ShowRewardedVideo (int rewardedVideoIndex)
	{
		Console.WriteLine ("ad: rewarded video " + rewardedVideoIndex + " watched");
		onRewardedVideoAdCompletedEvent?.Invoke ();
	}

	public bool IsRewardedVideoAvailable (int rewardedVideoIndex) => true;

	public bool IsInterstitialAvailable (int interstitialIndex) => true;

	public void ShowBanner (int bannerIndex) => Console.WriteLine ("ad: banner " + bannerIndex + " shown");

	public void HideBanner () => Console.WriteLine ("ad: banner hidden");

	public string RateUsURL () => rateUsURL;

	public string MoreFunURL () => moreFunURL;
}
