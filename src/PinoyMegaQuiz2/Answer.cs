/*
 * Shows one answer choice on its button by writing the letter in orange, then the choice text,
 * into the first child's text component.
 */
using UnityEngine;

namespace Calvevia.Games.PinoyMegaQuiz2
{
    public class Answer : MonoBehaviour
    {
        private GameManager gm;
        private string answer;
        public Letter letter;

        public void Set(string _answer)
        {
            answer = _answer;
            transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = string.Format("<color=#FF6409FF>{0}.</color>{1}", letter, answer);
        }
    }
}
