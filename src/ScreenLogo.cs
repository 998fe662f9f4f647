/*
 * Plays the startup logo sequence and then leaves for the global map. After 1.5 seconds Init
 * builds a queue of LogoState entries for the platform. Update counts up the head entry's timer;
 * when it passes its time the entry is dropped and the next one starts, and once the queue is
 * empty Quit loads LoadingLevel with GlobalMap as the target. Each state switches which Logotip
 * pair is visible and runs a SetFade coroutine on the fade image. The second logo plays on every
 * platform, while the first plays on mobile, or on PC when first_logo.jpg is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class ScreenLogo: MonoBehaviour
{
	[SerializeField]
	private Image fade;

	[SerializeField]
	private Image img_cm;

	[SerializeField]
	private Logotip[] logotips;

	[SerializeField]
	private Image img_tellaria_pc;

	[SerializeField]
	private Image img_tellaria_mobile;

	private bool loading = false;

    private List<LogoState> states = new List<LogoState>();

	void Start()
	{
		this.Invoke("Init", 1.5f);
	}

	private void Init()
	{
		// LoadFirstLogo runs only when both earlier checks pass, because && stops at the first
		// false.
		if (GlobalGame.is_pc && GlobalGame.load_first_logo_from_data && LoadFirstLogo())
		{
			img_tellaria_pc.gameObject.SetActive(true);
			img_tellaria_mobile.gameObject.SetActive(false);
			logotips[1].logo = img_tellaria_pc;

			states.Add(new LogoState("show_logo_1", 2f));
			states.Add(new LogoState("hide_logo_1", 0.5f));
		}
		else if (GlobalGame.is_mobile)
		{
			logotips[0].logo = img_cm;
			logotips[0].fon.color = Color.black;

			img_tellaria_pc.gameObject.SetActive(false);
			img_tellaria_mobile.gameObject.SetActive(true);
			logotips[1].logo = img_tellaria_mobile;

			states.Add(new LogoState("show_logo_1", 2f));
			states.Add(new LogoState("hide_logo_1", 0.5f));
		}

		states.Add(new LogoState("show_logo_2", 2f));
		states.Add(new LogoState("hide_logo_2", 0.5f));

		if (states.Count > 0)
		{
			StartState(states[0]);
		}
		else
		{
			Quit();
		}
	}

    bool LoadFirstLogo()
    {
        string path = Application.dataPath + "/first_logo.jpg";
        if (File.Exists(path))
        {
            Texture2D tex = new Texture2D(2, 2);
            byte[] bytes = File.ReadAllBytes(path);
            tex.LoadImage(bytes);
            // The sprite covers the whole loaded texture, with its pivot at the centre.
            Sprite sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            logotips[0].logo.sprite = sprite;
            Color color = Color.black;
            // A color string that fails to parse leaves the background color unchanged.
            if (ColorUtility.TryParseHtmlString(XmlSaver.instance.first_fon_color, out color))
            {
                logotips[0].fon.color = color;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

	void Update()
	{
		UpdateStates();
	}

	public void StartState(LogoState state)
	{
		switch (state.name)
		{
			case "show_logo_1":
                logotips[0].SetActive(true);
                logotips[1].SetActive(false);
				
				// The fade lasts 0.75 s but the state lasts 2 s, so the logo then holds fully
				// visible.
				StartCoroutine(SetFade(1f, 0f, 0.75f));
				break;
			case "hide_logo_1":
				
				StartCoroutine(SetFade(0f, 1f, 0.5f));
				break;
			case "show_logo_2":
                logotips[0].SetActive(false);
                logotips[1].SetActive(true);

                StartCoroutine(SetFade(1f, 0f, 0.75f));
				break;
			case "hide_logo_2":
				
				StartCoroutine(SetFade(0f, 1f, 0.5f));
				break;
		}
	}

	public void UpdateStates()
	{
		if (states.Count <= 0)
		{
			return;
		}

		LogoState state = states[0];
		state.timer += Time.deltaTime;
		// The test is strict greater-than, so a state ends on the first frame past its time, and
		// any leftover time is dropped.
		if (state.timer > state.time)
		{
			states.RemoveAt(0);
			if (states.Count > 0)
			{
				StartState(states[0]);
			}
			else
			{
				Quit();
			}
		}
	}

	void Quit()
	{
		// The loading flag stops a second call from starting another scene load.
		if (SceneTools.Instance != null && !loading)
		{
			LoadingLevel.scene_for_load = "GlobalMap";
	        SceneManager.LoadScene("LoadingLevel");
			loading = true;
		}
	}

	#region Fade

	IEnumerator SetFade(float start, float finish, float duration)
	{
		float timer = 0f, time = duration;
		while (timer < time)
		{
			timer += Time.deltaTime;
			// t is clamped to 1 so the last frame lands exactly on finish; for example start 1,
			// finish 0 and t 0.4 give alpha 0.6.
			float t = Mathf.Min(timer / time, 1f);

			Color c = fade.color;
			c.a = start + t * (finish - start);
			fade.color = c;
			
			yield return null;
		}
	}

	#endregion
}

/// <summary>
/// One queue entry: a state name and its length in seconds, with timer counting up from zero.
/// </summary>
public class LogoState
{
	public string name;
	public float timer;
	public float time;
	
	public LogoState(string _name, float _time)
	{
		name = _name;
		timer = 0f;
		time = _time;
	}
}

/// <summary>
/// Pairs a logo image with its background so that both are shown or hidden together.
/// </summary>
[System.Serializable]
public struct Logotip
{
    public Image logo;
    public Image fon;
    public void SetActive(bool active)
    {
        logo.gameObject.SetActive(active);
        fon.gameObject.SetActive(active);
    }
}
