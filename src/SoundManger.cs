/*
 * Plays the game's sound effects through assigned AudioSources, reached by other scripts through
 * the static instance that Awake sets. Every method except PauseEngineSound does nothing while
 * SoundSetting.isSoundOn is false.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
	}

	public void EngineSound()
	{
		if (SoundSetting.isSoundOn)
		{
			engineSound.Play();
		}
	}

	/// <summary>
	/// The crash cues start together and the engine sound is stopped.
	/// </summary>
	public void GameOverSound()
	{
		if (SoundSetting.isSoundOn)
		{
			crackSound.Play();
			crowdSound.Play();
			hitSound.Play();
			engineSound.Stop();
		}
	}

	public void CoinSound()
	{
		if (SoundSetting.isSoundOn)
		{
			coinSound.Play();
		}
	}

	/// <summary>
	/// Also stops the engine sound.
	/// </summary>
	public void StarSound()
	{
		if (SoundSetting.isSoundOn)
		{
			starsSound.Play();
			engineSound.Stop();
		}
	}

	public void StopEngineSound()
	{
		if (SoundSetting.isSoundOn)
		{
			engineSound.Stop();
		}
	}

	public void PlayCheckPointSound()
	{
		if (SoundSetting.isSoundOn)
		{
			checkPointSound.Play();
		}
	}

	public void PlayTireLandSound()
	{
		if (SoundSetting.isSoundOn)
		{
			tireLandSound.Play();
		}
	}

	/// <summary>
	/// Pauses whatever the sound setting is, unlike the other methods.
	/// </summary>
	public void PauseEngineSound()
	{
		engineSound.Pause();
	}

	public static SoundManger instance;

	public AudioSource engineSound;

	public AudioSource crackSound;

	public AudioSource crowdSound;

	public AudioSource hitSound;

	public AudioSource coinSound;

	public AudioSource starsSound;

	public AudioSource checkPointSound;

	public AudioSource tireLandSound;
}
