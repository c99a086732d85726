using UnityEngine;

/// <summary>
/// Plays the game's sound effects and the radio chatter through two AudioSources it adds to its
/// own object.
/// </summary>
public class SoundHandler : MonoBehaviour {
	public static SoundHandler self;
	
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_missionStart;
	public AudioClip clip_typewriter;
	public AudioClip[] clip_chatter;
	
	AudioSource effectSource;
	AudioSource chatterSource;
	
	void Awake() {
		self = this;
		effectSource = gameObject.AddComponent<AudioSource>();
		chatterSource = gameObject.AddComponent<AudioSource>();
	}
	
	/// <summary>
	/// With overlap set the clip plays as a one-shot on top of whatever is playing (both crash
	/// clips together, the typewriter every other step); without it the clip replaces the one
	/// playing.
	/// </summary>
	public static void playClip(AudioClip inClip, bool overlap, float volume = 1f) {
		if(overlap) {
			self.effectSource.PlayOneShot(inClip, volume);
		} else {
			self.effectSource.clip = inClip;
			self.effectSource.volume = volume;
			self.effectSource.Play();
		}
	}
	
	/// <summary>
	/// A random line of radio chatter, unless one is still playing.
	/// </summary>
	public static void playChatter() {
		if(self.clip_chatter.Length == 0 || self.chatterSource.isPlaying) {
			return;
		}
		self.chatterSource.clip = self.clip_chatter[Random.Range(0, self.clip_chatter.Length)];
		self.chatterSource.Play();
	}
	
	public static void pauseAll() {
		self.effectSource.Pause();
		self.chatterSource.Pause();
	}
	
	public static void unPauseAll() {
		self.effectSource.UnPause();
		self.chatterSource.UnPause();
	}
}
