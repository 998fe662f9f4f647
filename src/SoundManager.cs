/*
 * Holds the music and sound clip lists and the current volumes. Start applies the saved on/off
 * settings: on sets a volume to its maximum, off sets it to zero. PlaySound looks clips up by name
 * and plays them at a point far back on the z axis, and GetMusic returns a music clip by name or
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager: MonoBehaviour
{
	public static SoundManager Instance = null;

	[SerializeField]
	List<AudioClip> musics = new List<AudioClip>();

	[SerializeField]
	List<AudioClip> sounds = new List<AudioClip>();

	[HideInInspector]
	public float playing_level_completed = 0f;

	private bool sound_on;
	private bool music_on;

	private float timer = 0f;

	public float volume_music = 0f;
	public float volume_sound = 0f;
	public float volume_max_music = 0.3f;
	public float volume_max_sound = 0.3f;

	void Awake()
	{
		Instance = this;
		// Volumes start silent until Start applies the saved settings.
		volume_music = 0f;
        volume_sound = 0f;
    }
    
    void Start()
	{
		SetSoundOn(Saver.Instance.vars.sound_on);
		SetMusicOn(Saver.Instance.vars.music_on);
	}

	public void SetSoundOn(bool on)
	{
		sound_on = on;
		if (on)
		{
			Instance.volume_sound = Instance.volume_max_sound;
        }
		else
		{
            Instance.volume_sound = 0f;
        }
	}

	public void SetMusicOn(bool on)
	{
		music_on = on;
		if (on)
		{
			Instance.volume_music = Instance.volume_max_music;
        }
		else
		{
            Instance.volume_music = 0f;
        }
	}

	void Update()
	{
		timer += Time.deltaTime;

		// This keeps decreasing every frame and goes below zero with no floor.
		playing_level_completed -= Time.deltaTime;
	}
    
	public void PlaySound(string sound)
	{
		for (int i = 0; i < sounds.Count; i++)
		{
			// Every clip with a matching name plays, so duplicates play together; with no match
			// nothing plays.
			if (sounds[i].name == sound)
			{
				PlaySoundByClip(sounds[i]);
			}
		}
	}

	public void PlaySoundByClip(AudioClip sound)
	{
		// volume_sound is read at call time, so muting affects only sounds started later.
		AudioSource.PlayClipAtPoint(sound, new Vector3(0f, 0f, -3000f), volume_sound);
    }

	#region Musics


	public AudioClip GetMusic(string music_name)
	{
		for (int i = 0; i < musics.Count; i++)
		{
			if (musics[i].name == music_name)
			{
				return musics[i];
			}
		}
		return null;
	}

	#endregion
}
