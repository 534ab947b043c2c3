/*
 * Drives the horror-stories main menu. Select hides the listed menu objects and opens the story
 * selection. Back hides the banner and loads the "MenuScene" scene. Share and invite call
 * FbManager directly when the player is logged in to Facebook, and otherwise pass the method name
 * to FbManager.LoginAndInvokeMethod. ShowSelection opens the selection and hides the first child
 * 0.6 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Calvevia.Games.PinoyMegaQuiz2;

namespace Calvevia.Games.PinoyMegaQuiz.HorrorStories{
	public class MainMenu: MonoBehaviour
	{
		
		[SerializeField]
		private Button btnSelect;
		[SerializeField]
		Button btnBackToMegaQuiz;

		[SerializeField]
		StorySelection storySelection;
			
		[SerializeField]
		List<GameObject> hideOrShowObject;

		[SerializeField]
		Button btnInvite;
		[SerializeField]
		Button btnShare;

		[SerializeField]
		Sprite share_img;

		/// <summary>
		/// Taken from this same GameObject in Start, so an FbManager must sit beside this
		/// component.
		/// </summary>
		FbManager fbManager;

		void Start(){
			fbManager = GetComponent<FbManager>();
			btnSelect.onClick.AddListener(() => {
				Show(false);
				storySelection.Show(true);
				
			});

			btnBackToMegaQuiz.onClick.AddListener(()=>{
				FindObjectOfType<AdManager>().ShowBanner(false);
				SceneManager.LoadScene("MenuScene");
			});

			btnShare.onClick.AddListener(()=>{
				ShowShareDialog();
			});

			btnInvite.onClick.AddListener(()=>{
				ShowInvite();
			});

			// The share sprite is swapped only here in Start, so a login made later leaves the old
			// sprite in place.
			if (Facebook.Unity.FB.IsLoggedIn) {
				btnShare.GetComponent<Image>().sprite = share_img;
			}
		}

		void ShowInvite() {
			if (Facebook.Unity.FB.IsLoggedIn) {
				fbManager.InviteFriend();
			} else {
				fbManager.LoginAndInvokeMethod("InviteFriend");
			}
		}

		void ShowShareDialog() {
			if (Facebook.Unity.FB.IsLoggedIn) {
				fbManager.Share();
			} else {
				fbManager.LoginAndInvokeMethod("Share");
			}
		}

		public void Show(bool show)
		{
			hideOrShowObject.ForEach(go => {
				go.SetActive(show);
			});
		}

		public void enableMainMenu(bool b){
			hideOrShowObject.ForEach(go => {
				go.SetActive(b);
			});
			transform.GetChild(0).gameObject.SetActive(b);
		}

		public void ShowSelection(bool b){
			storySelection.Show(b);
			Invoke("HideMenu",0.6f);
		}

		void HideMenu(){
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
