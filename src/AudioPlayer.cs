/*
 * Plays an AudioClip through the AudioSource on the same object, and can start and loop it in
 * Start.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {
	public AudioClip  audioClip;
	public bool autoPlay;
	public bool isLoop;
	private AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();

		if(audioClip != null){
			source.clip = audioClip;
			source.loop = isLoop;
			if(autoPlay){
				Play();
			}
		}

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
