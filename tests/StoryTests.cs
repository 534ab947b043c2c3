/*
 * Drives the horror-stories scene: the main menu, the one-card-at-a-time story list and the page
 * reader, checking paging and its ends, fades, banner and interstitial ads, and the Facebook share
 * and invite. The three titles are the stories in list order, and Page reads the story text, the
 * only screen line indented by three spaces.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : SceneTest
{
	const string First = "Ang Babae sa Balete Drive", Second = "Ang Kapitbahay na Aswang", Third = "Ang Lumang Salamin";

	public StoryTests()
	{
		Play.Load("stories");
	}

	/// <summary>
	/// Single throws unless exactly one indented line is on screen.
	/// </summary>
	static string Page { get { return Screen.Single(l => l.StartsWith("   ")).Trim(); } }

	[Fact]
	public void The_list_shows_one_card_at_a_time_and_pages_to_its_ends()
	{
		Click("Select");
		Assert.Contains(First, Screen);
		// Exactly one Read button, because only one card shows at a time.
		Assert.Single(Buttons, "Read");
		// Three Nexts from the first of three cards stop on the third, and three Backs stop on the
		// first.
		Click("Next");
		Click("Next");
		Click("Next");
		Assert.Contains(Third, Screen);
		Assert.DoesNotContain(Second, Screen);
		Click("Back");
		Click("Back");
		Click("Back");
		Assert.Contains(First, Screen);
		Assert.DoesNotContain(Second, Screen);
	}

	[Fact]
	public void The_reader_pages_through_a_story_with_fades()
	{
		Click("Select");
		Click("Read");
		Assert.DoesNotContain("Read", Buttons);
		Assert.Contains(First, Screen);
		Assert.Equal(new[] { "Next", "Close" }, Buttons);
		var page0 = Page;

		// Invoking the handler and stepping the engine once shows the reader mid-fade, with Next
		// hidden until it settles.
		GameObject.Find("Controls").transform.FindChild("Next").GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		Assert.DoesNotContain("Next", Buttons);
		Play.Settle();
		Assert.DoesNotContain(First, Screen);
		Assert.NotEqual(page0, Page);
		Assert.Equal(new[] { "Back", "Next", "Close" }, Buttons);

		Click("Next");
		// The third page is the last; it ends with "- END -" and has no Next.
		Assert.EndsWith("- END -", Page);
		Assert.Equal(new[] { "Back", "Close" }, Buttons);
		Click("Back");
		Click("Back");
		Assert.Equal(page0, Page);

		// A story of two pages: Back shows on the last.
		Object.FindObjectOfType<Calvevia.Games.PinoyMegaQuiz.HorrorStories.ReadStory>().story.pages.RemoveAt(1);
		Click("Next");
		Assert.Equal(new[] { "Back", "Close" }, Buttons);
	}

	[Fact]
	public void The_reader_shows_a_banner_and_interstitials()
	{
		Click("Select");
		Click("Read");
		Assert.Equal(1, Count("[Ads] Banner shown"));
		// The reader controls sit 150 units up while the banner shows.
		Assert.Equal(150, ((RectTransform)GameObject.Find("Controls").transform).anchoredPosition3D.y);

		// Three pages: the middle page is 1, the last 2; each shows an interstitial once per story.
		Click("Next");
		Click("Next");
		Click("Back");
		Click("Next");
		// Pages 1 and 2 each show an ad once; going back and forward to page 2 adds none.
		Assert.Equal(2, Count("[Ads] Interstitial shown"));

		Click("Close");
		Click("Read");
		Click("Next");
		// Reopening the story starts the per-story count again, so page 1 shows an ad again.
		Assert.Equal(3, Count("[Ads] Interstitial shown"));
		// Page views since opening: 2, then 3 to 7, and the 8th shows one more.
		for (int i = 0; i < 2; i++) {
			Click("Back");
			Click("Next");
		}
		Click("Back");
		// This Back is the seventh view since opening, so the count stays at 3.
		Assert.Equal(3, Count("[Ads] Interstitial shown"));
		Click("Next");
		Assert.Equal(4, Count("[Ads] Interstitial shown"));
	}

	[Fact]
	public void Closing_the_reader_shows_the_list_and_hides_the_banner()
	{
		Click("Select");
		Click("Read");
		Click("Close");
		Assert.Contains("Read", Buttons);
		// Closing removes the reader object and hides the banner once.
		Assert.Null(GameObject.Find("ReadStory"));
		Assert.Equal(1, Count("[Ads] Banner hidden"));
	}

	[Fact]
	public void The_main_menu_opens_the_list_shares_invites_and_goes_back_to_the_quiz()
	{
		// The main menu buttons, in their on-screen order.
		Assert.Equal(new[] { "Select", "Back to Quiz", "Invite", "Share" }, Buttons);
		Click("Select");
		Assert.DoesNotContain("Select", Buttons);
		Assert.Contains("Read", Buttons);
		Click("Home");
		Assert.DoesNotContain("Read", Buttons);
		Click("Share");
		Assert.Contains("[FB] ShareLink", AfterLogin(1));
		Facebook.Unity.FB.LogOut();
		Click("Invite");
		Assert.Contains("[FB] AppInvite", AfterLogin(2));
		Click("Back to Quiz");
		// Back to Quiz loads MenuScene.
		Assert.Equal("MenuScene", Engine.loadedScene);
	}
}
