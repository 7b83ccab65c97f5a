/*
 * Plays the game's music and sound effects from one component. In-game music is a chain of short
 * clips from the active tempo layer: Update starts the next clip as each one ends, and tempo
 * changes move to the same clip index in another layer at the same relative position. Play
 * switches between title and in-game music, and Update then cross-fades the two sources. The
 * freeze methods hand playback to a separate frozen track and back, again keeping the relative
 * position. Every effect method except ObjectiveEarned returns early while effects are disabled.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// One tempo's in-game clips, played in index order; all layers are expected to hold the same
/// number of clips so that one clip index means the same passage in each.
/// </summary>
[Serializable]
public class TempoLayer
{
    public string name;
    public AudioClip[] samples;
    public float volume = 1f;
}

/// <summary>
/// A named effect clip; fxArray entries are looked up by the integer value of AudioFX, so their
/// order must follow that enum.
/// </summary>
[Serializable]
public class FX
{
    public string name;
    public AudioClip sample;
    public float volume = 1f;
}


[Serializable]
public class AudioManager : MonoBehaviour
{
    public TempoLayer[] layers;
    public TempoLayer[] layersSingle;
    public TempoLayer[] activeLayers;

    /// <summary>
    /// Besides choosing the layer set in SetupLayers, this decides whether PlayClip rewinds and
    /// whether a tempo change swaps the playing clip at once or only changes the index the next
    /// PlayClip uses.
    /// </summary>
    public bool useSingleLayers = true;
    
    /// <summary>
    /// currentLayer indexes activeLayers and currentClip indexes that layer's samples; Init sets
    /// both to 0 for in-game music.
    /// </summary>
    public int currentLayer = 0;
    public int currentClip = 0;
    
    public bool canPlay = false;
    
    
    #region single layer stuff
    public float audioGap = 0.05f;
    /// <summary>
    /// How many samples before the end of the current clip Update starts the next one.
    /// </summary>
    public int samplesGap = 2;
    #endregion
    
    #region title and frozen stuff
    public AudioSource titleMusic;
    public AudioSource frozenMusic;
    /// <summary>
    /// True while the frozen track stands in for in-game music; PlayFreezeMusic sets it and
    /// StopFreezeMusic clears it.
    /// </summary>
    public bool doFrozen = false;
    public float crossFadeDuration = 2.0f;
    #endregion
    
    public bool musicMuted = false;
    public bool disableFX = false;
    public FX[] fxArray;
    
    public Music mode;
    public Music transitionTo;
    public bool doTransition = false;
    
    public AudioClip[] tongueOut;
    public AudioClip[] tongueBack;
    public AudioClip[] chainSound;
    
    /// <summary>
    /// Pool of sources cycled by PlayFlySound so that quick repeats can overlap; currentFlySound is
    /// the next one to use.
    /// </summary>
    public AudioSource[] eatFlySound;
    public int currentFlySound = 0;
    
    public AudioClip EarnedSound;

    /// <summary>
    /// Mode starts as Invalid so the first Play call is not skipped as a repeat of the current
    /// mode, and layers are chosen before VerifyLayers checks them.
    /// </summary>
    public virtual void Start()
    {
        mode = Music.Invalid;
        SetupLayers();
        VerifyLayers();
        // audio is the AudioSource on this GameObject that carries the in-game clips; it starts
        // silent with the title music at full volume, which is the starting state for a fade to
        // in-game music.
        audio.volume = 0;  
        titleMusic.volume = 1.0f;
	    
        PlayFX(AudioFX.CrowdTalking, 0.25f );
    }

    public virtual void SetupLayers()
    {
        if ( useSingleLayers )
        {
            activeLayers = layersSingle;
        }
        else
        {
            activeLayers = layers;
        }
    }
    
    public virtual bool IsFXEnabled()
    {
        return !disableFX;
    }
    
    public virtual void DisableFX()
    {
        disableFX = true;
    }
    
    public virtual void EnableFX()
    {
        disableFX = false;
    }
    
    public virtual void ObjectiveEarned()
    {
        AudioSource.PlayClipAtPoint( EarnedSound, Camera.main.transform.position );
    }
    
    /// <summary>
    /// Starts the current mode's music without a cross-fade: in-game music restarts from layer 0,
    /// clip 0, and title music simply plays, while other modes do nothing.
    /// </summary>
    public virtual void Init()  
	{
        switch ( mode )
        {
            case Music.InGame:
                currentLayer = 0;
                currentClip = 0;
                PlayClip();
                break;
            case Music.Title:
                titleMusic.Play();
                break;
        }
	}
	
	public virtual void Update()
	{
        switch ( mode )
        {
            case Music.InGame:
                // Moves on once no more than samplesGap samples remain, for example with
                // samplesGap 2 and a 44100-sample clip at timeSamples 44098; the isPlaying check
                // below also catches a clip that has already stopped.
                if ( audio.clip.samples - audio.timeSamples <= samplesGap )
                {
                    PlayNextClip();
                }
                if ( !audio.isPlaying)
                {
                    PlayNextClip();
                }
                break;
            
            
        }
        // Each frame moves the two volumes by deltaTime / crossFadeDuration in opposite
        // directions, so 2 seconds at 60 frames per second gives about 0.0083 per frame. Clamping
        // to exactly 0 and 1 is what lets the equality checks end the transition, and the
        // faded-out source is stopped.
        if ( doTransition )
        {
            switch (transitionTo)
            {
                case Music.InGame:
                    audio.volume = audio.volume + Time.deltaTime * ( 1 / crossFadeDuration ) ;
                    titleMusic.volume = titleMusic.volume - Time.deltaTime * ( 1 / crossFadeDuration);
                    if ( titleMusic.volume <= 0 )
                    {
                        titleMusic.volume = 0;
                        titleMusic.Stop();
                    }
                    if ( audio.volume >= 1.0f )
                    {
                        audio.volume = 1.0f;
                    }
                    if ( titleMusic.volume == 0 && audio.volume == 1.0f )
                    {
                        doTransition = false;
                    }
                    break;
                case Music.Title:
                    audio.volume = audio.volume - Time.deltaTime * ( 1 / crossFadeDuration );
                    titleMusic.volume = titleMusic.volume + Time.deltaTime * ( 1 / crossFadeDuration);
                    if ( titleMusic.volume >= 1.0f )
                    {
                        titleMusic.volume = 1.0f;
                    }
                    if ( audio.volume <= 0 )
                    {
                        audio.volume = 0;
                        audio.Stop();
                    }
                    if ( titleMusic.volume == 1.0f && audio.volume == 0 )
                    {
                        doTransition = false;
                    }
                    break;
                default:
                    break;
            }
        }
	}
	
	/// <summary>
	/// Ignores a request for the mode already set. Otherwise it starts the new source at its
	/// current volume and leaves Update to fade it in; in-game music plays the current layer's
	/// current clip instead of going back to clip 0.
	/// </summary>
	public virtual void Play( Music _mode )
	{
        if ( mode == _mode ) return;
        doTransition = true;
        transitionTo = _mode;
        mode = _mode;
        if ( mode == Music.Title )
        {
            titleMusic.Play();
        }
        else
        {
            PlayClip();
        }
	}
    
    /// <summary>
    /// Plays the next pooled source and wraps the index around, so with three sources the order is
    /// 0, 1, 2, 0.
    /// </summary>
    public virtual void PlayFlySound()
    {
        if ( disableFX )
        {
            return;
        }
        
        eatFlySound[currentFlySound].Play();
        currentFlySound++;
        if ( currentFlySound == eatFlySound.Length )
        {
            currentFlySound = 0;
        }
    }
    
    public virtual void ResetPlayFlySound()
    {
        currentFlySound = 0;
    }
    
    /// <summary>
    /// Spawns a GameObject with its own AudioSource to play fxArray[(int)_fx] once, then schedules
    /// its destruction. Returns that source so the caller can adjust it, or null when effects are
    /// disabled.
    /// </summary>
    public virtual AudioSource PlayFX( AudioFX _fx, float _vol )
    {
        if ( disableFX )
        {
            return null;
        }
        GameObject audioObject = new GameObject("One shot audio_" + _fx);
        AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
        audioSource.clip = fxArray[(int)_fx].sample;
        audioSource.volume = _vol;
        audioSource.Play();
        // Lifetime is scaled by timeScale; with timeScale 0.5 a 2-second clip is destroyed after 1
        // second. While paused (timeScale 0) it keeps the clip's length, counted from the resume.
        Destroy(audioObject, audioSource.clip.length * (Time.timeScale > 0 ? Time.timeScale : 1));
        
        return audioSource;
        
    }
    
    /// <summary>
    /// Coroutine, run through StartCoroutine. Effects are checked only before the wait, so
    /// disabling them during the delay does not cancel the sound.
    /// </summary>
    public virtual IEnumerator PlayFXDelayed( AudioFX _fx, float _vol, float _delay )
    {
        if ( disableFX )
        {
            yield break;
        }
        yield return new WaitForSeconds(_delay);
        GameObject audioObject = new GameObject("One shot audio_" + _fx);
        AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
        audioSource.clip = fxArray[(int)_fx].sample;
        audioSource.volume = _vol;
        audioSource.Play();
        Destroy(audioObject, audioSource.clip.length * Time.timeScale);
    }
    
    /// <summary>
    /// Loops the clip and ends it by destroying the object. A 1.5-second clip with _loopCount 3 at
    /// timeScale 1 is removed after 4.5 seconds, which is three full plays; a fractional count cuts
    /// the last play short.
    /// </summary>
    public virtual AudioSource PlayFXLoop( AudioFX _fx, float _vol, float _loopCount )
    {
        if ( disableFX )
        {
            return null;
        }
        GameObject audioObject = new GameObject("One shot audio_" + _fx);
        AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
        audioSource.clip = fxArray[(int)_fx].sample;
        audioSource.volume = _vol;
        audioSource.loop = true;
        audioSource.Play();
        Destroy(audioObject, audioSource.clip.length * Time.timeScale * _loopCount );
        
        return audioSource;
    }
	
	/// <summary>
	/// The integer Range excludes its upper bound, so any tongueOut index can be picked; pitch also
	/// varies at random between 0.9 and 1.1. PlayTongueBack does the same with tongueBack.
	/// </summary>
	public virtual AudioSource PlayTongueOut()
	{
        if ( disableFX )
        {
            return null;
        }
        GameObject audioObject = new GameObject("One shot audio_TONGUE_OUT");
        AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
        int RandomAudio = UnityEngine.Random.Range( 0 , tongueOut.Length );
        audioSource.clip = tongueOut[RandomAudio];
        audioSource.volume = 1;
        audioSource.pitch = UnityEngine.Random.Range( 0.9f , 1.1f);
        audioSource.Play();
        Destroy(audioObject, audioSource.clip.length * Time.timeScale);
	    return audioSource;
	}
	
	/// <summary>
	/// Unlike ObjectiveEarned, which uses PlayClipAtPoint at the camera, this goes through
	/// PlayGeneric and is silenced while effects are disabled.
	/// </summary>
	public virtual void PlayObjectiveEarned()
	{
	    PlayGeneric( EarnedSound, 1.0f );
	}
	
	public virtual AudioSource PlayTongueBack()
    {
        if ( disableFX )
        {
            return null;
        }
        GameObject audioObject = new GameObject("One shot audio_TONGUE_BACK");
        AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
        int RandomAudio = UnityEngine.Random.Range( 0 , tongueBack.Length );
        audioSource.clip = tongueBack[RandomAudio];
        audioSource.volume = 1.0f;
        audioSource.pitch = UnityEngine.Random.Range( 0.9f , 1.1f);
        audioSource.Play();
        Destroy(audioObject, audioSource.clip.length * Time.timeScale);
	    return audioSource;
    }
    
    public virtual void PlayFXObjectiveFly()
    {
        if ( disableFX )
        {
            return;
        }
        PlayFX( AudioFX.ObjectiveFly, 1.0f );
    }
   
	
	public virtual AudioSource PlayGeneric( AudioClip _clip, float _vol )
	{
        if ( disableFX )
        {
            return null;
        }
        GameObject audioObject = new GameObject("One shot audio_Generic" );
        AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
        audioSource.clip = _clip;
        audioSource.volume = _vol;
        audioSource.Play();
        Destroy(audioObject, audioSource.clip.length * Time.timeScale);
        
        return audioSource;
	}
	
	/// <summary>
	/// _level indexes chainSound directly, so it must lie between 0 and chainSound.Length - 1.
	/// </summary>
	public virtual void PlayChain( int _level )
	{
        if ( disableFX )
        {
            return;
        }
        PlayGeneric(chainSound[_level], 1.0f);
	}
    
    #region SingleLayerSupport
    /// <summary>
    /// Wraps to 0 after the last clip of the current layer, so with 4 clips the order is 0, 1, 2,
    /// 3, 0.
    /// </summary>
    public virtual void PlayNextClip()
	{
        currentClip++;
        if ( currentClip > activeLayers[currentLayer].samples.Length - 1)
        {
            currentClip = 0;
        }
        
        PlayClip();
	}
	
	/// <summary>
	/// Stops the in-game source and loads the current layer's current clip; in single-layer mode it
	/// also rewinds to the start.
	/// </summary>
	public virtual void PlayClip()
	{
        audio.Stop();
        
        audio.clip = activeLayers[currentLayer].samples[currentClip];
        if ( useSingleLayers)
        {
            audio.timeSamples = 0;
            audio.time = 0.0f;
        }
        audio.Play();
	}
	#endregion
    
    public virtual void SetInGamePitch( float _pitch )
    {
        audio.pitch = _pitch;
    }
	
	public virtual void TurnOnMusic()
	{
        // During a freeze the frozen track plays in place of the in-game music, which stays muted.
        audio.mute = doFrozen;
        titleMusic.mute = false;
        frozenMusic.mute = false;
        musicMuted = false;
	}
	
	public virtual void TurnOffMusic()
	{
        // Mutes without stopping, so all three music sources keep their positions.
        audio.mute = true;
        titleMusic.mute = true;
        frozenMusic.mute = true;
        musicMuted = true;
	}
    
    /// <summary>
    /// Maps the in-game position to the same fraction of the frozen clip: 22050 of 88200 samples is
    /// 0.25, so a 100000-sample frozen clip starts at sample 25000. The in-game source is muted,
    /// not stopped, and keeps advancing underneath.
    /// </summary>
    public virtual void PlayFreezeMusic()
    {
        if ( !musicMuted ) 
        {
            float elapsedRatio = audio.timeSamples * 1.0f / ( audio.clip.samples * 1.0f );
            audio.mute = true;
            frozenMusic.timeSamples = (int) Mathf.Ceil( frozenMusic.clip.samples * 1.0f * elapsedRatio );
            frozenMusic.Play();
            doFrozen = true;
        }
    }
    
    /// <summary>
    /// Reverses the handoff by moving the still-running in-game clip to the frozen track's relative
    /// position, rounded up to a whole sample.
    /// </summary>
    public virtual void StopFreezeMusic()
    {
        if ( !musicMuted ) 
        {
            float elapsedRatio = frozenMusic.timeSamples * 1.0f / ( frozenMusic.clip.samples * 1.0f );
            audio.mute = false;
            audio.timeSamples = (int) Mathf.Ceil( audio.clip.samples * 1.0f * elapsedRatio );
        }
        // The frozen track stops even while the music is off, so turning it on later does not bring
        // it back.
        frozenMusic.Stop();
        doFrozen = false;
    }
	
	/// <summary>
	/// Steps down one layer at a time; in single-layer mode each step reloads the clip at the same
	/// relative position.
	/// </summary>
	public virtual void ResetMusic()
	{
        while( currentLayer > 0 )
        {
            DecreaseTempo();
        }
	}
	
	
	/// <summary>
	/// In single-layer mode it plays the same clip index of the next layer from the same fraction,
	/// so halfway through a clip goes to sample 50000 of a 100000-sample clip. At the top layer the
	/// index is clamped and the same clip is reloaded. Otherwise only the index changes, and the
	/// change takes effect at the next PlayClip. DecreaseTempo mirrors this, clamped at 0.
	/// </summary>
	public virtual void IncreaseTempo()
	{
        if ( useSingleLayers )
        {
            float elapsedRatio = audio.timeSamples * 1.0f / ( audio.clip.samples * 1.0f );
            currentLayer++;
            if ( currentLayer > activeLayers.Length - 1)
            {
                currentLayer = activeLayers.Length - 1;
            }
            audio.Stop();
            audio.clip = activeLayers[currentLayer].samples[currentClip];
            audio.timeSamples = (int) Mathf.Ceil( audio.clip.samples * 1.0f * elapsedRatio );
            audio.Play();
        }
        else
        {
            currentLayer++;
            if ( currentLayer > activeLayers.Length - 1)
            {
                currentLayer = activeLayers.Length - 1;
            }
        }
	}
	
	public virtual void DecreaseTempo()
	{
        if ( useSingleLayers )
        {
            float elapsedRatio = audio.timeSamples * 1.0f / ( audio.clip.samples * 1.0f );
            currentLayer--;
            if ( currentLayer < 0)
            {
                currentLayer = 0;
            }
            audio.Stop();
            audio.clip = activeLayers[currentLayer].samples[currentClip];
            audio.timeSamples = (int) Mathf.Ceil( audio.clip.samples * 1.0f * elapsedRatio );
            audio.Play();
        }
        else
        {
            currentLayer--;
            if ( currentLayer < 0)
            {
                currentLayer = 0;
            }
        }
	}
	
	/// <summary>
	/// Only logs warnings and never changes the layers. Each layer's clip count is compared with
	/// the next layer's, which is why the loop stops one layer before the end.
	/// </summary>
	public virtual void VerifyLayers()
	{
        if ( activeLayers.Length == 0 )
        {
            Debug.LogWarning("ACTIVELAYERS LENGTH IS 0");
            return;
        }
        
        for ( int i = 0 ; i < activeLayers.Length - 1 ; ++i )
        {
            if ( activeLayers[i].samples.Length == 0 )
            {
                Debug.LogWarning("ACTIVELAYER : " + i + " LENGTH IS 0" );
            }
            if ( activeLayers[i].samples.Length != activeLayers[i+1].samples.Length )
            {
                Debug.LogWarning("MUSIC LAYER ERROR - MAKE SURE ALL MUSIC LAYERS HAVE SAME AMOUNT OF SAMPLES" );
            }
        }
        //lasttake care of the last layer
        if ( activeLayers[activeLayers.Length - 1].samples.Length == 0)
        {
            Debug.LogWarning("ACTIVELAYER : " + (activeLayers.Length - 1)  + " ( THE LAST!!! )  LENGTH IS 0" );
        }
	}
}
