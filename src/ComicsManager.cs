/*
 * Plays a sequence of comic panels, fades a full-screen sprite, then loads either the first level
 * or the global map. Start chooses the panel list and shows its first panel. Each panel reports
 * back through PlayNextComicsScene, which shows the next panel or, after the last one, calls
 * PlayGame. A click outside the outro starts a fade-in that ends in PlayGame, and the loading flag
 * ignores further clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ComicsManager : MonoBehaviour {

	[SerializeField] private tk2dBaseSprite img_fade;
	[SerializeField] private GameObject borders_mobile;
	[SerializeField] private GameObject borders_steam;
	[SerializeField] private TextMesh txt_continue;
	[SerializeField] private List<ComicsScene> comics_scenes = new List<ComicsScene>();
	[SerializeField] private List<ComicsScene> comics_scenes_st = new List<ComicsScene>();

	private bool to_close_after_fade;
	private bool loading;

	public static bool is_intro = false;
	public static bool is_outro = false;

	private void Start () {
		Saver.Instance.Load();
		Saver.Instance.vars.showed_comics = true;

		// On PC the list is rebuilt. The intro takes entries 0 to 2 of comics_scenes_st and the
		// outro takes entry 3. Otherwise the list stays empty and no panel plays.
		if(GlobalGame.is_pc) {
			comics_scenes.Clear();
			if(is_intro){
				comics_scenes.Add(comics_scenes_st[0]);
				comics_scenes.Add(comics_scenes_st[1]);
				comics_scenes.Add(comics_scenes_st[2]);
			} else if(is_outro){
				comics_scenes.Add(comics_scenes_st[3]);
			}
		}


		MusicManager.Instance.ShowMusic();

		txt_continue.text = Langs.instance.GetWord("continue");

		borders_mobile.SetActive(!GlobalGame.is_pc);
		borders_steam.SetActive(GlobalGame.is_pc);

		if(comics_scenes.Count>0) {
			comics_scenes[0].PlayAnimation();
		}
	}

	public void PlayNextComicsScene(ComicsScene current_comics_scene) {
		bool need_play_game = true;
		// If the current panel is the last one, or is not in the list, no next panel is found and
		// the game loads instead.
		for(int i=0; i<comics_scenes.Count; i++) {
			if(current_comics_scene==comics_scenes[i]) {
				if(i+1<comics_scenes.Count) {
					comics_scenes[i+1].PlayAnimation();
					need_play_game = false;
					break;
				}
			}
		}

		if(need_play_game) {
			PlayGame();
		}

	}

	public void ShowFade() {
		StartCoroutine("StartShowFade");
	}

	public void HideFade() {
		StartCoroutine("StartHideFade");
	}

	private IEnumerator StartShowFade() {
		float alpha = 0f;

		// Alpha rises by the frame time, so a fade takes about one second; the clamp stops it at
		// exactly 1.
		while(alpha<1f) {
			alpha += Time.deltaTime;
			alpha = Mathf.Min(alpha, 1f); 
			Color color = img_fade.color;
			color.a = alpha;
			img_fade.color = color;
			yield return null;
		}

		// Only a click sets this flag, so fades that panels request do not leave the scene.
		if(to_close_after_fade) {
			PlayGame();
		}
	}

	private IEnumerator StartHideFade() {
		float alpha = 1f;

		while(alpha>0f) {
			alpha -= Time.deltaTime;
			alpha = Mathf.Max(alpha, 0f); 
			Color color = img_fade.color;
			color.a = alpha;
			img_fade.color = color;
			yield return null;
		}
	}

	private void OnMouseDown () {
		if(loading) {
			return;
		}
		if(is_outro) {
			return;
		}
		loading = true;

		to_close_after_fade = true;
		StartCoroutine(StartShowFade());
	}

	/// <summary>
	/// The first run goes straight into level 0 on the platform's level scene and records that it
	/// happened; later runs open the global map.
	/// </summary>
	private void PlayGame() {
		if(!Saver.Instance.vars.showed_first_level_without_global_map) {
			Saver.Instance.vars.showed_first_level_without_global_map = true;
			string scene_name = GlobalGame.is_pc ? "LevelPC" : "LevelMobile";
			GlobalGame.play_level_num = 0;
			SceneManager.LoadScene(scene_name);
		} else {
			SceneManager.LoadScene("GlobalMap");	
		}
		loading = false;
	}
}
