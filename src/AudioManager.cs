using UnityEngine;

/// <summary>
/// Named sounds, each played through its own AudioSource. Music plays only while MUSIC_VOL allows
/// it and effects while SOUND_VOL does; both are stored as "True" or "False" and on when absent.
/// </summary>
public class AudioManager : MonoBehaviour {

	[System.Serializable]
	public class Sound {
		public string name;
		public AudioClip clip;
		public bool isMusic;
		public AudioSource source;
	}

	[SerializeField] private Sound[] sounds;

	void Awake () {
		foreach (Sound s in sounds) {
			s.source = gameObject.AddComponent<AudioSource>();
			s.source.clip = s.clip;
			s.source.loop = s.isMusic;
		}
	}

	/// <summary>
	/// A name the scene doesn't hold does nothing.
	/// </summary>
	public void Play (string _name) {
		Sound s = FindSound(_name);
		if (s != null && System.Convert.ToBoolean(PlayerPrefs.GetString(s.isMusic ? "MUSIC_VOL" : "SOUND_VOL", "True"))) {
			s.source.Play();
		}
	}

	/// <summary>
	/// Starts that music unless it is already playing.
	/// </summary>
	public void PlayBG (string _name) {
		Sound s = FindSound(_name);
		if (s != null && !s.source.isPlaying) {
			s.source.Play();
		}
	}

	public void Stop (string _name) {
		Sound s = FindSound(_name);
		if (s != null) {
			s.source.Stop();
		}
	}

	private Sound FindSound (string _name) {
		return System.Array.Find(sounds, s => s.name == _name);
	}
}
