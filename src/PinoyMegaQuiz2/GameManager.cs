/*
 * Runs the quiz loop. After loading questions and titles from JSON resources, it fills the
 * question and the four choice buttons, confirms the player's pick in a popup, scores it and shows
 * a result popup. A correct answer adds 500 points and one level. A wrong answer may post a new
 * high score, then resets score and level to 0 and 1. Each round is drawn by GameStart, which runs
 * 1.5 seconds after a hide animation started by continue, game over or skip. GameOver refills
 * hints and skips to three, and a rewarded ad can also set the hint count.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Calvevia.Games.PinoyMegaQuiz2
{
    public class GameManager : MonoBehaviour
    {
        private QuestionaireList questionaireList;
        /// <summary>
        /// Replaced by SetQuestionaire each round; UseHint and IsCorrectAnswer compare its choices
        /// with its answer, ignoring case.
        /// </summary>
        private Questionaire currentQuestionaire;
        /// <summary>
        /// Sorted by letter in Start, so the button at index i shows choices[i].
        /// </summary>
        private List<Answer> answers;
        private Question question;
        private Titles titles;
        private Popups popups;
        /// <summary>
        /// Set when a choice button is clicked and read by the Yes handler, cast to int as an index
        /// into choices.
        /// </summary>
        private Letter selectedLetter;

        //Objects
        private Button btnHint;
        private Button btnSkip;
        private TMPro.TextMeshProUGUI txtScore;
        private TMPro.TextMeshProUGUI txtLevel;

        //int
        private int skipCount = 3;
        private int hintCount = 3;
        /// <summary>
        /// Counts rounds so that every third GameStart shows an interstitial.
        /// </summary>
        private int showInterstitialAdCounter = 0;

        //misc
        private GameObject contentView;
        private Player player = new Player();
        private AdManager adManager;
        private Leaderboard leaderboard;

        /// <summary>
        /// Both loads must finish before GameStart, because SetQuestionaire reads questionaireList
        /// and the try-again handler draws from titles; listeners are attached before the first
        /// round is shown.
        /// </summary>
        private IEnumerator Start()
        {
            yield return StartCoroutine(LoadQuestionaires());
            yield return StartCoroutine(LoadTitles());

            player.level = 1;
            question = FindObjectOfType<Question>();
            popups = FindObjectOfType<Popups>();
            // Ordering by letter lines the buttons up with the choice indexes that SetQuestionaire
            // and IsCorrectAnswer use.
            answers = FindObjectsOfType<Answer>().OrderBy(a => a.letter).ToList();
            adManager = this.GetComponent<AdManager>();
            leaderboard = FindObjectOfType<Leaderboard>();

            btnHint = GameObject.Find("btnHint").GetComponent<Button>();
            btnSkip = GameObject.Find("btnSkip").GetComponent<Button>();
            txtScore = GameObject.Find("txtScore").GetComponent<TMPro.TextMeshProUGUI>();
            txtLevel = GameObject.Find("txtLevel").GetComponent<TMPro.TextMeshProUGUI>();
            contentView = GameObject.Find("ContentView");

            SetButtonListeners();
            adManager.RequestBanner();
            GameStart();
        }

        public Popups _popups { get { return popups; } }

        private void SetButtonListeners()
        {
            // Each lambda captures its own t, so every button reports its own letter.
            answers.ForEach(t => {
                t.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SelectAnswer(t.letter);
                });
            });

            popups.finalAnswer.btnYes.onClick.AddListener(() =>
            {
                popups.finalAnswer.Show(false);

                var correctAnswer = IsCorrectAnswer();

                if (correctAnswer)
                {
                    player.score += 500;
                    player.level += 1;
                    
                }
                else
                {
                    // Runs before the score is zeroed, so the score of the lost game is compared.
                    // For example, 2000 against a stored 1500 posts the score and saves 2000.
                    if (player.hasNewHighScore())
                    {
                        leaderboard.PostScore(player);
                    }

                    player.score = 0;
                    player.level = 1;
                }

                txtLevel.text = player.Level;
                txtScore.text = player.Score;
                // The correct answer text is passed so the result popup can show it.
                popups.correctAnswer.Show(true, correctAnswer, currentQuestionaire.answer); 
            });

            popups.finalAnswer.btnNo.onClick.AddListener(() =>
            {
                popups.finalAnswer.Show(false);
                // A used hint disables its button until GameStart; the two choices it removed stay disabled.
                if (btnHint.interactable)
                {
                    ClearSelection();
                }
            });

            popups.correctAnswer.btnContinue.onClick.AddListener(() =>
            {
                GameContinue();
            });

            popups.correctAnswer.btnTryAgain.onClick.AddListener(() =>
            {
                // Try again takes two presses for a Facebook-logged-in player. The first press
                // shows a random title and hides the banner; the next clears the flag and ends the
                // game.
                if (FB.IsLoggedIn && !popups.playerTitle.isDisplayed)
                {
                    popups.playerTitle.Show(true, titles.GetRandomTitle());
                    adManager.ShowBanner(false);
                }
                else
                {
                    popups.playerTitle.isDisplayed = false;
                    GameOver();
                }
            });
            
            btnHint.onClick.AddListener(() =>
            {
                UseHint();
            });

            btnSkip.onClick.AddListener(() =>
            {
                UseSkip();
            });
            
            popups.watchAd.btnYes.onClick.AddListener(() =>
            {
                adManager.ShowRewardedVideo();
            });
        }

        private IEnumerator LoadQuestionaires()
        {
            var rr = Resources.LoadAsync<TextAsset>("questionaires");
            yield return rr;
            TextAsset ta = (TextAsset)rr.asset;
            // The asset text is mapped with LitJson into the question list; the titles file is
            // loaded the same way.
            questionaireList = LitJson.JsonMapper.ToObject<QuestionaireList>(ta.text);
        }

        private IEnumerator LoadTitles()
        {
            var rr = Resources.LoadAsync<TextAsset>("titles");
            yield return rr;
            TextAsset ta = (TextAsset)rr.asset;
            titles = LitJson.JsonMapper.ToObject<Titles>(ta.text);
        }

        private void GameStart()
        {
            // A "+" at zero hints tells the player that pressing the button opens the watch-ad
            // offer in UseHint.
            if (hintCount == 0)
            {
                btnHint.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "+";
            }
            else
            {
                btnHint.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = hintCount.ToString();
            }

            btnSkip.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = skipCount.ToString();
            // Re-enabled every round, even at zero hints, so the ad offer can still be reached.
            btnHint.interactable = true;
            
            txtLevel.text = player.Level;
            txtScore.text = player.Score;

            // The skip button is only re-enabled while skips remain; UseSkip disables it on each skip.
            if (skipCount > 0)
            {
                btnSkip.interactable = true;
            }
            // Re-enables any choices a hint disabled in the previous round; SetQuestionaire then
            // rewrites their blanked text.
            ClearSelection();

            SetQuestionaire();
            // The counter goes 1, 2, 3; at 3 it returns to 0 and an interstitial plays, so the ad
            // comes in rounds 3, 6, 9.
            showInterstitialAdCounter++;
            if (showInterstitialAdCounter == 3)
            {
                showInterstitialAdCounter = 0;
                adManager.StartCoroutine(adManager.ShowInterstitial());
            }
            // This "show" trigger pairs with the "hide" triggers set before each delayed
            // GameStart.
            contentView.GetComponent<Animator>().SetTrigger("show");
        }

        private void GameContinue()
        {
            // The result popup is hidden only if it is showing; skips reach GameStart without it.
            if (popups.correctAnswer.isActiveAndEnabled)
            {
                popups.correctAnswer.Show(false, false);
            }
            contentView.GetComponent<Animator>().SetTrigger("hide");
            // Invoke by method name delays the next round 1.5 seconds, which gives the hide
            // animation time to play.
            Invoke("GameStart", 1.5F);
        }

        private void GameOver()
        {
            // Score and level were already reset by the wrong-answer branch, so only the hint and
            // skip counts and the question list are restored here.
            hintCount = 3;
            skipCount = 3;
            questionaireList.Reset();

            if (popups.correctAnswer.isActiveAndEnabled)
            {
                popups.correctAnswer.Show(false, false);
            }
            contentView.GetComponent<Animator>().SetTrigger("hide");
            Invoke("GameStart", 1.5F);
        }

        public void EarnRewardedHint(int count)
        {
            popups.watchAd.Show(false);
            // Sets the count rather than adding to it.
            hintCount = count;
            btnHint.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = hintCount.ToString();
        }

        private void UseHint()
        {
            if (hintCount > 0)
            {
                // Picks random indexes 0 to 3 until two different wrong, still-enabled choices are
                // disabled and blanked; picks that hit the correct or an already disabled choice
                // are retried. For example, with the answer at index 2, the picks 2, 0, 0, 3
                // disable choices 0 and 3.
                var totalRemove = 2;//total to remove
                var total = 0;
                while (total != totalRemove)
                {
                    var index = UnityEngine.Random.Range(0, 4);
                    // Lowercasing both sides matches the case-insensitive test in IsCorrectAnswer.
                    if (answers[index].GetComponent<Button>().interactable && !currentQuestionaire.choices[index].ToLower().Equals(currentQuestionaire.answer.ToLower()))
                    {
                        answers[index].GetComponent<Button>().interactable = false;
                        answers[index].GetComponent<Button>().GetComponentInChildren<TMPro.TextMeshProUGUI>().text = string.Empty;
                        total += 1;
                    }
                }

                hintCount -= 1;

                if (hintCount == 0)
                {
                    btnHint.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "+";
                }
                else
                {
                    btnHint.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = hintCount.ToString();
                }
                // Limits the player to one hint per round.
                btnHint.interactable = false;
            }
            else
            {
                // With no hints left, the watch-ad popup opens; its Yes button starts a rewarded
                // video.
                popups.watchAd.Show(true);
            }
        }

        private void UseSkip()
        {
            // At zero skips nothing happens, and GameStart no longer re-enables the button.
            if (skipCount > 0)
            {
                skipCount -= 1;
                btnSkip.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshProUGUI>().text = skipCount.ToString();
                // Disabled until GameStart, so one skip draws one question.
                btnSkip.interactable = false;
                contentView.GetComponent<Animator>().SetTrigger("hide");
                Invoke("GameStart", 1.5F);
            }
        }

        private void SetQuestionaire()
        {
            currentQuestionaire = questionaireList.GetRandomQuestionaire();

            // choices needs at least as many entries as there are answer buttons.
            for (int i = 0; i < answers.Count; i++)
            {
                answers[i].Set(currentQuestionaire.choices[i]);
            }

            question.Set(currentQuestionaire.question);
        }

        private void SelectAnswer(Letter letter)
        {
            selectedLetter = letter;
            popups.finalAnswer.Show(true);
        }

        private void ClearSelection()
        {
            answers.ForEach(t => { t.GetComponent<Button>().interactable = true; });
        }

        private bool IsCorrectAnswer()
        {
            // The choice at the selected letter's index is compared with the answer, ignoring
            // case, so "Manila" matches "manila".
            return currentQuestionaire.answer.ToLower().Equals(currentQuestionaire.choices[(int)selectedLetter].ToLower());
        }
    }
}
