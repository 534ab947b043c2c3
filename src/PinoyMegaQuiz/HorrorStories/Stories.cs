/*
 * Data shapes that LitJson fills from the "stories" text asset: a list of stories, each with a
 * name, page texts and transitions.
 */
using System.Collections.Generic;

namespace Calvevia.Games.PinoyMegaQuiz.HorrorStories{
	public class Stories{
		public List<Story> stories;
	}

	public class Story {
		public List<Transition> transitions;
		public List<string> pages;
		public string name { get; set; }
	}

	public class Transition {
		public string name { get; set; }
		public int page {get; set; }
		public int currentTransition { get; set; }
	}
}
