/*
 * Shows a movie texture on the attached RawImage, gives the movie's audio clip to the AudioSource
 * and starts playback. Pressing Space pauses a playing movie and resumes a paused one.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MovieLogo : MonoBehaviour {

    public MovieTexture movie;
    public AudioSource audio;

	// Use this for initialization
	void Start () {
        GetComponent<UnityEngine.UI.RawImage>().texture = movie;

        audio = GetComponent<AudioSource>();
        audio.clip = movie.audioClip;
        movie.Play();
        audio.Play();
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (movie.isPlaying)
                movie.Pause();
            else
                movie.Play();
        }
        if (movie.isPlaying)
            movie.Play();
    }
}
