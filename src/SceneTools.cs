/*
 * Owns scene changes. LoadScene fades to black and stores the target name. When that fade
 * finishes, the script saves the music position and opens the LoadingLevel scene, which reads the
 * target from LoadingLevel.scene_for_load. On start it fades in from black while a mouse-blocking
 * object stays active. It also loads levels from XML in Awake, saves progress on quit or destroy,
 * toggles fullscreen on F and ticks the saved variables every frame.
 */
using System;
using System.Collections.Generic; // для Dictionary
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneTools: MonoBehaviour
{
	public static SceneTools Instance = null;

	[SerializeField]
	private Fade fade;

	[SerializeField]
	GameObject lock_mouse;

	[SerializeField]
	private Text txt_log;

	private string load_scene_name = string.Empty;

	void Awake()
	{
		Instance = this;
		XmlSaver.instance.LoadLevels();
	}

	void OnApplicationQuit()
	{
		Saver.Instance.Save();
	}

	void OnDestroy()
	{
		Saver.Instance.Save();
	}

	void OnEnable()
	{
	}

	void Start()
	{
		if (fade)
		{
			fade.SetWork(1f, 0f, 0.5f);
			// The handler unsubscribes itself when it runs, so each fade fires it once.
			fade.OnFinishShowFade += FinishShowFade;
		}

		if (lock_mouse)
		{
			lock_mouse.SetActive(true);
		}
	}

	void FinishShowFade()
	{
		if (lock_mouse)
		{
			lock_mouse.SetActive(false);
		}
		if (fade)
		{
			fade.OnFinishShowFade -= FinishShowFade;
		}
	}

	void FinishHideFade()
	{
		if (fade)
		{
			fade.OnFinishHideFade -= FinishHideFade;
		}

		SaveMusicPlaceTime();

        LoadingLevel.scene_for_load = load_scene_name;
        SceneManager.LoadScene("LoadingLevel");
    }

	void Update()
	{
		if (GlobalGame.use_screenshot)
		{
			if (Input.GetKeyDown(KeyCode.F12))
			{
				Application.CaptureScreenshot(Application.dataPath + UnityEngine.Random.Range(0, int.MaxValue).ToString() + ".png");
			}
		}

		if (Input.GetKeyDown(KeyCode.F))
		{
			Screen.fullScreen = !Screen.fullScreen;
		}

		if (Saver.Instance != null && Saver.Instance.vars != null)
		{
			Saver.Instance.vars.Update();
		}
	}

	public void LoadScene(string scene_name)
	{
		// Any name containing "Level" is swapped for the platform's level scene; for example
		// "Level3" becomes "LevelPC" on PC and "LevelMobile" otherwise.
		if (scene_name.IndexOf("Level") >= 0)
		{
			scene_name = (GlobalGame.is_pc) ? "LevelPC" : "LevelMobile";
		}

		load_scene_name = scene_name;

		if (lock_mouse)
		{
			lock_mouse.SetActive(true);
		}

		if (fade)
		{
			fade.SetWork(0f, 1f, 0.5f);
			fade.OnFinishHideFade += FinishHideFade;
		}

		if (MusicManager.Instance)
		{
			MusicManager.Instance.HideMusic();
		}
	}

	void SaveMusicPlaceTime()
	{
		if (MusicManager.Instance == null)
		{
			return;
		}
		float time = MusicManager.Instance.audio_source.time;
		// This runs before the switch, while the old scene is still active, so its name decides
		// which screen keeps the music time.
		switch (SceneManager.GetActiveScene().name)
		{
			case "GlobalMap":
				GlobalMap.music_place_time = time;
				break;
			case "LevelPC":
			case "LevelMobile":
				Level.music_place_time = time;
				break;
		}
	}

	public void SetText(string text)
	{
		if (txt_log != null) { txt_log.text = text; }
	}

	public void AddText(string text)
	{
		if (txt_log != null) { txt_log.text += text; }
	}

	public void ShowFxAddScore(int value)
	{
	}
}
