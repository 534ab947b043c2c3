/*
 * Leaderboard data holders: LbData holds a list of Friend entries, each with a score, a rank and a
 * User with a name and an id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Calvevia.Games.PinoyMegaQuiz2 {
	public class LbData {
		public List<Friend> data;
	}

	public class Friend {
		public int score {get;set;}
		public int rank{ get; set; }
		public User user{ get; set; }

		public override string ToString ()
		{
			// A null user throws NullReferenceException here.
			return string.Format ("[Friend: score={0}, user={1}]", score, user.ToString());
		}
	}

	public class User {
		public string name { get; set; }
		public string id{ get; set; }

		public override string ToString ()
		{
			return string.Format ("[User: name={0}, id={1}]", name, id);
		}
	}
}
