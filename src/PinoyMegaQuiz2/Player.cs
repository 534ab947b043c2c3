/*
 * Holds the current score and level, formats them for the labels, and checks the score against the
 * high score stored in PlayerPrefs.
 */
using UnityEngine;

namespace Calvevia.Games.PinoyMegaQuiz2
{
    public class Player
    {
        public int score { get; set; }
        public int level { get; set; }
        public int highScore { get; set; }
        public int fbId { get; set; }
        /// <summary>
        /// The stored value is 0 if none was saved; only a strictly higher score is saved and
        /// returns true.
        /// </summary>
        public bool hasNewHighScore()
        {
            var highestScore = PlayerPrefs.GetInt("HighScore");
            if (highestScore < score)
            {
                highScore = score;
                PlayerPrefs.SetInt("HighScore", score);
                return true;
            }
            return false;
        }
        public string Score { get { return string.Format("SCORE: {0}", score.ToString("N0")); } }
        public string Level { get { return string.Format("LEVEL: {0}", level); } }
    }
}
