// Stand-in for Unity's animation, audio and rendering components (Animation, AnimationState,
// AnimationClip, AudioSource, AudioClip, AudioListener, Texture, Material, Renderer, MeshRenderer).
// There is no device: a sound prints one line when it starts or stops, and an animation clip moves
// the local position from one point to another, sending its events by SendMessage when it loops.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length = 1;
		public Vector3 from, to;
		public List<string> events = new List<string>();
	}

	public class AnimationState {
		public float speed = 1, time;
		internal AnimationClip clip;
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }

		internal void Advance(float dt) {
			foreach (var s in states.Values) {
				s.time += dt * s.speed;
				while (s.time >= s.clip.length) {
					s.time -= s.clip.length;
					foreach (var e in s.clip.events) gameObject.SendMessage(e);
				}
				transform.localPosition = Vector3.Lerp(s.clip.from, s.clip.to, s.time / s.clip.length);
			}
		}
	}

	public class AudioClip : Object {
		public readonly float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Debug.Log("[sound] play " + clip?.name + " on " + name);
		}

		public void Stop() {
			if (isPlaying) Debug.Log("[sound] stop " + clip?.name + " on " + name);
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) {
			Debug.Log("[sound] once " + clip.name + " on " + name + " at pitch " + pitch);
		}
	}

	public class AudioListener : Behaviour { }

	public class Texture : Object {
		public Texture(string name) { this.name = name; }
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Renderer : Behaviour {
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }
}
