using UnityEngine;
using TMPro;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	/// <summary>
	/// One row of the leaderboard: the friend's rank, name and score.
	/// </summary>
	public class Entry : MonoBehaviour
	{
		[SerializeField]
		TextMeshProUGUI txtRank;
		[SerializeField]
		TextMeshProUGUI txtName;
		[SerializeField]
		TextMeshProUGUI txtScore;

		public void Set(Friend friend) {
			txtRank.text = friend.rank.ToString();
			txtName.text = friend.user.name;
			txtScore.text = friend.score.ToString("N0");
		}
	}
}
