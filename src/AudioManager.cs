using UnityEngine;

/// <summary>
/// Race scene sounds from the SFX_Objects group: the checkpoint sound on the checkpoint's own
/// source, the result clips on the effect source, and the background held while paused.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public SFX_Objects sfx;

	private static AudioManager _instance;
	public static AudioManager Instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	public void PlayCheckPoint(AudioSource source)
	{
		source.Play();
	}

	public void PlayWinPoint()
	{
		PlayResult(sfx.LevelCompleteSFX);
	}

	public void PlayLosePoint()
	{
		PlayResult(sfx.LevelFailedSFX);
	}

	void PlayResult(AudioClip clip)
	{
		sfx.FXAudioSource.clip = clip;
		sfx.FXAudioSource.Play();
	}

	public void Pause()
	{
		sfx.Background_SFX.GetComponent<AudioSource>().Pause();
	}

	public void Resume()
	{
		sfx.Background_SFX.GetComponent<AudioSource>().UnPause();
	}
}
