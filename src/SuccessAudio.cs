/*
 * Plays one of three clips through the attached audio source; each method swaps in its clip, then
 * restarts playback.
 */
using UnityEngine;

public class SuccessAudio : MonoBehaviour {
	
	public AudioClip snd1star;
	public AudioClip snd2star;
	public AudioClip snd3star;
	
	void Start () {
	}
	
	public void PlayAudioClip1(){
		// If the clip isn't ready, the call silently does nothing.
		if (snd1star.isReadyToPlay) {
			audio.clip = snd1star;
			audio.Play ();		
		}			
	}
	
	public void PlayAudioClip2(){
		if (snd2star.isReadyToPlay) {
			audio.clip = snd2star;
			audio.Play ();		
		}			
	}
	
	public void PlayAudioClip3(){
		if (snd3star.isReadyToPlay) {
			audio.clip = snd3star;
			audio.Play ();		
		}		
	}
}
