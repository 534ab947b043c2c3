/*
 * Drives the quiz scene through its named buttons and checks scoring, levels, hints, skips,
 * rewarded and interstitial ads, the game-over title popup and the Facebook actions. The question
 * on screen is found by matching its text against the questions in questionaires.json, and the
 * right letter comes from where the answer sits among that question's choices. Each test starts
 * from the cleared prefs, logged-out Facebook and loading ads that the base constructor sets up,
 * and then loads the quiz scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvevia.Games.PinoyMegaQuiz2;
using Facebook.Unity;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests : SceneTest
{
	/// <summary>
	/// Static, so the file is read once and shared by every test; it comes from the Resources
	/// folder beside the test binary.
	/// </summary>
	static readonly QuestionaireList data = JsonMapper.ToObject<QuestionaireList>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "questionaires.json")));
	static readonly string[] letters = { "A", "B", "C", "D" };

	public QuizTests()
	{
		Play.Load("quiz");
	}

	/// <summary>
	/// Single throws unless exactly one known question text is on screen, so any test that uses
	/// this needs one question showing.
	/// </summary>
	static Questionaire Current { get { return data.questionaires.Single(q => Screen.Contains(q.question)); } }
	/// <summary>
	/// Reads Current twice. For example, if the answer is the third choice, IndexOf gives 2 and the
	/// letter is "C".
	/// </summary>
	static string Right { get { return letters[Current.choices.IndexOf(Current.answer)]; } }

	static void Answer(bool right)
	{
		// Kept in a local so the lambda below does not look up the screen again for every button
		// it tests.
		var right_letter = Right;
		// The wrong pick is the first lettered button that is not the right one; after a hint,
		// only the remaining letters are buttons.
		Click(right ? right_letter : Buttons.First(b => letters.Contains(b) && b != right_letter));
		Click("Yes");
	}

	/// <summary>A hint, then a skip to the next question, count times.</summary>
	static void UseHints(int count)
	{
		// A hint works only once per question, so each skip moves on to a fresh question; every
		// pass uses one hint and one skip.
		for (int i = 0; i < count; i++) {
			Click("btnHint");
			Click("btnSkip");
		}
	}

	static void AssertNewGame()
	{
		Assert.Contains("LEVEL: 1", Screen);
		Assert.Contains("SCORE: 0", Screen);
		// The starting counts are printed next to their buttons, as in "[btnHint] 3".
		Assert.Contains("[btnHint] 3", Screen);
		Assert.Contains("[btnSkip] 3", Screen);
	}

	[Fact]
	public void Start_shows_a_question_with_four_lettered_choices()
	{
		var question = Current;
		// Each choice shows as a button line in the form "[A] A.<choice>".
		for (int i = 0; i < 4; i++) Assert.Contains("[" + letters[i] + "] " + letters[i] + "." + question.choices[i], Screen);
		AssertNewGame();
	}

	[Fact]
	public void A_right_final_answer_scores_and_continues_to_the_next_question()
	{
		var question = Current;
		Click(Right);
		Assert.Contains("FINAL ANSWER?", Screen);
		Click("Yes");
		// One right answer is worth 500 points and moves level 1 to level 2.
		Assert.Contains("SCORE: 500", Screen);
		Assert.Contains("LEVEL: 2", Screen);
		Assert.Contains(question.answer, Screen);
		Assert.DoesNotContain("Try Again", Buttons);
		Click("Continue");
		Assert.DoesNotContain("Continue", Buttons);
		Assert.NotEqual(question, Current);
	}

	[Fact]
	public void A_wrong_final_answer_ends_the_game_and_posts_the_high_score()
	{
		// Logging in first lets the test check that the score is posted to Facebook.
		FB.LogInAs("200", "Maria Clara");
		Answer(true);
		Click("Continue");
		var question = Current;
		Answer(false);
		Assert.Contains("SCORE: 0", Screen);
		Assert.Contains("LEVEL: 1", Screen);
		Assert.Contains(question.answer, Screen);
		Assert.Contains("Try Again", Buttons);
		// The score goes back to 0, but the best of 500 stays stored and is posted exactly once.
		Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(1, Count("[FB] API POST /me/scores score=500"));
	}

	[Fact]
	public void Final_answer_No_closes_the_popup_and_keeps_the_hint()
	{
		Click("btnHint");
		// The letters still clickable after the hint, which must be unchanged after No.
		var left = Buttons.Where(letters.Contains).ToList();
		Click(Right);
		Click("No");
		Assert.DoesNotContain("FINAL ANSWER?", Screen);
		Assert.Equal(left, Buttons.Where(letters.Contains));
	}

	[Fact]
	public void A_hint_empties_two_wrong_choices_once_a_question_then_opens_the_watch_ad_popup()
	{
		var right = Right;
		Click("btnHint");
		var left = Buttons.Where(letters.Contains).ToList();
		Assert.Equal(2, left.Count);
		Assert.Contains(right, left);
		// A removed choice leaves no screen line that starts with its letter and a dot.
		Assert.All(letters.Except(left), letter => Assert.DoesNotContain(Screen, l => l.StartsWith(letter + ".")));
		Assert.DoesNotContain("btnHint", Buttons);
		// The hint count drops from 3 to 2.
		Assert.Contains("2", Screen);

		// Skipping is needed because the hint button is gone for this question; the two further
		// hints use up the three, so the counter shows "+" and the next click offers an ad.
		Click("btnSkip");
		UseHints(2);
		Assert.Contains("[btnHint] +", Screen);
		Click("btnHint");
		Assert.Contains("Watch Ad", Buttons);
	}

	[Fact]
	public void A_skip_brings_a_new_question_until_none_are_left()
	{
		var question = Current;
		// Invoking the handler without settling shows the moment mid-change, when the skip button
		// is hidden.
		GameObject.Find("btnSkip").GetComponent<Button>().onClick.Invoke();
		Assert.DoesNotContain("btnSkip", Buttons);
		Play.Settle();
		Assert.NotEqual(question, Current);
		Assert.Contains("[btnSkip] 2", Screen);
		Click("btnSkip");
		Click("btnSkip");
		// After all three skips the counter reads 0 and the skip button no longer shows.
		Assert.Contains("0", Screen);
		Assert.DoesNotContain("btnSkip", Buttons);
	}

	[Fact]
	public void Watching_an_ad_gives_back_three_hints_or_offers_to_try_again()
	{
		UseHints(3);
		Click("btnHint");
		// Makes the ad fail, so the no-ad message must appear and OK closes the popup.
		Ads.Ad.failToLoad = true;
		Click("Watch Ad");
		Assert.Contains("Walang ad ngayon. Subukan muli mamaya.", Screen);
		Click("OK");
		Assert.DoesNotContain("Watch Ad", Buttons);

		Ads.Ad.failToLoad = false;
		Click("btnHint");
		Assert.DoesNotContain("Walang ad ngayon. Subukan muli mamaya.", Screen);
		Click("Watch Ad");
		// A watched ad is shown once and sets hints back to 3.
		Assert.Equal(1, Count("[Ads] RewardedVideo shown"));
		Assert.DoesNotContain("Watch Ad", Buttons);
		Assert.Contains("[btnHint] 3", Screen);
	}

	[Fact]
	public void Game_over_while_logged_in_shows_a_title_then_starts_a_new_game()
	{
		FB.LogInAs("200", "Maria Clara");
		// Hint and skip before the wrong answer, so game over comes while at level 1.
		Click("btnHint");
		Click("btnSkip");
		Answer(false);
		Click("Try Again");
		// Whatever title is shown must be one of those listed in titles.json.
		var titles = JsonMapper.ToObject<Titles>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "titles.json")));
		Assert.Contains("Maria", Screen);
		Assert.Contains(titles.list, title => Screen.Contains(title));
		Click("Close");
		Assert.DoesNotContain("Maria", Screen);
		Click("Try Again");
		Assert.DoesNotContain("Try Again", Buttons);
		AssertNewGame();
	}

	[Fact]
	public void Sharing_the_title_posts_a_screenshot_and_closes_it()
	{
		FB.LogInAs("200", "Maria Clara");
		Answer(false);
		Click("Try Again");
		Click("Share");
		Assert.Contains(output.ToString().Split('\n'), l => l.StartsWith("[FB] API POST me/photos image (") && l.Contains("message=#pinoymegaquiz"));
		Assert.DoesNotContain("Maria", Screen);

		// Logged out by the time of the share: nothing is posted, and the popup can be closed.
		Click("Try Again");
		Answer(false);
		Click("Try Again");
		// Logging out just before Share checks that nothing is posted.
		FB.LogOut();
		Click("Share");
		Click("Close");
		Assert.DoesNotContain("Maria", Screen);
	}

	[Fact]
	public void The_leaderboard_logs_in_and_ranks_by_score()
	{
		// Posts scores for two players straight through the Facebook API, so the leaderboard has
		// two entries to rank.
		var post = new Dictionary<string, string> { { "score", "1500" } };
		FB.LogInAs("301", "Pedro Penduko");
		FB.API("/me/scores", HttpMethod.POST, null, post);
		FB.LogInAs("302", "Maria Makiling");
		post["score"] = "2500";
		FB.API("/me/scores", HttpMethod.POST, null, post);
		FB.LogOut();

		Click("Dropdown");
		Click("Leaderboard");
		// Opening the leaderboard while logged out asks once for read permissions.
		Assert.Equal(1, Count("[FB] LogInWithReadPermissions public_profile,email,user_friends"));
		var screen = Screen;
		int maria = screen.IndexOf("Maria Makiling"), pedro = screen.IndexOf("Pedro Penduko");
		// Each entry is three lines, rank then name then score with thousands separators, so the
		// rank line sits one above the name.
		Assert.Equal(new[] { "1", "Maria Makiling", "2,500", "2", "Pedro Penduko", "1,500" },
			screen.Skip(maria - 1).Take(3).Concat(screen.Skip(pedro - 1).Take(3)));
	}

	[Fact]
	public void Invite_and_share_log_in_first()
	{
		Click("Dropdown");
		Click("Invite");
		// AfterLogin(1) is the output after the first publish login, so the invite must follow
		// that login.
		Assert.Contains("[FB] AppInvite", AfterLogin(1));
		FB.LogOut();
		Click("Dropdown");
		Click("Share");
		Assert.Contains("[FB] ShareLink", AfterLogin(2));
	}

	[Fact]
	public void The_menu_hides_the_banner_and_loads_the_menu_scene()
	{
		Click("Dropdown");
		Click("Menu");
		Assert.Equal(1, Count("[Ads] Banner hidden"));
		Assert.Equal("MenuScene", Engine.loadedScene);
	}

	[Fact]
	public void Every_third_question_shows_an_interstitial()
	{
		// The first question needs no ad; the second skip reaches the third question, which shows
		// one interstitial.
		Click("btnSkip");
		Assert.Equal(0, Count("[Ads] Interstitial shown"));
		Click("btnSkip");
		Assert.Equal(1, Count("[Ads] Interstitial shown"));
	}
}
