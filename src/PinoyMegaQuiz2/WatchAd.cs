/*
 * Controls the watch-ad popup. No and the failure panel's close button both hide it, and
 * ShowTryAgain reveals the failure panel. Hiding plays the "hide" trigger, then DelayHide
 * deactivates the panel and popup 0.3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class WatchAd: MonoBehaviour
	{
		public Button btnYes { get { return transform.GetChild(0).GetChild(1).GetComponent<Button>(); } }
		public Button btnNo { get { return transform.GetChild(0).GetChild(2).GetComponent<Button>(); } }
		public Button btnFailedClose { get { return transform.GetChild(0).GetChild(3).GetChild(1).GetComponent<Button>(); } }

		void Start() {
			btnNo.onClick.AddListener(()=>{
				Show(false);
			});
			btnFailedClose.onClick.AddListener(()=>{
				Show(false);
			});
		}

		public void ShowTryAgain() {
			btnFailedClose.transform.parent.gameObject.SetActive(true);
		}

		public void Show(bool b) {
			if (!b) {
				GetComponent<Animator>().SetTrigger("hide");
				Invoke("DelayHide", 0.3f);
			} else {
				// A hide still under way ends now, so its DelayHide can't close the popup shown here.
				CancelInvoke("DelayHide");
				// Running DelayHide before activation closes the failure panel, so each newly
				// shown popup starts without it.
				DelayHide();
				gameObject.SetActive(b);
			}
		}

		void DelayHide() {
			if (btnFailedClose.transform.parent.gameObject.activeInHierarchy) {
				btnFailedClose.transform.parent.gameObject.SetActive(false);
			}
			gameObject.SetActive(false);
		}
	}
}
