// Stand-in for the Unity engine's UI, scene manager and TextMesh Pro, not the real thing: the members
// that the game's scripts call, with nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (var call in calls.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class RawImage : Behaviour
	{
		public Texture2D texture;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The current scene's objects are destroyed at the end of the frame; the host
		/// finds the name in Engine.loadedScene.</summary>
		public static void LoadScene(string sceneName)
		{
			Engine.loadedScene = sceneName;
			Engine.destroyQueue.AddRange(Engine.objects);
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Behaviour
	{
		public string text;
	}
}
