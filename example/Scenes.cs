// The two scenes, built as their scene files would build them: the objects that the scripts look up,
// by the names, child positions and fields their code uses, and what the inspector wires. Art that is
// missing (sprites, sounds) is a blank placeholder.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Calvevia.Games.PinoyMegaQuiz2;
using Calvevia.Games.PinoyMegaQuiz.HorrorStories;

/// <summary>
/// Only objects are created here. Each GameObject adds itself to Engine.objects when constructed,
/// so Play.Load calls Engine.Reset first and runs frames afterwards. Behaviours are visited in the
/// order their objects were made, so scripts made earlier get their Start earlier in the first
/// frame.
/// </summary>
public static class Scenes
{
	public static void Quiz()
	{
		// Camera.main finds the first active Camera through FindObjectOfType, and this object
		// supplies it.
		new GameObject("Main Camera").AddComponent<Camera>();
		// AdManager.ShowRewardedVideo gets its GameManager by GetComponent on its own object, so
		// both scripts must share this object.
		var gameObject = new GameObject("GameManager");
		gameObject.AddComponent<GameManager>();
		gameObject.AddComponent<AdManager>();

		// Play.Screen walks root objects and their children in order, so the creation order below
		// is the order of the printed lines.
		var canvas = new GameObject("Canvas");
		Text("txtLevel", canvas);
		Text("txtScore", canvas);
		MakeButton("btnHint", canvas);
		MakeButton("btnSkip", canvas);
		var dropdownButton = MakeButton("Dropdown", canvas);
		var contentView = Make("ContentView", canvas);
		contentView.AddComponent<Animator>();
		var question = Make("Question", contentView);
		question.AddComponent<Question>();
		Text("Text", question);
		// Makes one button per enum value from Letter.A to Letter.D inclusive. Each button is
		// named by the value's ToString, and its Answer holds that value.
		for (var letter = Letter.A; letter <= Letter.D; letter++) {
			MakeButton(letter.ToString(), contentView).gameObject.AddComponent<Answer>().letter = letter;
		}

		var dropDown = Make("DropDown", canvas);
		dropDown.AddComponent<DropDownManager>();
		var dropDownAnimator = dropDown.AddComponent<Animator>();
		// The first Step syncs the Animator's Enable(true), which stores this trigger as its
		// default. Play.Screen therefore skips DropDown at the start, and DropDown goes back to
		// hidden each time it is reactivated.
		dropDownAnimator.SetTrigger("hide");
		Set(dropDown.GetComponent<DropDownManager>(), "shareIcon", new Sprite());
		var panel = Make("Panel", dropDown);
		MakeButton("Invite", panel);
		MakeButton("Share", panel).gameObject.AddComponent<Image>();
		MakeButton("Leaderboard", panel);
		MakeButton("Menu", panel);
		// The inspector wiring: clicking Dropdown sets the trigger to "show", after which
		// Play.Screen lists the panel's buttons.
		dropdownButton.onClick.AddListener(() => dropDownAnimator.SetTrigger("show"));

		var leaderboard = new GameObject("Leaderboard").AddComponent<Leaderboard>();
		var leaderboardPanel = Make("LeaderboardPanel", leaderboard.gameObject, false);
		leaderboardPanel.AddComponent<Animator>();
		Text("Title", leaderboardPanel, "LEADERBOARD");
		var prefabs = new GameObject("Prefabs");
		// Prefabs is inactive, so nothing under it is active in the hierarchy. Screen, Find and
		// FindObjectsOfType skip the template, and its scripts never Start.
		prefabs.SetActive(false);
		var entry = Make("Entry", prefabs).AddComponent<Entry>();
		// Object.Instantiate remaps fields that point into the original onto the copy's parts.
		// Each cloned row therefore writes to its own texts.
		Set(entry, "txtRank", Text("Rank", entry.gameObject));
		Set(entry, "txtName", Text("Name", entry.gameObject));
		Set(entry, "txtScore", Text("Score", entry.gameObject));
		Set(leaderboard, "leaderboardPanel", leaderboardPanel);
		Set(leaderboard, "container", Make("Container", leaderboardPanel));
		Set(leaderboard, "frienddEntry", entry.gameObject);
		// The Back button hides the leaderboard through its own Show(false).
		MakeButton("Back", leaderboardPanel).onClick.AddListener(() => leaderboard.Show(false));
		new GameObject("FbManager").AddComponent<FbManager>();

		var popups = new GameObject("Popups");
		popups.AddComponent<Popups>();
		// Popup returns the Panel child, while the script sits on the popup itself, which is why
		// the script is read from the panel's parent.
		panel = Popup<FinalAswer>("FinalAswer", popups);
		Text("Text", panel, "FINAL ANSWER?");
		MakeButton("Yes", panel);
		MakeButton("No", panel);

		panel = Popup<CorrectAnswer>("CorrectAnswer", popups);
		var correctAnswer = panel.transform.parent.GetComponent<CorrectAnswer>();
		correctAnswer.ac_correct = new AudioClip();
		correctAnswer.ac_wrong = new AudioClip();
		Text("Text", panel, "ANG TAMANG SAGOT:");
		Text("txtAnswer", panel);
		MakeButton("Continue", panel);
		MakeButton("Try Again", panel);

		panel = Popup<WatchAd>("WatchAd", popups);
		Text("Text", panel, "Manood ng ad para sa 3 hint?");
		MakeButton("Watch Ad", panel);
		MakeButton("Not Now", panel);
		// This panel starts inactive. AdManager.ShowRewardedVideo calls watchAd.ShowTryAgain when
		// the video does not load, for example after Ad.failToLoad is set.
		var tryAgain = Make("TryAgainPanel", panel, false);
		Text("Text", tryAgain, "Walang ad ngayon. Subukan muli mamaya.");
		MakeButton("OK", tryAgain);

		panel = Popup<PlayerTitle>("PlayerTitle", popups);
		var playerTitle = panel.transform.parent.GetComponent<PlayerTitle>();
		playerTitle.isOnGame = true;
		Set(playerTitle, "picture", Make("Picture", panel).AddComponent<RawImage>());
		Set(playerTitle, "tPlayerName", Text("Name", panel));
		Set(playerTitle, "tPlayerTitle", Text("Title", panel));
		Set(playerTitle, "btnShare", MakeButton("Share", panel));
		Set(playerTitle, "btnClose", MakeButton("Close", panel));
	}

	public static void Stories()
	{
		// The main menu finds an active AdManager, and the reader, inactive there, keeps its own.
		new GameObject("AdManager").AddComponent<AdManager>();
		var mainMenu = new GameObject("MainMenu").AddComponent<MainMenu>();
		mainMenu.gameObject.AddComponent<FbManager>();
		Text("Title", Make("Menu", mainMenu.gameObject), "MGA KWENTONG KATATAKUTAN");
		var menuButtons = new List<GameObject>();
		// Each pair names a MainMenu field and its button. The list keeps this order, so index 3
		// is Share.
		foreach (var (field, name) in new[] { ("btnSelect", "Select"), ("btnBackToMegaQuiz", "Back to Quiz"), ("btnInvite", "Invite"), ("btnShare", "Share") }) {
			var button = MakeButton(name, mainMenu.gameObject);
			Set(mainMenu, field, button);
			menuButtons.Add(button.gameObject);
		}
		menuButtons[3].AddComponent<Image>();
		// FieldInfo.SetValue throws ArgumentException unless the field's type accepts a
		// List<GameObject>.
		Set(mainMenu, "hideOrShowObject", menuButtons);
		Set(mainMenu, "share_img", new Sprite());

		var storySelection = new GameObject("StorySelection").AddComponent<StorySelection>();
		var selectionAnimator = storySelection.gameObject.AddComponent<Animator>();
		// This uses the same default-trigger behaviour as DropDown, so the selection starts hidden
		// until a click sets another trigger.
		selectionAnimator.SetTrigger("hide");
		Set(mainMenu, "storySelection", storySelection);
		Make("Cards", storySelection.gameObject);
		Set(storySelection, "btnBack", MakeButton("Back", storySelection.gameObject));
		Set(storySelection, "btnNext", MakeButton("Next", storySelection.gameObject));
		MakeButton("Home", storySelection.gameObject).onClick.AddListener(() => {
			mainMenu.enableMainMenu(true);
			selectionAnimator.SetTrigger("hide");
		});
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		// The card is inactive in itself as well as under Prefabs. Instantiate copies the card's
		// own flag, so a clone stays off screen until something activates it, such as
		// StoryView.ShowOnSelection(true).
		var card = Make("StoryCard", prefabs, false).AddComponent<StoryView>();
		Set(card, "txtName", Text("Name", card.gameObject));
		Set(card, "btnRead", MakeButton("Read", card.gameObject));
		storySelection.storyTemplate = card.gameObject;

		var readStory = new GameObject("ReadStory").AddComponent<ReadStory>();
		// AdManager.RequestBanner finds ReadStory by GetComponent on its own object and then calls
		// AdjustControls, so this AdManager must share the reader's object.
		readStory.gameObject.AddComponent<AdManager>();
		// While this object is inactive, its scripts don't Start, and FindObjectOfType skips them.
		readStory.gameObject.SetActive(false);
		storySelection.readStory = readStory;
		Set(readStory, "title", Text("Title", readStory.gameObject));
		var contents = Make("Contents", readStory.gameObject);
		Set(readStory, "contents", contents.AddComponent<CanvasGroup>());
		Set(readStory, "paragraphContainer", Text("Page", contents));
		Set(readStory, "bg1", Make("Background", readStory.gameObject).AddComponent<CanvasGroup>());
		var controls = Make("Controls", readStory.gameObject);
		Set(readStory, "btnBack", MakeButton("Back", controls));
		Set(readStory, "btnNext", MakeButton("Next", controls));
		MakeButton("Close", readStory.gameObject).onClick.AddListener(() => mainMenu.ShowSelection(true));
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		// SetParent and SetActive each call Engine.Sync. Sync does nothing until the first Step
		// after Reset, so building a scene fires no OnEnable or OnDisable.
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
		label.text = text;
		return label;
	}

	/// <summary>A button whose first child holds its text.</summary>
	static Button MakeButton(string name, GameObject parent)
	{
		var button = Make(name, parent).AddComponent<Button>();
		// The "Text" child is the button's first child. It starts empty, so Play.Screen prints
		// such a button as "[name]" alone.
		Text("Text", button.gameObject);
		return button;
	}

	/// <summary>A popup, inactive until shown, with an Animator; returns its first child, the panel
	/// that its properties read by position.</summary>
	static GameObject Popup<T>(string name, GameObject parent) where T : Component, new()
	{
		var popup = Make(name, parent, false);
		popup.AddComponent<T>();
		popup.AddComponent<Animator>();
		// The panel is active, but it stays hidden until the popup itself is activated.
		return Make("Panel", popup);
	}

	/// <summary>What the inspector sets on a script's serialized field.</summary>
	static void Set(object script, string field, object value)
	{
		// GetField finds only public fields and fields the script's own type declares, not private
		// fields of a base class. An unknown name makes GetField return null, and the call then
		// throws NullReferenceException.
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
	}
}
