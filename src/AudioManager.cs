using UnityEngine;

/// <summary>
/// Plays the clips under Resources/Audio by name.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager instance;

	private AudioSource source;

	public AudioManager()
	{
	}

	public static AudioManager Instance
	{
		get
		{
			if (AudioManager.instance == null)
			{
				// AddComponent on an active object runs Awake at once, which sets instance before
				// the return.
				new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return AudioManager.instance;
		}
	}

	private void Awake()
	{
		AudioManager.instance = this;
		this.source = base.gameObject.AddComponent<AudioSource>();
		// The object survives scene loads, so it is created only once.
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public void Play(string name)
	{
		this.source.clip = Resources.Load<AudioClip>("Audio/" + name);
		this.source.Play();
	}

	public void AddAudio(Vector3 position, string name)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/" + name), position);
	}
}
