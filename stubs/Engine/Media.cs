// Stand-in for the Unity engine's audio, animation and rendering: they record what is asked, and
// an AudioSource prints one line a sound.
using System.Collections.Generic;

namespace UnityEngine {

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; Debug.Log("sound: " + clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip sound) { Debug.Log("sound: " + sound); }
	}

	public class Animator : Behaviour {
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationClip : Object {
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public List<string> played = new List<string>();
		/// <summary>
		/// Only the name is recorded, and nothing fades or plays, unlike Unity, which queues the
		/// clip to play.
		/// </summary>
		public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { played.Add(animation); }
	}

	public class Shader : Object {
		public Shader(string name) { this.name = name; }
	}

	public class Material : Object {
		public Shader shader;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material instance;
		/// <summary>
		/// The first read makes an empty Material with no shader, whereas Unity copies the
		/// renderer's shared material.
		/// </summary>
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}

	public class MeshRenderer : Renderer {}
	public class SkinnedMeshRenderer : Renderer {}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
	}

	public class Texture : Object {}

	public class Texture2D : Texture {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
