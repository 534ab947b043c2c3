using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class Leaderboard : MonoBehaviour
	{
		[SerializeField]
		GameObject leaderboardPanel;
		[SerializeField]
		GameObject container;
		[SerializeField]
		GameObject frienddEntry;
		List<object> scores = null;
		LbData lbData = null;

		/// <summary>
		/// Shows or hides the leaderboard.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public void Show(bool show) {
			if (!leaderboardPanel.activeInHierarchy) {
				leaderboardPanel.SetActive (true);
			}

			leaderboardPanel.GetComponent<Animator> ().SetTrigger (show ? "show" : "hide");

			// Old entries are destroyed before fetching, so repeated opens do not stack rows.
			// Destroy takes effect at end of frame, so the loop indexes stay valid.
			if (show) {
				for (int i = 0; i < container.transform.childCount; i++) {
					Destroy (container.transform.GetChild (i).gameObject);
				}
				if (lbData != null) {
					lbData.data.Clear ();
				}
				lbData = null;
				GetScores ();
			}
		}

		/// <summary>
		/// Gets the scores.
		/// </summary>
		public void GetScores() {
			// Requests the app's scores with the user field, limited to 50.
			FB.API("/app/scores?fields=score,user.limit(50)", HttpMethod.GET, GetScoresCallback);
		}

		/// <summary>
		/// Gets the scores callback.
		/// </summary>
		/// <param name="result">Result.</param>
		void GetScoresCallback (IGraphResult result) {
			// On an error nothing is drawn, so the board stays empty.
			if (result.Error != null) {
				return;
			}

			// Parse the scores data from the raw result
			lbData = JsonMapper.ToObject<LbData>(result.RawResult);

			lbData.data = lbData.data.OrderByDescending (t => t.score).ToList ();

			// Ranks are 1-based in score order, so the highest score gets rank 1.
			for (int i = 0; i < lbData.data.Count; i++) {
				lbData.data [i].rank = i + 1;
				AddEntry (lbData.data [i]);
			}
		}

		/// <summary>
		/// Adds the entry.
		/// </summary>
		/// <param name="friend">Friend.</param>
		void AddEntry(Friend friend) {
			GameObject entry = Instantiate (frienddEntry);
			entry.transform.SetParent (container.transform, false);
			entry.GetComponent<Entry> ().Set (friend);
		}

		/// <summary>
		/// Posts the score.
		/// </summary>
		/// <param name="player">Player.</param>
		public void PostScore(Player player) {
			// Nothing is posted when logged out. The highScore value is sent as a string field
			// named "score".
			if (FB.IsLoggedIn) {
				var scoreData = new Dictionary<string, string> ();
				scoreData.Add ("score", player.highScore.ToString());
				FB.API ("/me/scores", HttpMethod.POST, delegate(IGraphResult result) {
					Debug.Log (player.highScore);
					Debug.Log ("PostScore Result: " + result.RawResult);
				}, scoreData);
			}
		}
	}
}
