/*
 * Plays three optional one-shot sounds. Start turns off looping on each assigned source. Each Play
 * method restarts its sound from the beginning if it is already playing, and does nothing when its
 * source is unassigned.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource cameraAudio;
	public AudioSource bookAudio;
	public AudioSource buttonAudio;
	// Use this for initialization
	void Start ()
	{
		if(cameraAudio != null )
		{
			cameraAudio.loop = false;
		}
		if(bookAudio != null)
		{
			bookAudio.loop = false;
		}
		if(buttonAudio != null)
		{
			buttonAudio.loop = false;
		}

	}

	public  void PlayCameraAduio()
	{
		if(cameraAudio != null)
		{
			if(cameraAudio.isPlaying )
			{
				cameraAudio.Stop();
			}

			cameraAudio.Play();
		}
	}
	public  void PlayBookAduio()
	{
		if(bookAudio != null)
		{
			if(bookAudio.isPlaying )
			{
				bookAudio.Stop();
			}
			bookAudio.Play();
		}
	}
	public  void PlayButtonAduio()
	{
		if(buttonAudio != null)
		{
			if(buttonAudio.isPlaying )
			{
				buttonAudio.Stop();
			}
			buttonAudio.Play();
		}
	}
}
