/*
 * Plays audioClip once, after fLateTm seconds, through the scene's AudioListener object, and
 * destroys itself once the delay and the clip have both passed.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour {
	
	public AudioClip audioClip;
	public float fLateTm = 0;
	public float volume=1;
	
	public float pitch=1;
	void Start () {
		GameObject.DestroyObject(this.gameObject, audioClip.length+fLateTm);
	}
	
	void Update () {
		fLateTm-=Time.deltaTime;
		if (fLateTm <= 0 && this.enabled) {
			AudioListener listener = GameObject.FindObjectOfType(typeof(AudioListener)) as AudioListener;
			if (listener) {
				AudioSource audDefault = listener.audio;
				if (audDefault == null) {
					audDefault = listener.gameObject.AddComponent<AudioSource>();
				}
				audDefault.pitch = pitch;
				audDefault.PlayOneShot(audioClip, volume);
				// Disabling stops Update, so the clip plays only once; with no listener found, it
				// retries every frame.
				this.enabled = false;
			}
		}
	}
}
