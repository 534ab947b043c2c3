/*
 * Loads the "stories" resource and builds one StoryView per story under the first child. Back and
 * Next page through the views, with one view shown at a time. ShowStory resets the ad flags and
 * ReadStory's page state before showing page 0 of the chosen story. Show plays the panel animation
 * and sets ReadStory to the opposite state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Calvevia.Games.PinoyMegaQuiz.HorrorStories{
	public class StorySelection: MonoBehaviour
	{
		List<StoryView> storyViews;
		Stories dataStories;
		/// <summary>
		/// Index into storyViews of the view on show; it starts at 0, matching the first view shown
		/// at the end of Start.
		/// </summary>
		int currentPage;

		public GameObject storyTemplate;
		public ReadStory readStory;

		[SerializeField]
		Button btnBack;
		[SerializeField]
		Button btnNext;

		IEnumerator Start () {
			storyViews = new List<StoryView>();

			btnBack.onClick.AddListener (() => {
				PreviousPage();
			});

			btnNext.onClick.AddListener (()=>{
				NextPage();
			});

			ResourceRequest rr = Resources.LoadAsync<TextAsset>("stories");
			yield return rr;

			TextAsset ta = rr.asset as TextAsset;

			dataStories = JsonMapper.ToObject<Stories>(ta.text);
			// The loop stops at the first story whose pages are null, so no later story gets a
			// view. The " - END -" marker is appended here, once per load, to each loaded story's
			// last page.
			foreach(Story story in dataStories.stories){
				if (story.pages == null) {
					break;
				} else {
					GameObject go = Instantiate(storyTemplate);
					go.transform.SetParent(transform.GetChild(0));
					go.transform.localScale = Vector3.one;
					go.transform.SetAsFirstSibling();
					StoryView sv = go.GetComponent<StoryView>();
					sv.story = story;
					story.pages[story.pages.Count - 1] += "\n\n- END -";
					storyViews.Add(sv);
					sv.Initialize();
				}
			}
			storyViews[0].ShowOnSelection(true);
		}

		public void ShowStory(Story selectedStory){

			PlayerPrefs.SetInt ("ShowAdsOnMiddlePage", 0);
			PlayerPrefs.SetInt ("ShowAdsOnLastPage", 0);

			readStory.adCounter = 0;
			readStory.story = selectedStory;
			readStory.currentPage = 0;
			readStory.ShowPage();
		}

		void NextPage() {
			if (currentPage < (storyViews.Count -1)) {
				storyViews [currentPage].ShowOnSelection (false);
				currentPage++;
				storyViews [currentPage].ShowOnSelection (true);
			}
		}

		void PreviousPage() {
			if (currentPage > 0) {
				storyViews [currentPage].ShowOnSelection (false);
				currentPage--;
				storyViews [currentPage].ShowOnSelection (true);
			}
		}

		public void Show(bool show) {
			GetComponent<Animator>().SetTrigger(show ? "show" : "hide");
			readStory.gameObject.SetActive (!show);
		}
	}
}
