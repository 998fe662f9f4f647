/*
 * Keeps one music player alive across scene changes and fades its volume toward a target. Each
 * scene can carry its own copy with its own clip; the first copy becomes Instance and persists,
 * and each later copy passes its clip name to Instance when it differs, then destroys itself.
 * Update moves the volume toward the music setting times volume_factor, which Silence, HideMusic
 * and ShowMusic change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {
 
    public static MusicManager Instance = null;
	[HideInInspector]
	public bool is_pause;

    [HideInInspector]
    public AudioSource audio_source;

	[HideInInspector]
	public float volume_factor;

    /// <summary>
    /// When set, the next scene's copy leaves the current track playing; Start clears it after one
    /// use.
    /// </summary>
    public static bool dont_change_music;

    private static Dictionary<string, int> eq;
	
    private void Awake() {
        audio_source = GetComponent<AudioSource>();
        audio_source.volume = 0f;
        volume_factor = 1f;
    }

    private void Start()
    {
        if (Instance != null)
        {
            if (audio_source.clip.name != Instance.audio_source.clip.name && !dont_change_music)
            {
                Instance.audio_source.clip = SoundManager.Instance.GetMusic(audio_source.clip.name);
                // Starting at zero lets Update fade the new track in instead of cutting in at full
                // volume.
                Instance.audio_source.volume = 0f;
                Instance.Play();
            }
            dont_change_music = false;
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject); 
            audio_source.Play();
        }
    }

	public void Pause(){
		audio_source.Pause ();
		is_pause = true;
	}

	public void Play(){

        float time = 0f;
        switch (SceneManager.GetActiveScene().name)
        {
            case "GlobalMap":
                time = GlobalMap.music_place_time;
                break;
            case "LevelPC":
            case "LevelMobile":
                time = Level.music_place_time;
                break;
            default:
                break;
        }

        // Resumes at a time stored for the map or level scene; zero, or any other scene, starts
        // from the beginning.
        if (time > 0f)
        {
            audio_source.time = time;
        }

		audio_source.Play();
		is_pause = false;
	}
	
	private void Update() {
		float volume_end = 1f;

        if (SoundManager.Instance)
        {

            volume_end = SoundManager.Instance.volume_music;
        }

        volume_end *= volume_factor;
		
		float v = audio_source.volume;
		// Covers 5 × deltaTime of the remaining gap each frame, e.g. volume 0, target 1 and
		// deltaTime 0.02 give 0.1; the clamp stops a long frame from pushing past 0 or 1.
		v += (volume_end - v) * 5f * Time.deltaTime;
		if(v < 0){
			v = 0;
		}
		if(v > 1f){
			v = 1f;
		}
		audio_source.volume = v;
	}

	public void Silence(float duration)
	{
		HideMusic ();
		// ShowMusic is invoked by its name, so renaming it stops the volume from coming back.
		Invoke ("ShowMusic", duration);
	}

	public void Silence(float volume, float duration)
	{
		HideMusic (volume);
		Invoke ("ShowMusic", duration);
	}

	public void ShowMusic()
	{
		volume_factor = 1f;
	}

	public void HideMusic()
	{
		volume_factor = 0f;
	}

	public void HideMusic(float volume)
	{
		volume_factor = volume;
	}
}
