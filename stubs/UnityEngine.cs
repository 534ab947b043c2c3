// Stand-in for the Unity engine, not the real thing: only the parts of UnityEngine that the game's
// scripts call, with a frame loop (Engine.Step), coroutines and Invoke, so that the scripts run as
// Unity runs them. Nothing is rendered, played or downloaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine: the loaded scene's objects and the frame loop.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static bool running;
		internal static int frame;

		/// <summary>The scene that the code asked to load, for the host; null while none.</summary>
		public static string loadedScene;

		/// <summary>Empties the scene; the next Step is the first frame of a new one.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			running = false;
			loadedScene = null;
		}

		static MonoBehaviour[] Behaviours()
		{
			return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
		}

		/// <summary>Calls OnEnable or OnDisable where an object's activity has changed.</summary>
		internal static void Sync()
		{
			if (!running) return;
			foreach (var b in objects.SelectMany(go => go.components).OfType<Behaviour>().ToArray())
			{
				bool on = b.isActiveAndEnabled;
				if (on != b.enabledState)
				{
					b.enabledState = on;
					b.Enable(on);
				}
			}
		}

		/// <summary>True while a Start, an Invoke, a coroutine or a Destroy is still to run.</summary>
		public static bool Pending
		{
			get
			{
				return destroyQueue.Count > 0 || Behaviours().Any(b => b.routines.Count > 0 || b.invokes.Count > 0
					|| (b.isActiveAndEnabled && !b.started));
			}
		}

		/// <summary>One frame of Time.fixedDeltaTime: Starts, due Invokes, coroutines, Update, Destroys.</summary>
		public static void Step()
		{
			running = true;
			Sync();
			frame++;
			foreach (var b in Behaviours().Where(b => b.isActiveAndEnabled && !b.started))
			{
				b.started = true;
				if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			foreach (var b in Behaviours())
			{
				foreach (var due in b.invokes.Where(i => i.time <= Time.time).ToList())
				{
					b.invokes.Remove(due);
					if (!b.gameObject.destroyed) b.Call(due.method);
				}
			}
			foreach (var b in Behaviours())
			{
				foreach (var c in b.routines.ToArray()) c.Step();
				b.routines.RemoveAll(c => c.done);
			}
			foreach (var b in Behaviours().Where(b => b.isActiveAndEnabled)) b.Call("Update");
			foreach (var go in destroyQueue.ToArray().SelectMany(Walk))
			{
				objects.Remove(go);
				go.destroyed = true;
				foreach (var b in go.components.OfType<MonoBehaviour>())
				{
					if (b.enabledState) b.Enable(false);
					b.StopAllCoroutines();
					b.invokes.Clear();
				}
			}
			foreach (var go in destroyQueue) go.transform.SetParent(null);
			destroyQueue.Clear();
		}

		/// <summary>The object and all under it, depth first.</summary>
		public static IEnumerable<GameObject> Walk(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Walk(t.gameObject)));
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// A deep copy: fields of the copy's components that pointed at parts of the original point
		/// at the same parts of the copy; click listeners are not copied.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<object, object>();
			var copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>())
			{
				for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = f.GetValue(c);
						if (value != null && map.TryGetValue(value, out var part)) f.SetValue(c, part);
						else if (value is Events.UnityEvent) f.SetValue(c, Activator.CreateInstance(value.GetType()));
					}
				}
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name) { active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var c in original.components)
			{
				var part = c.Clone();
				copy.components.Add(part);
				map[c] = part;
			}
			foreach (var child in original.transform.children) Copy(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		/// <summary>Takes effect at the end of the frame; a texture holds nothing to free.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) Engine.destroyQueue.Add(go);
		}

		/// <summary>Active objects only.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool destroyed;

		/// <summary>Every object carries a RectTransform.</summary>
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			Engine.Sync();
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>Active objects only.</summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>This object and those under it; active ones only unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return Engine.Walk(gameObject).Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var found = t.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A direct child by name.</summary>
		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(t => t.gameObject.name == name);
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
			Engine.Sync();
		}

		public void SetAsFirstSibling()
		{
			parent.children.Remove(this);
			parent.children.Insert(0, this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool enabledState;

		public bool isActiveAndEnabled { get { return enabled && !gameObject.destroyed && gameObject.activeInHierarchy; } }

		/// <summary>A copy is a new object: its OnEnable is still to come.</summary>
		internal override Component Clone()
		{
			var copy = (Behaviour)base.Clone();
			copy.enabledState = false;
			return copy;
		}

		/// <summary>The object has become active (on) or inactive in the hierarchy.</summary>
		internal virtual void Enable(bool on)
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<(float time, string method)> invokes = new List<(float, string)>();

		internal override Component Clone()
		{
			var copy = (MonoBehaviour)base.Clone();
			copy.started = false;
			copy.routines = new List<Coroutine>();
			copy.invokes = new List<(float, string)>();
			return copy;
		}

		internal override void Enable(bool on)
		{
			Call(on ? "OnEnable" : "OnDisable");
			if (!on) StopAllCoroutines();
		}

		/// <summary>Calls a method of this script by name, private too; null when it has none.</summary>
		internal object Call(string method)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>Runs the routine up to its first yield, then on from frame to frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			routines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			routines.ForEach(c => c.done = true);
			routines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add((Time.time + time, methodName));
		}

		public void CancelInvoke(string methodName)
		{
			invokes.RemoveAll(i => i.method == methodName);
		}
	}

	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal YieldInstruction wait;
		internal bool done;
		int lastFrame = -1;

		internal override bool keepWaiting { get { return !done; } }

		/// <summary>Resumes the routine once a frame, when what it waits for is over.</summary>
		internal void Step()
		{
			if (done || lastFrame == Engine.frame || (wait != null && wait.keepWaiting)) return;
			lastFrame = Engine.frame;
			if (routine.MoveNext()) wait = routine.Current as YieldInstruction;
			else done = true;
		}
	}

	public class WaitForSeconds : YieldInstruction
	{
		readonly float until;

		public WaitForSeconds(float seconds)
		{
			until = Time.time + seconds;
		}

		internal override bool keepWaiting { get { return Time.time < until; } }
	}

	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class ResourceRequest : YieldInstruction
	{
		public Object asset;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.json beside the program; the asset is null when there is none.</summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return new ResourceRequest { asset = File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null };
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return Engine.frame * fixedDeltaTime; } }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return ints.TryGetValue(key, out var value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>From min to max - 1.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>Remembers the last trigger. The trigger set before its object first became active is
	/// its default state, to which it returns each time its object is activated again.</summary>
	public class Animator : Behaviour
	{
		public string lastTrigger;
		string defaultTrigger;
		bool seen;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
		}

		internal override void Enable(bool on)
		{
			if (!on) return;
			if (seen) lastTrigger = defaultTrigger;
			else defaultTrigger = lastTrigger;
			seen = true;
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>No sound: plays nothing.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public enum TextureFormat { RGB24 }

	/// <summary>No renderer: the pixels stay blank.</summary>
	public class Texture2D : Object
	{
		readonly byte[] pixels;

		public Texture2D(int width, int height)
		{
			pixels = new byte[width * height * 3];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		/// <summary>The blank pixels as they are, with no encoder.</summary>
		public byte[] EncodeToPNG()
		{
			return (byte[])pixels.Clone();
		}
	}

	/// <summary>No network: downloads nothing.</summary>
	public class WWW : YieldInstruction
	{
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			files[fieldName] = contents;
		}
	}
}
