// Stand-in for the Unity engine, not the engine: only the members that the scripts in src/ call,
// plus Engine, the frame loop that the host in example/ drives. It prints what a player would see
// change, one line each. Invoke's delay is not counted: what is invoked runs in the next due step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

	public enum KeyCode { None, Escape }

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead (Object o) => o is null || o.destroyed;

		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || Dead (a) && Dead (b);

		public static bool operator != (Object a, Object b) => !(a == b);

		public static implicit operator bool (Object o) => !Dead (o);

		public override bool Equals (object o) => base.Equals (o);

		public override int GetHashCode () => base.GetHashCode ();

		public static T FindObjectOfType<T> () where T : Object => Engine.Components<T> (true).FirstOrDefault ();

		public static void DontDestroyOnLoad (Object target) => ((GameObject)target).kept = true;

		public static void Destroy (Object target) => Engine.Remove (o => o.Within ((GameObject)target));
	}

	public class GameObject : Object
	{
		public string tag;
		internal bool kept;
		internal readonly GameObject parent;
		internal readonly List<Component> components = new List<Component> ();
		bool activeSelf;

		/// <summary>
		/// The host builds its scenes with these: a parent, a tag and the active state an editor would set.
		/// </summary>
		public GameObject (string name, GameObject parent = null, bool active = true, string tag = "Untagged")
		{
			this.name = name;
			this.parent = parent;
			this.tag = tag;
			activeSelf = active;
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

		internal bool Kept => kept || parent != null && parent.Kept;

		internal bool Within (GameObject other) => ReferenceEquals (this, other) || parent != null && parent.Within (other);

		public void SetActive (bool value) => Engine.Change (ref activeSelf, value, name + (value ? " shown" : " hidden"));

		public static GameObject FindGameObjectWithTag (string tag) => Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> () => Engine.objects.Where (o => o.Within (this)).SelectMany (o => o.components).OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Awake runs at once on an active object; while the host builds a scene, after the build.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			if (!Engine.building && activeInHierarchy && component is MonoBehaviour behaviour) {
				behaviour.Awaken ();
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName));

		internal void Awaken ()
		{
			awoken = true;
			Message ("Awake");
		}

		/// <summary>
		/// Engine messages are found by name, private methods too, as the engine finds them.
		/// </summary>
		internal void Message (string methodName, params object[] args)
		{
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
		}
	}

	public class AudioSource : Component
	{
		public void Play () => Console.WriteLine ("sound " + gameObject.name + " played");

		public void Stop () => Console.WriteLine ("sound " + gameObject.name + " stopped");
	}

	public static class AudioListener
	{
		static float level = 1;

		public static float volume { get => level; set => Engine.Change (ref level, value, "volume " + value); }
	}

	public static class Time
	{
		static float scale = 1;

		public static float timeScale { get => scale; set => Engine.Change (ref scale, value, "time scale " + value); }
	}

	public static class Application
	{
		public static RuntimePlatform platform;

		public static void OpenURL (string url) => Console.WriteLine ("URL opened: " + url);

		public static void LoadLevel (int index) => SceneManagement.SceneManager.LoadScene (index);
	}

	/// <summary>
	/// Kept in memory for the run. Nothing but a script's or a test's own call sets a key.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int value) ? value : defaultValue;

		public static void SetInt (string key, int value) => ints [key] = value;
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) => key == Engine.pressed;
	}

	/// <summary>
	/// The engine's part that the host drives: the live objects, the frame step, scene loads and quit.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour, string)> invokes = new List<(MonoBehaviour, string)> ();
		internal static KeyCode pressed;
		internal static int sceneToLoad = -1;
		internal static bool building;

		/// <summary>
		/// Builds the objects of the scene with this build index.
		/// </summary>
		public static Action<int> BuildScene;

		public static IEnumerable<T> Components<T> (bool activeOnly) => objects.Where (o => o.activeInHierarchy || !activeOnly).SelectMany (o => o.components).OfType<T> ().ToList ();

		/// <summary>
		/// A change the player would see is printed; setting the same value again is not.
		/// </summary>
		internal static void Change<T> (ref T field, T value, string line)
		{
			if (!Equals (field, value)) {
				field = value;
				Console.WriteLine (line);
			}
		}

		internal static void Remove (Func<GameObject, bool> which)
		{
			foreach (GameObject o in objects.Where (which).ToList ()) {
				objects.Remove (o);
				o.destroyed = true;
				o.components.ForEach (c => c.destroyed = true);
			}
		}

		/// <summary>
		/// Start once before a behaviour's first Update, then the command (a button or a script's
		/// call), Update, the invokes that are due and, last, a scene load that was asked for.
		/// </summary>
		public static void Frame (Action command = null, KeyCode key = KeyCode.None)
		{
			pressed = key;
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour> (true).Where (b => !b.started)) {
				behaviour.started = true;
				behaviour.Message ("Start");
			}
			command?.Invoke ();
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour> (true)) {
				behaviour.Message ("Update");
			}
			pressed = KeyCode.None;
			var due = invokes.ToList ();
			invokes.Clear ();
			foreach ((MonoBehaviour behaviour, string methodName) in due.Where (i => i.Item1)) {
				behaviour.Message (methodName);
			}
			if (sceneToLoad >= 0) {
				LoadScene (sceneToLoad);
			}
		}

		/// <summary>
		/// Every object not kept by DontDestroyOnLoad goes with its children, the host builds the new
		/// scene, its behaviours awake and every live behaviour hears OnLevelWasLoaded.
		/// </summary>
		public static void LoadScene (int index)
		{
			sceneToLoad = -1;
			Remove (o => !o.Kept);
			Console.WriteLine ("scene " + index + " loaded");
			building = true;
			BuildScene (index);
			building = false;
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour> (true).Where (b => !b.awoken)) {
				behaviour.Awaken ();
			}
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour> (false)) {
				behaviour.Message ("OnLevelWasLoaded", index);
			}
		}

		public static void Quit ()
		{
			foreach (MonoBehaviour behaviour in Components<MonoBehaviour> (false)) {
				behaviour.Message ("OnApplicationQuit");
			}
		}

		/// <summary>
		/// Back to a fresh process: no objects, no keys, time and volume at 1.
		/// </summary>
		public static void Reset ()
		{
			Remove (o => true);
			invokes.Clear ();
			sceneToLoad = -1;
			PlayerPrefs.ints.Clear ();
			Time.timeScale = 1;
			AudioListener.volume = 1;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		string shown;

		public string text {
			get => shown;
			set {
				shown = value;
				if (value != string.Empty) {
					Console.WriteLine (gameObject.name + " text: " + value);
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;

		public static void LoadSceneAsync (int sceneBuildIndex) => LoadScene (sceneBuildIndex);
	}
}
