// Stand-in for the ad network, not the real thing: nothing is fetched or drawn. An ad loads at once and
// prints a line when it is shown or hidden; a test's own call (Ad.failToLoad = true) makes loading fail.
using System;

namespace Ads
{
	public enum AdFormat { Banner, Interstitial, RewardedVideo }

	public class Ad
	{
		public static bool failToLoad;

		readonly AdFormat format;

		public Ad(AdFormat format)
		{
			this.format = format;
		}

		public bool IsLoaded { get; private set; }
		public bool HasFailed { get; private set; }

		/// <summary>Raised when the player has watched a rewarded video to its end.</summary>
		public event Action OnRewarded;

		public void Load()
		{
			IsLoaded = !failToLoad;
			HasFailed = failToLoad;
			if (HasFailed) Console.WriteLine("[Ads] " + format + " failed to load");
		}

		public void Show()
		{
			if (!IsLoaded) return;
			Console.WriteLine("[Ads] " + format + " shown");
			OnRewarded?.Invoke();
		}

		public void Hide()
		{
			if (IsLoaded) Console.WriteLine("[Ads] " + format + " hidden");
		}
	}
}
