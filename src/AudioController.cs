/*
 * Plays background music and one-shot sound effects, and stores the music and sound switches in
 * PlayerPrefs. A value of 0 means on, and GetInt returns 0 for a missing key, so both start
 * enabled on a fresh install. Other scripts reach this component through Instance(), which is only
 * set once this Awake has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioController : MonoBehaviour
{
	private static AudioController inst;
	public Transform centerPoint;
	public AudioSource audioSource;
	public AudioClip[] audioSounds;
	public AudioClip[] musicTracks;
	public AudioSource musicSource;
	
	public enum SoundNames
	{
		ButtonHover,
		ButtonClick,
		
		ArcadeSuccess,
		ArcadeFail,
		FinalScreen,
		Explode,
		
		SplashIntro,
		SplashToggle,
		SplashButton,
		
		Timer,
		TimerComplete,
		BeatScore
	};
	
	public int playMusic = 0;
	public int playSFX = 0;
	
	public static AudioController Instance()
	{
		return inst;
	}
	
	void Awake()
	{
		inst = this;

		playMusic = PlayerPrefs.GetInt("PlayMusic");
		playSFX = PlayerPrefs.GetInt("PlaySFX");

		PlayMusic();
	}
	
	public void SaveMusicToggle(int toggleID)
	{
		playMusic = toggleID;
		
		PlayerPrefs.SetInt("PlayMusic", toggleID);
		PlayerPrefs.Save();
	}
	
	public void SaveSFXToggle(int toggleID)
	{
		playSFX = toggleID;
		
		PlayerPrefs.SetInt("PlaySFX", toggleID);
		PlayerPrefs.Save();
	}
	
	public void StopMusic()
	{
		musicSource.Stop();
	}
	
	public void PlayMusic()
	{	
		if (playMusic == 0)
		{
			// The track is picked by the active scene's build index, so musicTracks needs one
			// entry per scene index.
			musicSource.clip = musicTracks[SceneManager.GetActiveScene().buildIndex];
			musicSource.Play();		
		}
	}
	
	public void StopSFX()
	{
		audioSource.Stop();
	}
	
	public void PlaySound(SoundNames soundID, float pitch = 1f)
	{
		if (playSFX == 0)
		{
			audioSource.pitch = pitch;
			// The enum value is the array index, so audioSounds must be ordered exactly like
			// SoundNames.
			audioSource.PlayOneShot(audioSounds[(int)soundID]);
		}
	}
}
