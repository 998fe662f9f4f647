/*
 * Loading dialog that switches scenes. PlayLevel and LoadScene store the target in a static,
 * destroy every open dialog and open a fresh DialogLoading. Its Show picks a random object sprite,
 * and its FinishShow loads the stored scene. Any name containing "Level" becomes LevelPC or
 * LevelMobile, depending on the platform. A non-empty loading_screen hides the text and makes
 * FinishShow clear it and close the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogLoading : DialogBase
{
	[SerializeField] Text txt;
	[SerializeField] tk2dSprite sprite;
	[SerializeField] GameObject core;

	public static string loading_screen = string.Empty;
	public static string scene_for_loading = string.Empty;

	public override void Show()
	{
		base.Show();

		List<string> objs = new List<string>();
		objs.Add(LevelObject.Other_Hero);
		objs.Add("Web");
		objs.Add("Door");
		objs.Add("Torchlight");
		objs.Add("AngryRock");
		objs.Add("ElixirLife");
		objs.Add("PotionLife");
		objs.Add("Hammer");
		objs.Add("Key");
		objs.Add("Gold");
		objs.Add("Boots");
		objs.Add("Shield");
		objs.Add("Chest");
		objs.Add("AngryTree");
		objs.Add("BigSlime");
		objs.Add("SmallSlime");
		objs.Add("Spider");
		objs.Add("Bat");
		objs.Add("Skeleton");
		objs.Add("Sentry");
		objs.Add("Snake");
		// Random.Range with int bounds excludes the upper bound, so any of the 21 names can be
		// picked.
		sprite.SetSprite(objs[Random.Range(0, objs.Count)]);

		if(loading_screen != string.Empty)
		{
			txt.gameObject.SetActive(false);
		}
	}

	public override void Hide()
	{
		base.Hide();
	}

	public static void PlayLevel(int level_num)
	{
		GlobalGame.play_level_num = level_num;
		scene_for_loading = GlobalGame.is_pc ? "LevelPC" : "LevelMobile";

		DialogManager.Instance.DestroyAllDialogs();
		DialogManager.Instance.ShowDialog("DialogLoading");
	}

	public static void LoadScene(string scene)
	{
		// For example, LoadScene("Level3") loads LevelMobile on a non-PC platform; names without
		// "Level" pass through unchanged.
		if(scene.IndexOf("Level") >= 0)
		{
			scene = GlobalGame.is_pc ? "LevelPC" : "LevelMobile";
		}

		scene_for_loading = scene;

		DialogManager.Instance.DestroyAllDialogs();
		DialogManager.Instance.ShowDialog("DialogLoading");
	}

	public static void ShowScreen(string screen)
	{
	}

	protected override void FinishShow()
	{
		base.FinishShow();
		
		// Nothing is loaded while scene_for_loading is empty.
		if(scene_for_loading.IndexOf("Level") >= 0)
		{
			SceneManager.LoadScene(scene_for_loading);
		}
		else if(scene_for_loading != string.Empty)
		{
			SceneManager.LoadScene(scene_for_loading);
		}
        if(loading_screen != string.Empty)
        {
            loading_screen = string.Empty;
			Close();
        }
	}
}
