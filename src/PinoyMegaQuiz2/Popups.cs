/*
 * Gives other components one place to reach the quiz popups and the AdManager, all cached once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Calvevia.Games.PinoyMegaQuiz2
{
	public class Popups: MonoBehaviour
	{
		FinalAswer m_finalAnswer;
		CorrectAnswer m_correctAnswer;
		WatchAd m_watchAd;
		PlayerTitle m_playerTitle;
		Leaderboard m_leaderboard;

		public AdManager adManager {get; set; }

		void Start() {
			adManager = FindObjectOfType<AdManager>();
			// Passing true includes inactive children, so popups that are hidden right now are
			// still found. The leaderboard and AdManager are searched across the scene instead.
			// Every property returns null until Start has run.
			m_finalAnswer = GetComponentInChildren<FinalAswer>(true);
			m_correctAnswer = GetComponentInChildren<CorrectAnswer>(true);
			m_watchAd = GetComponentInChildren<WatchAd>(true);
			m_playerTitle = GetComponentInChildren<PlayerTitle>(true);
			m_leaderboard = FindObjectOfType<Leaderboard>();
		}

		public WatchAd watchAd {
			get {
				return m_watchAd;
			}
		}

		public FinalAswer finalAnswer {
			get {
				return m_finalAnswer;
			}
		}

		public CorrectAnswer correctAnswer {
			get {
				return m_correctAnswer;
			}
		}

		public PlayerTitle playerTitle {
			get {
				return m_playerTitle;
			}
		}

		public Leaderboard leaderboard {
			get {
				return m_leaderboard;
			}
		}
	}
}
