// Stand-in for the Unity engine: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class RPC : Attribute {}

	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored, so adding a script never adds the component it requires, unlike
		/// Unity, which adds it along with the script.
		/// </summary>
		public RequireComponent(Type type) {}
	}

	public class Object {
		[NonSerialized] internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) {
			Component c = o as Component;
			return (object)o != null && !o.destroyed && (c == null || !c.gameObject.destroyed);
		}

		/// <summary>
		/// Takes the object out at once, where Unity waits until the end of the current frame; only
		/// a GameObject is accepted here.
		/// </summary>
		public static void Destroy(GameObject go) {
			go.transform.SetParent(null);
			go.Leave(true);
		}

		public static void DontDestroyOnLoad(Object o) {
			(o as GameObject ?? ((Component)o).gameObject).keep = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Only components are searched, so typeof(GameObject) finds nothing here, while Unity
		/// returns the active game objects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.scene)
				if (go.Active)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		// Copies the object with its children and components into the scene; references inside
		// the copied tree point to the copies, the others are kept.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Copy(src, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Awaken();
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			go.transform.SetParent(parent);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.Attach(c.GetType());
			foreach (Transform child in src.transform.children)
				Copy(child.gameObject, go.transform, map);
			return go;
		}

		static object Map(object value, Dictionary<Object, Object> map) {
			Object copy;
			if (value is Object && map.TryGetValue((Object)value, out copy)) return copy;
			Array array = value as Array;
			if (array == null) return value;
			Array copied = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++) copied.SetValue(Map(array.GetValue(i), map), i);
			return copied;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal bool keep;
		internal bool inScene;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			inScene = true;
			Host.scene.Add(this);
		}

		internal bool Active {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.Active); }
		}

		internal Component Attach(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Takes the object and its children out of the scene, as a destroyed or a prefab asset.
		internal void Leave(bool destroy) {
			destroyed = destroy;
			inScene = false;
			Host.scene.Remove(this);
			foreach (Transform child in transform.children) child.gameObject.Leave(destroy);
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Attach(typeof(T));
			if (inScene && !Host.building) Host.Awaken();
			return c;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public void SendMessage(string methodName, object value) {
			// Nothing is reported when no script has the method, unlike Unity's SendMessage, which
			// logs an error by default.
			Host.Send(this, methodName, value);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components)
				if (c is T) return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : class {
			return components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();
		}

		public T GetComponentInChildren<T>() where T : class {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : class {
			if (!activeSelf) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object {
		[NonSerialized] public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform p) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 position {
			// No scale is modelled, so the parent's rotation and position alone map local to
			// world, where Unity also applies the parents' scale.
			get { return parentTransform ? parentTransform.rotation * localPosition + parentTransform.position : localPosition; }
			set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}
	}
}
