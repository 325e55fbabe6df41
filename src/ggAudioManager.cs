/*
 * Plays clips at a volume chosen by category. The last instance to wake becomes Instance, and each
 * category has an enable flag and a volume that GetVolume turns into the value every Play overload
 * uses. The positioned overload goes through AudioSource.PlayClipAtPoint; the others play a
 * one-shot on m_VoiceAudio for Voice and on m_DefaultAudio otherwise.
 */
using UnityEngine;

public class ggAudioManager : MonoBehaviour {
    
    public enum eAudioType {
       Music=0,
       SoundFX,
	   Voice,
	   Debugging,
    }
    
    public AudioSource m_DefaultAudio;
	public AudioSource m_VoiceAudio;
    
    private bool m_MusicEnabled = true;
    private bool m_SoundFXEnabled = true;
	private bool m_VoiceEnabled = true;
    private float m_MusicVolume = 0.7f;
    private float m_SoundFXVolume = 0.7f;  
    private float m_VoiceVolume = 0.7f;   

    private static ggAudioManager s_Instance = null;
    public static ggAudioManager Instance{ get {return s_Instance;}}

    private void Awake()
    {
        s_Instance = this;
    }
    
    private void OnDestroy()
    {
        // Instance is null before any Awake and after this object is destroyed, so callers need to
        // check it.
        s_Instance = null;
    }    
    
    public void SetMusicEnabled(bool b)
    {
        m_MusicEnabled = b;
    }  
    
    public void SetSoundFXEnabled(bool b)
    {
        m_SoundFXEnabled = b;
    }
	
	public void SetVoiceEnabled(bool b)
	{
		m_VoiceEnabled = b;
	}
    
    public void SetVolumes(float mv, float sv,float vv)
    {
        m_MusicVolume = mv;
        m_SoundFXVolume = sv;
        m_VoiceVolume = vv;
    }

	/// <summary>
	/// Disabled categories return 0 rather than their stored volume; Debugging always returns full
	/// volume 1.
	/// </summary>
	public float GetVolume (eAudioType audioType)
	{
		switch(audioType){
		case eAudioType.Music:	return m_MusicEnabled ? m_MusicVolume : 0;
		case eAudioType.SoundFX:	return m_SoundFXEnabled ? m_SoundFXVolume : 0;
		case eAudioType.Voice:	return m_VoiceEnabled ? m_VoiceVolume : 0;
		case eAudioType.Debugging:	return 1.0f;
		}
		Debug.LogError("Unknown audio type: " + audioType);
		return 0;
	}
	
	public void Play(AudioClip audioClip, Vector3 playPos, eAudioType audioType)
	{
		if(audioClip==null){
			Debug.LogWarning("can't play null audioClip");
			return;
		}
		
		AudioSource.PlayClipAtPoint(audioClip, playPos, GetVolume(audioType));
	}
	
	private AudioSource GetAudio(eAudioType audioType) {
		if(audioType==eAudioType.Voice)
			return m_VoiceAudio;
		return m_DefaultAudio;
	}
	
	public void Play(AudioClip audioClip, float pitch, eAudioType audioType)
	{
		if(audioClip==null){
			Debug.LogWarning("can't play null audioClip");
			return;
		}
		
		AudioSource audio = GetAudio(audioType);
		// A missing source for the category skips playback without a message, unlike a null clip,
		// which logs a warning.
		if(audio==null) {
			return;
		}
			
		// The pitch stays on the shared source for later calls; the two-argument overload sets it
		// back to 1.
		audio.pitch = pitch;
        audio.PlayOneShot(audioClip, GetVolume(audioType));
	}

    public void Play(AudioClip audioClip,eAudioType audioType) {
        if(audioClip==null) {
            Debug.LogWarning("can't play null audioClip");
            return;
        }
		
		AudioSource audio = GetAudio(audioType);
		if(audio==null) {
			return;
		}
		
		 audio.pitch = 1;
        audio.PlayOneShot(audioClip,GetVolume(audioType));
    }

}
