/*
 * Checks the question-drawing and high-score rules directly, without loading a scene. List builds
 * questions named Q0, Q1 and so on, with only their text set.
 */
using System.Collections.Generic;
using System.Linq;
using Calvevia.Games.PinoyMegaQuiz2;
using UnityEngine;
using Xunit;

public class RulesTests
{
	static QuestionaireList List(int count)
	{
		return new QuestionaireList { questionaires = Enumerable.Range(0, count).Select(i => new Questionaire { question = "Q" + i }).ToList() };
	}

	[Fact]
	public void Each_question_is_drawn_once_until_reset()
	{
		var list = List(4);
		// Four draws from four questions give four different ones, and a fifth draw returns null.
		var drawn = Enumerable.Range(0, 4).Select(_ => list.GetRandomQuestionaire().question).ToList();
		Assert.Equal(4, drawn.Distinct().Count());
		Assert.Null(list.GetRandomQuestionaire());

		// Resetting twice in a row must not duplicate questions.
		list.Reset();
		list.Reset();
		Assert.Equal(4, list.questionaires.Count);

		// Drawing with GetQuestionaire before the resets must not change the count or leave
		// duplicates either.
		list.GetQuestionaire();
		list.Reset();
		list.Reset();
		Assert.Equal(4, list.questionaires.Select(q => q.question).Distinct().Count());
		Assert.Equal(4, list.questionaires.Count);
	}

	[Fact]
	public void Only_a_score_above_the_best_is_a_new_high_score()
	{
		// Clears the stored best, so the first score counts as new.
		PlayerPrefs.DeleteAll();
		var player = new Player { score = 500 };
		// The first call stores 500; the same score again is not above it, so the second call is
		// false.
		Assert.True(player.hasNewHighScore());
		Assert.False(player.hasNewHighScore());
		player.score = 400;
		Assert.False(player.hasNewHighScore());
		Assert.Equal(500, player.highScore);
		Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
	}
}
