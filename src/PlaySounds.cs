/*
 * Loads the button sound and music volumes from PlayerPrefs, writing defaults of 5 and 0.1 on
 * first run, and plays button clips through buttonSourse at the sound volume.
 */
using UnityEngine;

[RequireComponent (typeof (AudioListener))]
public class PlaySounds : MonoBehaviour
{
	public AudioSource buttonSourse;
	public AudioSource musicSourse;
	public float soundVolume;
	public float musicVolume;
	
	void Start()
	{
		// Loads the PlayerPref value for soundVolume (if it exists)
		if (PlayerPrefs.HasKey("soundvolume")) soundVolume = PlayerPrefs.GetFloat("soundvolume");
		else
		{
			// The default is saved right away, so later runs take the stored branch.
			soundVolume = 5f;
			PlayerPrefs.SetFloat("soundvolume", soundVolume);
		}
		if (PlayerPrefs.HasKey("musicvolume")) musicVolume = PlayerPrefs.GetFloat("musicvolume");
		else
		{
			musicVolume = 0.1f;
			PlayerPrefs.SetFloat("musicvolume", musicVolume);
		}
	}
	
	void Update()
	{
	}

	public void PlayAudio(AudioClip audioClip)
	{
		buttonSourse.PlayOneShot(audioClip,soundVolume);
	}
}
