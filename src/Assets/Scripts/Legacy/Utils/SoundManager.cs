/*
 * Plays music and sound effects from clips loaded by name under a Sounds resources folder. Clips
 * are cached by name along with the time since each last played, which Update advances every
 * frame. Effects can be throttled per clip, picked at random from numbered variants, and played on
 * any object; idle AudioSources there are reused before new ones are added. The music and effects
 * toggles are stored in PlayerPrefs, and Instance creates the manager on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	private class SoundClip
	{
		public AudioClip Clip;
		/// <summary>
		/// Starting at MaxValue means a clip is never throttled on its first play.
		/// </summary>
		public float TimeSinceLastPlay = float.MaxValue;
	}
	
	public void Awake()
	{
		GameObject go = new GameObject("MusicSource");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		
		musicSource = go.AddComponent<AudioSource>();
		
		// A missing pref reads as 1, so both toggles start enabled. The setters write the values
		// straight back.
		MusicEnabled = 1 == PlayerPrefs.GetInt("MusicEnabled", 1);
		FxEnabled = 1 == PlayerPrefs.GetInt("FxEnabled", 1);
	}
	
	private SoundClip GetClip(string clipName)
	{
		if (sounds.ContainsKey(clipName)) {
			return sounds [clipName];
		}
		
		string path = "Sounds/" + clipName;
		AudioClip clip = Resources.Load (path) as AudioClip;
		// Failed loads aren't cached, so each request for a missing name calls Resources.Load
		// again.
		if (null == clip) {
			return null;
		}
		
		SoundClip soundClip = new SoundClip();
		soundClip.Clip = clip;
		sounds.Add(clipName, soundClip);
		
		return soundClip;
	}
	
	/// <summary>
	/// MusicEnabled isn't checked here; music stays silent only because the source component is
	/// disabled.
	/// </summary>
	public AudioSource PlayMusic(string soundName, bool loop = false)
	{
		SoundClip soundClip = GetClip(soundName);
		if (soundClip == null) {
			return null;
		}
		
		musicSource.Stop();
		musicSource.clip = soundClip.Clip;
		musicSource.loop = loop;		
		musicSource.volume = DEFAULT_MUSIC_VOLUME;
		musicSource.Play();
		
		return musicSource;
	}
	
	/// <summary>
	/// Builds the names soundName, soundName1 … soundName(versionsCount-1), for example 3 gives
	/// "hit", "hit1", "hit2", and plays one of those that loads.
	/// </summary>
	public AudioSource PlaySound(string soundName, int versionsCount, float blockSameSoundDelay = 0f, GameObject sourceObject = null, bool loop = false, float delay = 0f)
	{
		string[] names = new string[versionsCount];
		
		for(int i=1; i<versionsCount; i++)
		{
			names[i] = soundName + i.ToString();	
		}
		names[0] = soundName;
					
		return PlaySound(names, blockSameSoundDelay, sourceObject, loop, delay);
	}
	
	public AudioSource PlaySound(string[] soundNames, float blockSameSoundDelay = 0f, GameObject sourceObject = null, bool loop = false, float delay = 0f)
	{
		List<string> existingSoundNames = new List<string>();
		
		for(int i=0; i<soundNames.Length; i++)
		{
			if (null != soundNames[i] && null != GetClip(soundNames[i]) )
			{
				existingSoundNames.Add(soundNames[i]);
			}
		}
		
		if(existingSoundNames.Count == 0)
		{
			return null;
		}
		
		// The int overload of Random.Range excludes its maximum, so each loaded variant is equally
		// likely.
		string soundName = existingSoundNames[	Random.Range(0, existingSoundNames.Count) ];
		return PlaySound(soundName, blockSameSoundDelay, sourceObject, loop, delay);
	}
	
	public AudioSource PlaySound(string soundName, float blockSameSoundDelay = 0f, GameObject sourceObject = null, bool loop = false, float delay = 0f)
	{
		if(!FxEnabled)
			return null;
		
		if(null == sourceObject)
		{
			sourceObject = this.gameObject;
		}
		
		SoundClip clip = GetClip(soundName);
		// The throttle is per clip name, not per object: a clip played within blockSameSoundDelay
		// seconds anywhere is skipped.
		if(clip == null || clip.TimeSinceLastPlay < blockSameSoundDelay) 
		{	
			return null;
		}
		// The timer resets before a source is found, so this call counts as a play.
		clip.TimeSinceLastPlay = 0f;
		
		AudioSource[] sources = sourceObject.GetComponents<AudioSource>();
		AudioSource source = null;
		for(int i=0; i<sources.Length && null == source; i++)
		{
			if(!sources[i].isPlaying)
			{
				source = sources[i];
				break;
			}
		}
		
		if(null == source)
		{
			// Busy sources are never interrupted; overlapping sounds add more AudioSources to the
			// object, and these are kept for reuse.
			source = sourceObject.AddComponent<AudioSource>();
		}
		source.loop = loop;
		source.clip = clip.Clip;

		source.volume = DEFAULT_FX_VOLUME;
		
		source.PlayDelayed(delay);
		
		return source;
	
	}
	
	public void PreloadSound(string soundName)
	{
		GetClip(soundName);
	}
	
	public void Update()
	{
		foreach(KeyValuePair<string, SoundClip> pair in sounds)
		{
			pair.Value.TimeSinceLastPlay += Time.deltaTime;
		}
	}
	
	
	private bool fxEnabled = true;
	
	public static readonly float DEFAULT_MUSIC_VOLUME = 0.2f;
	public static readonly float DEFAULT_FX_VOLUME = 0.5f;
	
	public bool FxEnabled
	{
		get
		{
			return fxEnabled;
		}
		set
		{
			fxEnabled = value;
			// NGUI's own UI sounds are muted or restored along with the effects.
			NGUITools.soundVolume = fxEnabled ? DEFAULT_FX_VOLUME : 0f;
			PlayerPrefs.SetInt("FxEnabled", FxEnabled ? 1 : 0);
		}
	}
	
	
	public bool MusicEnabled
	{
		get
		{
			return musicSource.enabled;
		}
		set
		{
			musicSource.enabled = value;
			PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
		}
	}
	
	private AudioSource musicSource;
	
	// Instance
	private static SoundManager instance;
	
	public static SoundManager Instance 
	{
		get 
		{
			if(null == instance)
			{
				instance = FindObjectOfType<SoundManager>();
				if (null == instance)
				{
					GameObject go = new GameObject("SoundManager");
					instance = go.AddComponent<SoundManager>();
					// A new manager is parented under the AudioListener, so one must exist in the
					// scene. AddComponent runs Awake right away, so the music source exists before
					// the instance is returned.
					instance.transform.parent = FindObjectOfType<AudioListener>().gameObject.transform;
					instance.transform.localPosition = Vector3.zero;
				}
			}
	    	return instance;
		}
	}
	
	private Dictionary<string, SoundClip> sounds = new Dictionary<string, SoundClip>();
}
