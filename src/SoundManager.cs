/*
 * Plays sound effects, pickup sounds and world music through three AudioSources that it adds to
 * its own object, and keeps the volume settings in PlayerPrefs. The first instance becomes the
 * static soundMan that every static call goes through. A second instance logs an error and creates
 * no sources. Volumes are copied from PlayerPrefs every frame, so the sliders and mute methods
 * take effect by writing preferences. FixedUpdate starts the selected world's track soon after
 * play begins and advances a beat phase in 0..1 that GetPhase exposes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
	
	public enum SoundEffects
	{
		EXPLOSION,
		BUTTON_PRESSED,
		BUTTON_RELEASED,
		COUNT_PING,
		COUNT_PING_LAST,
		BOOSTERS_ON
	}

	[SerializeField] Slider musicSlider;
	[SerializeField] Slider soundSlider;

	float beatsPerMinute;
	
	public AudioClip[] sounds;
	public AudioClip[] music;
	public AudioClip[] pickupSounds;

	public static SoundManager soundMan;

	AudioSource sfxAudio;
	AudioSource musicAudio;
	AudioSource pickupAudio;
	/// <summary>
	/// Volumes read as 1 when never saved. The "last" values read as 0 and hold what the mute
	/// toggles restore.
	/// </summary>
	float musicVolume
	{
		get
		{
			return PlayerPrefs.GetFloat("MusicVolume", 1);
		}
		set
		{
			PlayerPrefs.SetFloat("MusicVolume", value);
		}
	}

	float soundVolume
	{
		get
		{
			return PlayerPrefs.GetFloat("SoundVolume", 1);
		}
		set
		{
			PlayerPrefs.SetFloat("SoundVolume", value);
		}
	}

	float lastMusicVolume
	{
		get
		{
			return PlayerPrefs.GetFloat("LastMusicVolume", 0);
		}
		set
		{
			PlayerPrefs.SetFloat("LastMusicVolume", value);
		}
	}
	float lastSoundVolume
	{
		get
		{
			return PlayerPrefs.GetFloat("LastSoundVolume", 0);
		}
		set
		{
			PlayerPrefs.SetFloat("LastSoundVolume", value);
		}
	}
	
	public static bool sfxTurnedOff;
	static bool musicTurnedOff;

	public static bool loweringPitchOn;

	private void Awake()
	{
		// Sliders are optional. When both are set, they start at the saved volumes and write each
		// change straight to PlayerPrefs.
		if(soundSlider != null && musicSlider != null)
		{
			soundSlider.value = soundVolume;
			musicSlider.value = musicVolume;
			musicSlider.onValueChanged.AddListener(delegate { musicValueChanged(); });
			soundSlider.onValueChanged.AddListener(delegate { soundValueChanged(); });
		}
		
		if (soundMan == null)
		{
			soundMan = this;
		}
		else
		{
			Debug.LogError("More than one SoundManager found in the scene");
			return;
		}

		sfxAudio = gameObject.AddComponent<AudioSource>();
		musicAudio = gameObject.AddComponent<AudioSource>();
		pickupAudio = gameObject.AddComponent<AudioSource>();
		sfxAudio.playOnAwake = false;
		musicAudio.playOnAwake = false;
		// Only the music source loops, so sfx and pickup clips play once per PlaySound call.
		musicAudio.loop = true;

	}
	
	//music timing shared with player animation
	void SetPulsTime(int world)
	{
		// World 0 gives 136/60 ≈ 2.27 beats per second, so pulsTime ≈ 0.441 s. Other indices keep
		// the previous bpm and start phase.
		switch (world)
		{
			case 0:
				beatsPerMinute = 136f;
				startPhase = 0.7375f;
				break;
			case 1:
				beatsPerMinute = 118f;
				startPhase = 0.9f;
				break;
			case 2:
				beatsPerMinute = 114f;
				startPhase = 0.7f;
				break;
			default:
				break;
		}
		pulsPerSecond = beatsPerMinute / 60;
		pulsTime = 1 / pulsPerSecond;
	}

	public static void LowerPitchOnFalling(float pitch)
	{
		//if we want to change music pitch in some time (for example, in the end of a game)
		soundMan.musicAudio.pitch = pitch;
		loweringPitchOn = true;
	}

	public static float GetMusicPitch () {
		return soundMan.musicAudio.pitch;
	}

	public static void PlaySfx(SoundEffects soundEffect)
	{
		int num_sfx = (int) soundEffect;
		if (soundMan == null)
		{
			Debug.LogWarning("Attempt to play a sound with no SoundManager in the scene");
			return;
		}
		// The enum value is used as the index, so the sounds array must follow the enum's order.
		// These effects play on the pickup source.
		soundMan.PlaySound(soundMan.sounds[num_sfx], soundMan.pickupAudio);
	}

	float pulsPerSecond;
	float pulsTime;
	float phase;
	float timeFromStart;
	float startPhase;
	
	private void FixedUpdate()
	{
		if (loweringPitchOn == false)
		{
			// Music pitch follows time scale at 1.5 times, capped at 1, so it only drops once
			// timeScale falls below about 0.67. LowerPitchOnFalling turns this off.
			soundMan.musicAudio.pitch = 1.5f * Time.timeScale;
			if (soundMan.musicAudio.pitch > 1)
			{
				soundMan.musicAudio.pitch = 1;
			}
		}

		if (GameManager.CurrentState == GameManager.GameState.Playing)
		{
			timeFromStart += Time.deltaTime;
			if (timeFromStart > 0.3f)
			{
				if (!musicAudio.isPlaying)
				{
					// SelectedWorldID is 1-based here, so world 1 plays music[0] with the timing
					// for case 0.
					PlayMusic(GameManager.SelectedWorldID-1);
					SetPulsTime(GameManager.SelectedWorldID -1);
				}
				// One full cycle of phase is one beat at the current pitch. At 136 bpm and pitch
				// 1, each 0.02 s step adds about 0.045.
				phase += Time.deltaTime / pulsTime * soundMan.musicAudio.pitch;
				phase = Mathf.Repeat(phase, 1);
			}
		}
		else
		{
			// Outside play, the phase is held at the world's start offset. Only Dead and Init
			// reset the 0.3 s startup delay, so other states resume without waiting again.
			phase = startPhase;
			if (GameManager.CurrentState == GameManager.GameState.Dead ||
			    GameManager.CurrentState == GameManager.GameState.Init)
			    {
			    	timeFromStart = 0;
		    	}
		}
	}
	
	public static float GetPhase()
	{
		return soundMan.phase;
	}
	
	void Update()
	{
		soundMan.musicAudio.volume = musicVolume;
		soundMan.sfxAudio.volume = soundVolume;
		soundMan.pickupAudio.volume = soundVolume;

	}

	public void PlayOnPressed(SoundEffects soundEffect)
	{
		PlaySfx(soundEffect);
	}
	
	/// <summary>
	/// This integer overload is for UI events: 1 and 2 map to button press and release, and any
	/// other value does nothing.
	/// </summary>
	public void PlayOnPressed(int soundEffectNum)
	{
		switch (soundEffectNum)
		{
			case 1:
				PlayOnPressed(SoundEffects.BUTTON_PRESSED);
				break;
			case 2:
				PlayOnPressed(SoundEffects.BUTTON_RELEASED);
				break;
			default:
				break;
		}
	}
	
	public static void PlayPickupSfx(int PickupSfxNumberInArray)
	{
		soundMan.PlaySound(soundMan.pickupSounds[PickupSfxNumberInArray], soundMan.pickupAudio);
		
		// Each pickup raises the pickup pitch by 0.05 while it is at most 1.8, so it tops out near
		// 1.85. ResetPickupAudioPitch brings it back to 1.
		if (soundMan.pickupAudio.pitch <= 1.8f)
		{
			soundMan.pickupAudio.pitch += 0.05f;
		}
	}

	public static void PlaySfx(AudioClip clip)
	{
		soundMan.PlaySound(clip, soundMan.sfxAudio);
	}

	public static void PlayMusic(int trackNameInArray)
	{
		if (soundMan == null)
		{
			Debug.LogWarning("Attempt to play a sound with no SoundManager in the scene");
			return;
		}
		soundMan.PlaySound(soundMan.music[trackNameInArray], soundMan.musicAudio);
		// Setting time 0 and pitch 1 means every call starts the track from the beginning at
		// normal speed.
		soundMan.musicAudio.time = 0f;
		soundMan.musicAudio.pitch = 1.0f;
	}
	
	public static void PauseMusic(float fadeTime)
	{
		soundMan.musicAudio.pitch = 0.0f;
		soundMan.musicAudio.Pause();
	}
	
	public static void UnpauseMusic(float fadeTime)
	{
		soundMan.musicAudio.Play();
	}

	void PlaySound(int numberInPool, AudioClip[] pool, AudioSource audioOut)
	{
		PlaySound(pool[numberInPool], audioOut);
	}

	void PlaySound(AudioClip clip, AudioSource audioOut)
	{
		audioOut.clip = clip;
		audioOut.Play();
	}

	void TurnFadeOnDeath()
	{
		StartCoroutine(FadeMusicOut(0.5f));
	}
	
	public static void FadeSoundOnDeath()
	{
		soundMan.TurnFadeOnDeath();
	}
	
	public static void ResetPickupAudioPitch()
	{
		soundMan.pickupAudio.pitch = 1;
		soundMan.musicAudio.pitch = 1;
	}

	IEnumerator FadeMusicOut(float time)
	{
		float startVol = musicAudio.volume;
		float startTime = Time.realtimeSinceStartup;

		float phase;

		// Real time since startup drives the fade, so it proceeds even when Time.timeScale is 0.
		// With time 0.5, the volume falls linearly to zero over half a second, and then the music
		// pauses.
		while ((phase = (Time.realtimeSinceStartup - startTime) / time) < 1)
		{
			musicAudio.volume = (1 - phase) * startVol;
			yield return null;
		}
		
		musicAudio.Pause();
	}

	public static void UnFadeMusicAfterAd()
	{
		soundMan.unfading();
	}

	private void unfading()
	{
		// Over the same half second as the fade on death.
		soundMan.StartCoroutine("UnfadeMusic", 0.5f);
	}
	
	IEnumerator UnfadeMusic(float time)
	{
		float startVol = musicAudio.volume;
		float startTime = Time.realtimeSinceStartup;

		float phase;

		// With time 0.5, the loop runs for about 1.1 seconds of real time. Each frame it sets the
		// volume to the starting volume plus the elapsed fraction.
		while ((phase = (Time.realtimeSinceStartup - startTime) / time) < 2.2f)
		{
			musicAudio.volume = startVol + phase;
			yield return null;
		}
	}

	public void Mute_UnmuteSound()
	{
		// A non-zero volume is saved and replaced by 0. A zero volume gets the saved one back,
		// which is 0 if none was ever saved. The slider is then set to match.
		if (soundVolume != 0)
		{
			lastSoundVolume = soundVolume;
			soundVolume = 0;
		}
		else
		{
			soundVolume = lastSoundVolume;
		}

		soundSlider.value = soundVolume;
	}

	public void Mute_UnmuteMusic()
	{
		if (musicVolume != 0)
		{
			lastMusicVolume = musicVolume;
			musicVolume = 0;
		}
		else
		{
			musicVolume = lastMusicVolume;
		}

		musicSlider.value = musicVolume;
	}

	private void soundValueChanged()
	{
		PlayerPrefs.SetFloat("SoundVolume", soundSlider.value);
	}
	
	private void musicValueChanged()
	{
		PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
	}
}
