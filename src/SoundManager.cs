using UnityEngine;

/// <summary>
/// Plays the effects, the GUI sounds, the loop and the death voices of its scene.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	// In the order of Jingle.Play, GUIsound and the loop index.
	public AudioClip[] seClip;
	public AudioClip[] guiClip;
	public AudioClip[] loopClip;
	public AudioClip[] deadVoice;

	private AudioSource seSource;
	private AudioSource guiSource;
	private AudioSource loopSource;

	void Awake()
	{
		seSource = gameObject.AddComponent<AudioSource>();
		guiSource = gameObject.AddComponent<AudioSource>();
		loopSource = gameObject.AddComponent<AudioSource>();
		loopSource.loop = true;
	}

	void OnEnable()
	{
		SoundOption.ChangeVolume += SetVolume;
	}

	void OnDisable()
	{
		SoundOption.ChangeVolume -= SetVolume;
	}

	// The listener's volume is global, so it holds in the next scene too.
	private void SetVolume(float volume)
	{
		AudioListener.volume = volume;
	}

	public void PlaySound(int index)
	{
		seSource.PlayOneShot(seClip[index]);
	}

	public void PlayGUI(int index)
	{
		guiSource.PlayOneShot(guiClip[index]);
	}

	/// <summary>
	/// Starts the loop only when it is not already playing, so it can be called every step.
	/// </summary>
	public void PlayLoopSE(bool on, int index)
	{
		if (!on)
		{
			loopSource.Stop();
		}
		else if (!loopSource.isPlaying)
		{
			loopSource.clip = loopClip[index];
			loopSource.Play();
		}
	}

	public void PlayDeadVoice()
	{
		seSource.PlayOneShot(deadVoice[Random.Range(0, deadVoice.Length)]);
	}

	/// <summary>
	/// Mutes the effects and the loop; GUI sounds still play.
	/// </summary>
	public void MuteSound(bool mute)
	{
		seSource.mute = mute;
		loopSource.mute = mute;
	}
}
