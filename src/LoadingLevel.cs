/*
 * Shows a localized loading screen with the PC or mobile picture, waits about one second, then
 * loads the scene named by the static scene_for_load once saved data is ready. An empty name falls
 * back to "GlobalMap", and "GlobalMap" is swapped for the intro comics until those have been seen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingLevel : MonoBehaviour {
	[SerializeField]
	private Text txt_loading;
	[SerializeField]
	private GameObject img_loading_mobile;
	[SerializeField]
	private GameObject img_loading_pc;

	public static string scene_for_load = string.Empty;
	public static int level_num = -1;

	private bool 	loading 	= false;
	private float 	delay 		= 1f;
	
	void Start () {
		loading = false;
		Saver.Instance.Load ();
		txt_loading.text = Langs.instance.GetWord ("loading");
		img_loading_pc.SetActive (GlobalGame.is_pc);
		img_loading_mobile.SetActive (!GlobalGame.is_pc);
	}
	
	private void OnMouseDown() {
	}
	
	private void Update() {
		if (delay > 0f) {
			delay -= Time.deltaTime;
		} else {
			if (!loading && Saver.Instance.is_loaded) {
			if (scene_for_load == string.Empty) {
				scene_for_load = "GlobalMap";
			}
			if (scene_for_load == "GlobalMap"
				&& Saver.Instance.vars.showed_comics == false)
			{
				ComicsManager.is_intro = true;
				ComicsManager.is_outro = false;
				scene_for_load = "Comics";
			}
			// Set before LoadScene so the frames that still run before the new scene takes over do
			// not request the load again.
			loading = true;
			SceneManager.LoadScene (scene_for_load);
		}
		}
	}
}
