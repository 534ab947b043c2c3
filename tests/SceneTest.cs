using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ads;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The engine stand-in, Facebook and the ad network are shared by the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a scene of the example as a person does: reads the screen, clicks by name.</summary>
public abstract class SceneTest
{
	protected readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		PlayerPrefs.DeleteAll();
		FB.LogOut();
		Ad.failToLoad = false;
		Console.SetOut(output);
	}

	protected static List<string> Screen { get { return Play.Screen(); } }

	/// <summary>The names of the buttons on screen that can be clicked.</summary>
	protected static List<string> Buttons { get { return Screen.Where(l => l.StartsWith("[")).Select(l => l.Substring(1, l.IndexOf(']') - 1)).ToList(); } }

	protected static void Click(string name)
	{
		Assert.True(Play.Click(name), name + " is not on screen: " + string.Join(" | ", Screen));
	}

	/// <summary>What was printed after the nth login (from 1) finished.</summary>
	protected string AfterLogin(int n)
	{
		return output.ToString().Split("[FB] LogInWithPublishPermissions")[n];
	}

	protected int Count(string printed)
	{
		return output.ToString().Split('\n').Count(l => l.Trim() == printed);
	}
}
