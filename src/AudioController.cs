using UnityEngine;

/// <summary>
/// Plays the vocals, sound effects and music. Clips load by name from Resources ("Audio/Vocal/",
/// "Audio/SFX/", "Audio/Music/"); a missing clip plays nothing and lasts 0 seconds. The sources sit
/// on one object kept across levels, created on first use and again if it was destroyed.
/// </summary>
public static class AudioController
{
	public enum VocalGame
	{
		triksOversikt,
		hallo,
		drikkelyd,
		naturlig_rik
	}
	
	public enum SoundFX
	{
		buttonClick1
	}
	
	public enum musicStates
	{
		noMusic,
		game,
		menu
	}
	
	private static GameObject _holder;
	private static AudioSource _vocalSource;
	private static AudioSource _sfxSource;
	private static AudioSource _musicSource;
	
	private static musicStates _musicState = musicStates.noMusic;
	
	/// <summary>
	/// Time.time at which the current vocal has finished: its start, plus its delay, plus its length.
	/// </summary>
	private static float _vocalEndTime;
	
	public static void Init()
	{
		CreateSources();
	}
	
	/// <summary>
	/// True from PlayVocal until the vocal's delay and length have passed, or StopVocal.
	/// </summary>
	public static bool IsSpeaking
	{
		get { return _holder != null && Time.time < _vocalEndTime; }
	}
	
	public static void PlayVocal(VocalGame __vocal)
	{
		PlayVocal(__vocal, 0.0f);
	}
	
	public static void PlayVocal(VocalGame __vocal, float __delay)
	{
		StopVocal();
		
		_vocalSource.clip = LoadClip("Audio/Vocal/" + __vocal);
		_vocalSource.PlayDelayed(__delay);
		_vocalEndTime = Time.time + __delay + GetCurrentVocalLength();
	}
	
	public static void StopVocal()
	{
		CreateSources();
		
		_vocalSource.Stop();
		_vocalEndTime = 0;
	}
	
	/// <summary>
	/// Length in seconds of the current vocal's clip; 0 without one.
	/// </summary>
	public static float GetCurrentVocalLength()
	{
		if (_vocalSource == null || _vocalSource.clip == null)
			return 0;
		
		return _vocalSource.clip.length;
	}
	
	public static void PlaySoundFX(SoundFX __sound)
	{
		CreateSources();
		
		_sfxSource.Stop();
		_sfxSource.clip = LoadClip("Audio/SFX/" + __sound);
		_sfxSource.Play();
	}
	
	/// <summary>
	/// Starts the state's music, looping; the music already playing for the same state goes on.
	/// </summary>
	public static void SetMusicState(musicStates __state)
	{
		CreateSources();
		
		if (__state == _musicState)
			return;
		
		_musicState = __state;
		_musicSource.Stop();
		
		if (__state == musicStates.noMusic)
			return;
		
		_musicSource.clip = LoadClip("Audio/Music/" + __state);
		_musicSource.loop = true;
		_musicSource.Play();
	}
	
	private static void CreateSources()
	{
		if (_holder != null)
			return;
		
		_holder = new GameObject("_AudioController");
		GameObject.DontDestroyOnLoad(_holder);
		
		_vocalSource = _holder.AddComponent<AudioSource>();
		_sfxSource = _holder.AddComponent<AudioSource>();
		_musicSource = _holder.AddComponent<AudioSource>();
		_musicState = musicStates.noMusic;
	}
	
	private static AudioClip LoadClip(string __path)
	{
		return Resources.Load(__path, typeof(AudioClip)) as AudioClip;
	}
}
