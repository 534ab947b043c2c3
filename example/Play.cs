// The start: does the engine's part and no more. It builds a scene's objects as the scene file would
// (Scenes.cs), runs frames, prints what is on screen and clicks the button whose name is typed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class Play
{
	static readonly List<Button> clickable = new List<Button>();

	/// <summary>Builds the scene ("quiz" or "stories") and runs it until nothing is pending.</summary>
	public static void Load(string scene)
	{
		Engine.Reset();
		if (scene == "quiz") Scenes.Quiz();
		else if (scene == "stories") Scenes.Stories();
		else throw new ArgumentException("no scene " + scene + "; quiz or stories");
		Settle();
	}

	/// <summary>Runs frames until nothing is pending, for ten seconds of game time at most.</summary>
	public static void Settle()
	{
		float until = Time.time + 10;
		do Engine.Step(); while (Engine.Pending && Time.time < until);
	}

	/// <summary>
	/// The texts of the active objects that are not under an Animator whose last trigger is "hide",
	/// a clickable button as "[name] its texts".
	/// </summary>
	public static List<string> Screen()
	{
		clickable.Clear();
		var lines = new List<string>();
		foreach (var root in Engine.objects.Where(go => go.transform.parent == null)) Show(root, lines);
		return lines;
	}

	static void Show(GameObject go, List<string> lines)
	{
		if (!go.activeSelf || go.GetComponent<Animator>()?.lastTrigger == "hide") return;
		var text = go.GetComponent<TextMeshProUGUI>();
		if (!string.IsNullOrEmpty(text?.text)) lines.Add(Regex.Replace(text.text, "<[^>]*>", ""));
		var button = go.GetComponent<Button>();
		var inner = button != null && button.interactable ? new List<string>() : lines;
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, inner);
		if (inner != lines)
		{
			clickable.Add(button);
			lines.Add(("[" + go.name + "] " + string.Join(" ", inner)).TrimEnd());
		}
	}

	/// <summary>Clicks the button of that name that is on screen and can be clicked, then settles.</summary>
	public static bool Click(string name)
	{
		Screen();
		var button = clickable.FirstOrDefault(b => b.gameObject.name == name);
		if (button == null) return false;
		button.onClick.Invoke();
		Settle();
		return true;
	}

	static void Main(string[] args)
	{
		Load(args.Length > 0 ? args[0] : "quiz");
		string line = "";
		while (Engine.loadedScene == null && line != null && line.Trim() != "quit")
		{
			Console.WriteLine("----");
			Screen().ForEach(Console.WriteLine);
			Console.Write("> ");
			line = Console.ReadLine();
			if (line != null && line.Trim() != "quit" && !Click(line.Trim())) Console.WriteLine("No button \"" + line.Trim() + "\" to click.");
		}
		if (Engine.loadedScene != null) Console.WriteLine("Scene loaded: " + Engine.loadedScene);
	}
}
