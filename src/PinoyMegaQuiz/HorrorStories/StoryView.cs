using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Calvevia.Games.PinoyMegaQuiz.HorrorStories{
	/// <summary>
	/// A story's card in the selection list.
	/// </summary>
	public class StoryView: MonoBehaviour
	{
		[SerializeField]
		TextMeshProUGUI txtName;
		[SerializeField]
		Button btnRead;

		public Story story { get; set; }

		/// <summary>
		/// Shows the story's name; the card's button hides the selection, which shows the reader,
		/// and opens the story at page 0.
		/// </summary>
		public void Initialize() {
			txtName.text = story.name;
			btnRead.onClick.AddListener(() => {
				StorySelection storySelection = GetComponentInParent<StorySelection>();
				storySelection.Show(false);
				storySelection.ShowStory(story);
			});
		}

		public void ShowOnSelection(bool show) {
			gameObject.SetActive(show);
		}
	}
}
