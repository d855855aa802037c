// Stand-in for rewarded video ads: shows the ad and reports it watched.
using System;

public static class RewardedAds
{
	public static void Show(Action<bool> onFinished)
	{
		Console.WriteLine("[ad] rewarded ad shown");
		onFinished(true);
	}
}
