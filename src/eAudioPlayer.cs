/*
 * Wraps the sibling AudioSource so a clip can be set, looped, played, paused and stopped, and can
 * autoplay audioClip in Start.
 */
using UnityEngine;

public class eAudioPlayer : MonoBehaviour {
	public AudioClip  audioClip;
	public bool autoPlay;
	private AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();

		if(audioClip != null){
			source.clip = audioClip;

			if(autoPlay){
				Play();
			}
		}

	}

	public void SetClip(AudioClip clip)
	{
		// Fetching the source here lets SetClip work before Start. SetLoop and the play controls
		// need the source to be set first, by Start or SetClip.
		source = GetComponent<AudioSource>();
		source.clip = clip;
	}
	
	public void SetLoop(bool loop)
	{
		source.loop = loop;
		
	}
	public void Play(){
		if(source.clip != null){
			source.Play();
		}else if(audioClip != null){
			source.clip = audioClip;
			source.Play();
		}
	}
	
	public void Pause(){
		if(source.clip != null){
			if(source.isPlaying){
				source.Pause();
			}
		}
	}
	
	public void Stop(){
		if(source.clip != null){
			if(source.isPlaying){
				source.Stop();
			}
		}
	}
}
