/*
 * Shows or hides a Yes/No popup: hiding fires the Animator's "hide" trigger and deactivates the
 * object 0.21 seconds later, while showing reactivates it at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calvevia.Games.PinoyMegaQuiz2
{
    public class FinalAswer : MonoBehaviour
    {
        /// <summary>
        /// Both buttons are found by position under the first child, so reordering those children
        /// breaks these getters.
        /// </summary>
        public Button btnYes { get => transform.GetChild(0).GetChild(1).GetComponent<Button>(); }
        public Button btnNo { get => transform.GetChild(0).GetChild(2).GetComponent<Button>(); }

        public void Show(bool show)
        {
            if (show == false)
            {
                GetComponent<Animator>().SetTrigger("hide");
                Invoke("Disable", 0.21f);
            }
            else
            {
                // A hide still under way ends now, so its Disable can't close the popup shown here.
                CancelInvoke("Disable");
                // Deactivating first makes the next line a fresh enable even when the popup is
                // already active.
                Disable();
                this.gameObject.SetActive(show);
            }
        }

        private void Disable()
        {
            this.gameObject.SetActive(false);
        }
    }
}
