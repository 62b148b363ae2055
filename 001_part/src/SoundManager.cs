/*
 * Plays sounds and background music from a fixed pool of audio sources on one object that survives
 * scene loads. Each pooled entry pairs an AudioSource with a type and a busy flag. GetFreeSource
 * hands out the first idle, unreserved entry, and PlaySound or PlayClip loads a clip and starts it
 * at the volume set for its type. Start reserves one source for music, and FixedUpdate checks
 * about once a second whether music has ended so it can start the next track.
 */
using System;
using UnityEngine;

[Serializable]
public class SMAudioSource  {

	public AudioSource audioSource; //source element
	public AudioSourceType sourceType; // тип энтого сорса
	/// <summary>
	/// GetFreeSource skips a busy source even while it is silent, which reserves it.
	/// </summary>
	public bool busy; // сорс занят и не выдаётся как свободный
	
	public SMAudioSource (GameObject sourceOwner) {
		
		// The AudioSource goes on the owner, so all pooled sources share the manager's object.
		audioSource = sourceOwner.AddComponent (typeof(AudioSource)) as AudioSource;
		audioSource.playOnAwake = false;
		
		sourceType = AudioSourceType.None;
		busy = false;
	}
}

[Serializable]
public class SoundManager : MonoBehaviour {
	private int sourceCount=10;
	
	static private SoundManager  instance;
	SMAudioSource[] sources;
	SMAudioSource musicSource ; 	//текущий сорс фоновой музыки

	public SoundManager () {
		
		sourceCount = 10;
	}

	static public SoundManager GetInstance() {
			
		return instance;
	}
	
	public  virtual void Awake(){
		
			// Only the first manager survives; later copies destroy their object before building a
			// pool.
			if(instance != null && instance != this)
			{
				Destroy(this.gameObject);
			}
			else
			{
				instance = this;
				sources = new SMAudioSource[sourceCount];				
				for(int i=0; i<sourceCount; i++) 
					sources[i] = new SMAudioSource(this.gameObject);
				DontDestroyOnLoad(this.gameObject);
			}
	}
	

	
	public virtual void Start() {
		timeToUpdate =0.0f;
		trackId=1;
		// Reserves one pooled source for music so sound effects never take it; StopSource does not
		// clear busy, so it stays reserved.
		musicSource = GetFreeSource();
		musicSource.busy = true;
		
	}

	private int trackId  ;

	float timeToUpdate =0.0f ;


    public virtual void UpdateMusic()
    {
        if (!musicSource.audioSource.isPlaying && Global.showedLogo == true)
        {
            // Tracks alternate background1, background2, background1 and so on. They do not loop,
            // so the next one starts on the first check after the last ends, and nothing plays
            // until Global.showedLogo is true.
            PlaySound("Sounds/background" + trackId, musicSource, AudioSourceType.Music, false);
            trackId++;
            if (trackId > 2)
                trackId = 1;

        }
    }

    public virtual void FixedUpdate()
    {
        // Counts down one second of game time between music checks rather than checking on every
        // physics step.
        timeToUpdate -= Time.deltaTime;

        if (timeToUpdate > 0)
            return;

        timeToUpdate = 1f;

        UpdateMusic();
        
    }
	
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void SetVolume(float volumeValue, AudioSourceType sourceType) {
		foreach(SMAudioSource source in sources)
		if(source.sourceType == sourceType)
		source.audioSource.volume = volumeValue;
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual float GetVolume(AudioSourceType sourceType) {
		// Types other than Sound and Music get full volume.
		float volumeValue = 1f;
		
		switch(sourceType) {
		case AudioSourceType.Sound:
			volumeValue = Global.sfxGain;
			break;
		case AudioSourceType.Music:
			volumeValue = Global.musicGain;
			break;
		}
		return volumeValue;
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void StopSource(SMAudioSource source) {
        // The busy flag is left as it is.
        source.sourceType = AudioSourceType.None;
        source.audioSource.Stop();
        source.audioSource.clip = null;
        source.audioSource.loop = false;
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void StopSources(AudioSourceType sourceType) {
		// Passing None stops every source.
		foreach(SMAudioSource source in sources)
			if(source.sourceType == sourceType || sourceType==AudioSourceType.None)
			StopSource(source);
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void SetVolumeForSource(SMAudioSource source, float value) {
		// Scales by the type's gain: a value of 0.5 with sfxGain at 0.5 gives 0.25.
		source.audioSource.volume = value * GetVolume(source.sourceType);
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual SMAudioSource GetFreeSource() {
		foreach(SMAudioSource source in sources)
			if(source.audioSource.isPlaying == false && !source.busy) {
            
            return source;            
			}
		// Returns null when every source is playing or reserved.
		return null;
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual bool Playing(string soundFile) {
		foreach(SMAudioSource source in sources)
			if(source.audioSource.clip && source.audioSource.clip.name == soundFile && source.audioSource.isPlaying)
			return true;
		return false;
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void StopSound(string soundFile) {
		foreach(SMAudioSource source in sources)
			if(source.audioSource.clip && source.audioSource.clip.name == soundFile) {
			StopSource(source);
			// Only the first matching source is stopped.
			break;
		}
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual SMAudioSource PlaySound(string soundFile, AudioSourceType sourceType, bool looping) {
		AudioClip clip = Resources.Load(soundFile) as AudioClip;
		// A missing resource returns null without touching any source.
		if(!clip)
			return null;
		return PlayClip(clip, sourceType, looping);
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void PlaySound(string soundFile,  SMAudioSource aSource, AudioSourceType sourceType, bool looping) {
		AudioClip clip = Resources.Load(soundFile) as AudioClip;
		if(clip != null)
			PlayClip(clip, aSource, sourceType, looping);
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual void PlayClip(AudioClip aClip, SMAudioSource aSource, AudioSourceType sourceType, bool looping) {
		if(aSource !=null && aClip) {
			// The type is set before the volume is read, so the gain of the new type applies.
			aSource.sourceType = sourceType;
			aSource.audioSource.volume = GetVolume(sourceType);
			aSource.audioSource.clip = aClip;
			aSource.audioSource.loop = looping;
			aSource.audioSource.Play();
		}
	}
	//^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
	public virtual SMAudioSource PlayClip(AudioClip aClip, AudioSourceType sourceType, bool looping) {
		// May return null when no source is free, and then nothing plays.
		SMAudioSource source = GetFreeSource();
		PlayClip(aClip, source, sourceType, looping);
		return source;
	}
}
