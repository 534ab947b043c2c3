using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Facebook.Unity;
using TMPro;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class PlayerTitle : MonoBehaviour
	{
		[SerializeField]
		RawImage picture;
		[SerializeField]
		Button btnClose;
		[SerializeField]
		Button btnShare;
		[SerializeField]
		TextMeshProUGUI tPlayerName;
		[SerializeField]
		TextMeshProUGUI tPlayerTitle;
		public bool isOnGame;

		public bool isDisplayed {get; set; }

		// Use this for initialization
		void Start () {
			btnClose.onClick.AddListener(()=>{
				// isDisplayed is set before hiding, so other code can tell the title was already
				// seen.
				isDisplayed = true;
				Show(false,string.Empty);
			});
			btnShare.onClick.AddListener(()=>{
				StartCoroutine(CaptureScreen());
			});
		}

		public void Show(bool show, string title) {

			if (!gameObject.activeInHierarchy) { gameObject.SetActive(true); }

			// The in-game and menu paths differ: only in-game fetches the name and picture, and
			// restores the banner when hiding.
			if (isOnGame) {
				if (!show) {
					GetComponentInParent<Popups>().adManager.ShowBanner(true);
				} else {
					// Share stays disabled until the profile picture has loaded in getFBPicture.
					btnShare.interactable = false;
					tPlayerName.text = string.Empty;
					tPlayerTitle.text = title;
					btnShare.gameObject.SetActive(true);
					GetPlayerInfo ();
				}
			} else {
				btnShare.gameObject.SetActive (true);
				tPlayerTitle.text = title;
			}

			GetComponent<Animator> ().SetTrigger(show ? "show" : "hide");
		}

		/// <summary>
		/// Gets the player info.
		/// </summary>
		void GetPlayerInfo() {
			string query = "/me?fields=id,first_name";
			FB.API (query, HttpMethod.GET, GetPlayerInfoCallback);
		}

		/// <summary>
		/// Gets the player info callback.
		/// </summary>
		/// <param name="result">Result.</param>
		void GetPlayerInfoCallback(IResult result) {
			if (result.Error != null)
			{
				return;
			}
			var userName = string.Empty;
			// An empty first_name leaves the name blank. A missing key also yields null from
			// TryGetValue, which then goes to the text.
			if (result.ResultDictionary.TryGetValue("first_name", out userName) && string.IsNullOrEmpty(userName)) {
				userName = string.Empty;
			}
			tPlayerName.text = userName;

			var userId = string.Empty;
			//Once we get the ID, we are going to call getPicture Method
			if (result.ResultDictionary.TryGetValue("id", out userId)) {
				StartCoroutine(getFBPicture(userId));
			}
		}

		/// <summary>
		/// Gets the picture.
		/// </summary>
		/// <returns>The picture.</returns>
		/// <param name="facebookID">Facebook ID.</param>
		public IEnumerator getFBPicture(string facebookID) {
			//This is a package, where we fill up our facebook ID with Width and Height of the picture we require
			WWW www = new WWW("http://graph.facebook.com/"+facebookID+"/picture?width=128&height=128&type=square");
			//Wait untill it get's the picture
			yield return www;
			//Once we have a picture, we shall create a texture for it
			Texture2D tempPic = new Texture2D(128,128);
			//Load it the picture inside the texture
			www.LoadImageIntoTexture(tempPic);
			//Show the texture as the profile picture
			picture.texture = tempPic;
			btnShare.interactable = true;
		}

		/// <summary>
		/// Captures the screen.
		/// </summary>
		/// <returns>The screen.</returns>
		public IEnumerator CaptureScreen() {
			// Share and Close are hidden, and the capture waits for end of frame, so the
			// screenshot shows neither button and the frame is fully rendered.
			btnShare.gameObject.SetActive(false);
			btnClose.gameObject.SetActive(false);
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height),0,0);
			tex.Apply();

			byte[] screenshot = tex.EncodeToPNG();
			Destroy(tex);
			// Format "u" gives a sortable UTC-style timestamp in the filename, for example
			// quote2000-01-01 10:00:00Z.png.
			string filename = "quote"+string.Format ("{0:u}", System.DateTime.Now)+".png";

			// When logged out the capture is made but never uploaded, and Share and Close come
			// back.
			if (FB.IsLoggedIn) {
				WWWForm wwwForm = new WWWForm();
				wwwForm.AddBinaryData("image", screenshot, filename);
				wwwForm.AddField ("message", "#pinoymegaquiz");
				FB.API("me/photos", HttpMethod.POST, HandleResult, wwwForm);
			} else {
				btnShare.gameObject.SetActive(true);
				btnClose.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Handles the photo upload result.
		/// </summary>
		/// <param name="result">Result.</param>
		public void HandleResult(IResult result)
		{
			if (result == null)
			{
				return;
			}
			// Any non-null result, including an error, closes the popup and restores Close.
			isDisplayed = true;
			btnClose.gameObject.SetActive(true);
			Show (false, string.Empty);
		}
	}
}
