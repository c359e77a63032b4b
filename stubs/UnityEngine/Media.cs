// Stand-in for the Unity engine: rendering, sound and physics components. There is no renderer
// and no physics: sounds and animations are printed, contacts are sent by the host.
using System;

namespace UnityEngine {

	public class Material : Object {
		public Color color;

		public Material() {}

		public Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		// The first read gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if (!ownMaterial) {
					sharedMaterial = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class Camera : Behaviour {
		public Color backgroundColor;
	}

	public class Animation : Behaviour {
		public void Play(string animationName) {
			Console.WriteLine("[animation] " + name + ": " + animationName);
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("[sound] " + clip.name + " at " + position);
		}
	}

	public class Texture : Object {}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
	}
}
