/*
 * Returns a random title; integer Random.Range excludes its maximum, so indexes run from 0 to
 * Count - 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class Titles {

		public List<string> list;

		public string GetRandomTitle() {
			return list [Random.Range (0, list.Count)];
		}
	}
}
