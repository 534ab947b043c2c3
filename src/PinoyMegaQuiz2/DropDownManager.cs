/*
 * Wires the dropdown panel's Invite, Share, Leaderboard and Menu buttons, which are found by name
 * under the first child. Invite, Share and Leaderboard act directly when the player is logged in
 * to Facebook, and otherwise pass a method name to FbManager.LoginAndInvokeMethod; each then plays
 * the dropdown's "hide" trigger. Menu hides the banner and loads "MenuScene".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class DropDownManager: MonoBehaviour
	{
		Popups popups;
		FbManager fbManager;

		[SerializeField]
		Sprite shareIcon;

		/// <summary>
		/// Popups and FbManager are searched for across the scene, so each must be on an active
		/// object when this Start runs.
		/// </summary>
		void Start() {
			popups = FindObjectOfType<Popups>();
			fbManager = FindObjectOfType<FbManager>();

			var panel = this.transform.GetChild(0);

			panel.FindChild("Invite").GetComponent<Button>().onClick.AddListener(()=>{
				ShowInvite();
			});

			panel.FindChild("Share").GetComponent<Button>().onClick.AddListener(()=>{
				ShowShareDialog();
			});

			panel.FindChild("Leaderboard").GetComponent<Button>().onClick.AddListener(()=>{
				ShowLeaderboard();
			});

			panel.FindChild("Menu").GetComponent<Button>().onClick.AddListener(()=>{
				GotoMainMenu();
			});

			if (Facebook.Unity.FB.IsLoggedIn) {
				panel.FindChild("Share").GetComponent<Image>().sprite = shareIcon;
			}
		}

		void ShowInvite() {
			if (Facebook.Unity.FB.IsLoggedIn) {
				fbManager.InviteFriend();
			} else {
				fbManager.LoginAndInvokeMethod("InviteFriend");
			}
			GetComponent<Animator>().SetTrigger("hide");
		}

		void ShowLeaderboard() {
			if (Facebook.Unity.FB.IsLoggedIn) {
				popups.leaderboard.Show(true);
			} else {
				fbManager.LoginAndInvokeMethod("ShowTheLeaderboard");
			}
			GetComponent<Animator>().SetTrigger("hide");
		}

		void GotoMainMenu() {
			FindObjectOfType<AdManager>().ShowBanner(false);
			UnityEngine.SceneManagement.SceneManager.LoadScene("MenuScene");
		}

		void ShowShareDialog() {
			if (Facebook.Unity.FB.IsLoggedIn) {
				fbManager.Share();
			} else {
				fbManager.LoginAndInvokeMethod("Share");
			}
			GetComponent<Animator>().SetTrigger("hide");
		}

		void Update() {

		}
	}
}
