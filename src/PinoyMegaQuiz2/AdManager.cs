using System.Collections;
using UnityEngine;
using Ads;
using Calvevia.Games.PinoyMegaQuiz.HorrorStories;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	/// <summary>
	/// Requests and shows the ads: the banner, the interstitials and the rewarded video that earns
	/// hints.
	/// </summary>
	public class AdManager : MonoBehaviour
	{
		Ad banner;

		public bool hasBannerLoaded { get { return banner != null && banner.IsLoaded; } }

		/// <summary>
		/// Asks for a banner and shows it once loaded. On the reader's object, the reader's controls
		/// are raised to make room for it.
		/// </summary>
		public void RequestBanner() {
			banner = new Ad(AdFormat.Banner);
			banner.Load();
			if (banner.IsLoaded) {
				banner.Show();
				ReadStory readStory = GetComponent<ReadStory>();
				if (readStory != null) {
					readStory.AdjustControls();
				}
			}
		}

		public void ShowBanner(bool show) {
			if (banner == null) {
				return;
			}
			if (show) {
				banner.Show();
			} else {
				banner.Hide();
			}
		}

		public IEnumerator ShowInterstitial() {
			Ad interstitial = new Ad(AdFormat.Interstitial);
			interstitial.Load();
			while (!interstitial.IsLoaded && !interstitial.HasFailed) {
				yield return null;
			}
			interstitial.Show();
		}

		/// <summary>
		/// A watched video gives back the 3 hints a new game starts with; when no video can be shown,
		/// the watch ad popup offers to try again.
		/// </summary>
		public void ShowRewardedVideo() {
			GameManager gameManager = GetComponent<GameManager>();
			Ad video = new Ad(AdFormat.RewardedVideo);
			video.Load();
			if (video.IsLoaded) {
				video.OnRewarded += () => {
					gameManager.EarnRewardedHint(3);
				};
				video.Show();
			} else {
				gameManager._popups.watchAd.ShowTryAgain();
			}
		}
	}
}
