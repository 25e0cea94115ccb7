using UnityEngine;

/// <summary>
/// Plays effects and the background music on its own GameObject, which survives scene loads. The
/// sound and music switches are kept in KeyValue (on by default) and read in onLaunch, once the
/// KeyValue prefix is set; signalOnSoundChanged fires when the sound switch changes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private const string SOUND_KEY = "sound.on";
	private const string MUSIC_KEY = "music.on";

	private static SoundManager _instance;

	private static bool _sound_on = true;
	private static bool _music_on = true;

	public readonly SignalVoid signalOnSoundChanged = new SignalVoid();

	private AudioSource _effects;
	private AudioSource _music;

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("SoundManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundManager>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_effects = gameObject.AddComponent<AudioSource>();
		_music = gameObject.AddComponent<AudioSource>();
		_music.loop = true;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public void onLaunch()
	{
		_sound_on = KeyValue.readBool(SOUND_KEY, true);
		_music_on = KeyValue.readBool(MUSIC_KEY, true);
		if (!_music_on)
			_music.Pause();
		signalOnSoundChanged.Invoke();
	}

	public static bool isSoundOn
	{
		get { return _sound_on; }
		set
		{
			if (_sound_on == value)
				return;
			_sound_on = value;
			KeyValue.writeBool(SOUND_KEY, value);
			if (!value)
				Instance._effects.Stop();
			Instance.signalOnSoundChanged.Invoke();
		}
	}

	public static bool isMusicOn
	{
		get { return _music_on; }
		set
		{
			if (_music_on == value)
				return;
			_music_on = value;
			KeyValue.writeBool(MUSIC_KEY, value);
			AudioSource music = Instance._music;
			if (!value)
				music.Pause();
			else if (music.clip != null)
				music.Play();
		}
	}

	public static void playEffect(AudioClip clip)
	{
		if (clip == null || !_sound_on)
			return;
		Instance._effects.PlayOneShot(clip);
	}

	/// <summary>
	/// The clip that is already playing goes on, so reopening a scene does not restart its music.
	/// With the music off the clip is only set, and plays when the music is turned on.
	/// </summary>
	public static void playBackgroundMusic(AudioClip clip)
	{
		AudioSource music = Instance._music;
		if (music.clip == clip)
			return;
		music.Stop();
		music.clip = clip;
		if (clip != null && _music_on)
			music.Play();
	}
}
