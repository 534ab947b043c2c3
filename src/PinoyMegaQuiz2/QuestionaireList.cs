using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class Questionaire
	{
		public List<string> choices {get; set;}
		public string answer {get; set;}
		public string question {get; set;}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Calvevia.Games.PinoyMegaQuiz2.Questionaire"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Calvevia.Games.PinoyMegaQuiz2.Questionaire"/>.</returns>
		public override string ToString () {
			return string.Format ("[Questionaire: choices={0}, answer={1}, question={2}]", choices, answer, question);
		}
	}

	public class QuestionaireList
	{
		List<Questionaire> usedQuestionaires = new List<Questionaire>();

		public List<Questionaire> questionaires {
			get;
			set;
		}

		/// <summary>
		/// Takes the first remaining question and moves it to the used list. Returns null when none
		/// remain.
		/// </summary>
		public Questionaire GetQuestionaire() {
			if (questionaires.Count > 0) {
				Questionaire q = questionaires.First ();
				usedQuestionaires.Add (q);
				questionaires.Remove (q);
				return q;
			}
			return null;
		}

		public Questionaire GetRandomQuestionaire() {
			if (questionaires.Count > 0) {
				// The int overload of Random.Range excludes the max, so any index from 0 to
				// Count-1 can be picked.
				Questionaire q = questionaires [Random.Range (0, questionaires.Count)];
				usedQuestionaires.Add (q);
				questionaires.Remove (q);
				return q;
			}
			return null;
		}

		/// <summary>
		/// Puts used questions back and clears the used list, so a later Reset does not add them
		/// again.
		/// </summary>
		public void Reset() {
			if (questionaires.Count > 0) {
				questionaires.AddRange (usedQuestionaires);
				usedQuestionaires.Clear ();
			} else {
				questionaires.InsertRange (questionaires.Count, usedQuestionaires);
				usedQuestionaires.Clear ();
			}
		}
	}
}
