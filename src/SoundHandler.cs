using UnityEngine;

/// <summary>
/// Plays the game's clips through its AudioSource.
/// </summary>
public class SoundHandler : MonoBehaviour {

	public static SoundHandler self;

	public AudioClip clip_button;
	public AudioClip clip_typewriter;
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;

	void Awake () {
		self = this;
	}

	/// <summary>
	/// inOneShot plays the clip over whatever is playing; otherwise it takes the source's place.
	/// </summary>
	public static void playClip (AudioClip inClip, bool inOneShot = false, float inVolume = 1f) {
		AudioSource source = self.GetComponent<AudioSource>();
		if (inOneShot) {
			source.PlayOneShot(inClip, inVolume);
		} else {
			source.clip = inClip;
			source.volume = inVolume;
			source.Play();
		}
	}
}
