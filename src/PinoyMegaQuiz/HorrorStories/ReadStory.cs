/*
 * Shows one story page at a time with fades and ads. StorySelection sets story, currentPage and
 * adCounter, then calls ShowPage. After that, Next and Back move the page index and run FadeInOut,
 * which fades out, calls ShowPage, fades back in, and then checks the one-time middle-page and
 * last-page interstitials. The banner shows while this object is enabled and hides when it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using Calvevia.Games.PinoyMegaQuiz2;

namespace Calvevia.Games.PinoyMegaQuiz.HorrorStories{
	public class ReadStory: MonoBehaviour
	{
		[SerializeField]
		Button btnNext;
		[SerializeField]
		Button btnBack;
		[SerializeField]
		TextMeshProUGUI paragraphContainer;
		[SerializeField]
		TextMeshProUGUI title;
		[SerializeField]
		CanvasGroup contents;
		[SerializeField]
		CanvasGroup bg1;

		public Story story {
			get;
			set;
		}
		public int currentPage { get; set; }
		public int adCounter { get; set; }

		AdManager adManager;

		/// <summary>
		/// Adjusts the controls.
		/// </summary>
		public void AdjustControls() {
			RectTransform rt = ((RectTransform)btnNext.transform.parent);
			Vector3 pos = rt.anchoredPosition3D;
			pos.y = 150;
			rt.anchoredPosition3D = pos;
		}

		/// <summary>
		/// OnEnable can run before Start, so the AdManager is also fetched here. The banner is
		/// requested while none has loaded, and only shown after that.
		/// </summary>
		void OnEnable() {
			if (adManager == null) {
				adManager = GetComponent<AdManager> ();
			}
			if (!adManager.hasBannerLoaded) {
				adManager.RequestBanner ();
			} else {
				adManager.ShowBanner (true);
			}
		}

		void OnDisable() {
			adManager.ShowBanner (false);
		}

		// Use this for initialization
		void Start () {
			adCounter = 0;
			adManager = GetComponent<AdManager> ();
			btnNext.onClick.AddListener (() => {
				NextPage ();
			});
			btnBack.onClick.AddListener (() => {
				PreviousPage ();
			});
		}

		/// <summary>
		/// Shows the page.
		/// </summary>
		public void ShowPage() {

			if (!gameObject.activeInHierarchy) { gameObject.SetActive(true); }

			// Page 0 is tested first, so it always gets the title and Next but no Back. The last
			// page hides Next.
			if (currentPage == 0) {

				btnNext.gameObject.SetActive (true);
				btnBack.gameObject.SetActive (false);
				title.gameObject.SetActive(true);
				title.text = story.name;

			} else if (currentPage == (story.pages.Count - 1)) {
				
				title.gameObject.SetActive(false);
				btnBack.gameObject.SetActive (true);
				btnNext.gameObject.SetActive (false);

			} else {

				btnBack.gameObject.SetActive (true);
				btnNext.gameObject.SetActive (true);
				title.gameObject.SetActive(false);
			}

			paragraphContainer.text = "   " + story.pages [currentPage];

			// Every eighth ShowPage call shows an interstitial. ShowStory resets the count to 0,
			// so the first page is call 1, and the eighth page viewed, forward or back, triggers
			// the ad.
			adCounter++;
			if (adCounter == 8) {
				adCounter = 0;
				adManager.StartCoroutine (adManager.ShowInterstitial ());
			}
		}

		/// <summary>
		/// Fades the in out.
		/// </summary>
		/// <returns>The in out.</returns>
		IEnumerator FadeInOut() {
			contents.alpha = 1;

			btnBack.interactable = false;
			btnNext.interactable = false;

			// Each fixed step moves the alphas by the fixed step length, so each fade lasts about
			// one second while bg1 cross-fades the other way.
			while(contents.alpha > 0) {
				contents.alpha -= Time.fixedDeltaTime;
				bg1.alpha += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate ();
			}

			yield return new WaitForSeconds (0.12f);

			ShowPage();

			while(contents.alpha < 1) {
				contents.alpha += Time.fixedDeltaTime;
				bg1.alpha -= Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate ();
			}

			btnBack.interactable = true;
			btnNext.interactable = true;

			// This uses integer division, so both 6 and 7 pages give a middle index of 3.
			// StorySelection.ShowStory resets both PlayerPrefs flags to 0, so each of these ads
			// plays at most once per opened story.
			int middlePage = (story.pages.Count / 2);

			if (PlayerPrefs.GetInt ("ShowAdsOnMiddlePage") == 0 && (currentPage == middlePage)) {
				PlayerPrefs.SetInt ("ShowAdsOnMiddlePage", 1);
				adManager.StartCoroutine (adManager.ShowInterstitial ());
			}

			if (PlayerPrefs.GetInt ("ShowAdsOnLastPage") == 0 && currentPage == (story.pages.Count - 1)) {
				PlayerPrefs.SetInt ("ShowAdsOnLastPage", 1);
				adManager.StartCoroutine (adManager.ShowInterstitial ());
			}
		}

		/// <summary>
		/// Nexts the page.
		/// </summary>
		void NextPage() {
			if (currentPage < (story.pages.Count - 1)) {
				currentPage++;
				// A fade still running is stopped first, so two fades never change the same alphas
				// at once.
				StopAllCoroutines ();
				StartCoroutine (FadeInOut ());
			}
		}

		/// <summary>
		/// Previouses the page.
		/// </summary>
		void PreviousPage() {
			if (currentPage > 0) {
				currentPage--;
				StopAllCoroutines ();
				StartCoroutine (FadeInOut ());
			}
		}
	}
}
