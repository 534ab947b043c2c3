/*
 * Shows the answer-result popup. Show plays the "correct", "wrong" or "hide" trigger and plays the
 * matching clip 0.25 seconds later. It shows Continue for a correct answer and Try Again
 * otherwise, and writes the given answer text, which is empty by default.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class CorrectAnswer: MonoBehaviour
	{
		public AudioClip ac_correct;
		public AudioClip ac_wrong;

		/// <summary>
		/// These look up their objects on every access by fixed child positions, so reordering the
		/// popup's children changes what each one returns.
		/// </summary>
		public TextMeshProUGUI txtAnswer { get { return transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>(); } }
		public Button btnContinue { get { return transform.GetChild(0).GetChild(2).GetComponent<Button>(); } }
		public Button btnTryAgain { get { return transform.GetChild(0).GetChild(3).GetComponent<Button>(); } }

		public void Show(bool show, bool isCorrect, string correctAnswer = "") {

			if (!gameObject.activeInHierarchy) { gameObject.SetActive(true); }

			if (show) {
				GetComponent<Animator>().SetTrigger(isCorrect ? "correct" : "wrong");
				Invoke(isCorrect ? "PlayCorrectSound" : "PlayWrongSound", 0.25f);
			} else {
				GetComponent<Animator>().SetTrigger("hide");
			}

			btnContinue.gameObject.SetActive(isCorrect);
			btnTryAgain.gameObject.SetActive(!isCorrect);

			txtAnswer.text = correctAnswer;
		}

		void PlayCorrectSound() {
			AudioSource.PlayClipAtPoint(ac_correct,Camera.main.transform.position);
		}
		void PlayWrongSound() {
			AudioSource.PlayClipAtPoint(ac_wrong,Camera.main.transform.position);
		}
	}
}
