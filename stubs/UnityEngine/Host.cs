// Stand-in for the Unity engine: the host's side. It registers the levels, builds prefabs, sets
// each frame's input and runs the frame loop; the frame's GUI is its screen text.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool building;
		internal static int levelToLoad = -1;
		static Action[] levels;
		static List<Collider[]> contacts = new List<Collider[]>();

		// This frame's input: clicked button labels, typed text by field number, buttons down,
		// the left mouse button; axes hold until changed.
		public static HashSet<string> clicks = new HashSet<string>();
		public static Dictionary<int, string> typed = new Dictionary<int, string>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static bool mouse;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		// Clears everything and loads level 0 of the given level builders.
		public static void Start(params Action[] levelBuilders) {
			scene.Clear();
			axes.Clear();
			Network.isServer = Network.isClient = false;
			levels = levelBuilders;
			Load(0);
		}

		// Takes a built object out of the scene as a prefab asset.
		public static void Prefab(GameObject go) {
			go.Leave(false);
		}

		// A physics contact between two colliders, sent in the next frame.
		public static void Touch(Collider a, Collider b) {
			contacts.Add(new Collider[] { a, b });
		}

		public static string Frame() {
			GUILayout.lines.Clear();
			GUILayout.fieldCount = 0;
			foreach (MonoBehaviour b in Scripts())
				if (b.enabled && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (Collider[] pair in contacts) {
				Contact(pair[0], pair[1]);
				Contact(pair[1], pair[0]);
			}
			contacts.Clear();
			foreach (string phase in new string[] { "Update", "OnGUI" })
				foreach (MonoBehaviour b in Scripts())
					if (b && b.enabled && b.started && b.gameObject.Active) {
						Call(b, phase);
						GUILayout.Close();
					}
			if (levelToLoad >= 0) {
				Load(levelToLoad);
				Broadcast("OnLevelWasLoaded", Application.loadedLevel);
			}
			clicks.Clear();
			typed.Clear();
			buttons.Clear();
			mouse = false;
			return string.Join("\n", GUILayout.lines) + "\n";
		}

		static void Contact(Collider a, Collider b) {
			if (a.isTrigger || b.isTrigger) {
				Try(() => Send(a.gameObject, "OnTriggerEnter", b));
				Try(() => Send(a.gameObject, "OnTriggerStay", b));
			} else {
				Try(() => Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject }));
			}
		}

		// Destroys the scene but the objects kept on load and builds the level.
		static void Load(int index) {
			levelToLoad = -1;
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null && !go.keep) Object.Destroy(go);
			building = true;
			levels[index]();
			building = false;
			Application.loadedLevel = index;
			Awaken();
		}

		internal static void Awaken() {
			foreach (MonoBehaviour b in Scripts())
				if (!b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				if (go.Active) scripts.AddRange(go.GetComponents<MonoBehaviour>());
			return scripts;
		}

		internal static void Broadcast(string methodName, params object[] args) {
			foreach (GameObject go in scene.ToArray())
				Try(() => Send(go, methodName, args));
		}

		static void Call(MonoBehaviour b, string methodName) {
			Try(() => Invoke(b, methodName, new object[0]));
		}

		static void Try(Action action) {
			try {
				action();
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message);
			}
		}

		// Calls the method, public or not, on each script of the object, when it is active.
		internal static void Send(GameObject go, string methodName, params object[] args) {
			if (go.Active) foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Invoke(b, methodName, args);
		}

		static void Invoke(MonoBehaviour b, string methodName, object[] args) {
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetParameters().Length == args.Length) {
					m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
		}
	}
}
