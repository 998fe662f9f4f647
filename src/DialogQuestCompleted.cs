/*
 * Quest-completed popup. Set looks up the quest id in the saved quest list and fills the title and
 * description. Show plays the completion sound and silences music for three seconds unless that
 * sound is already running. FinishShow adds a diamond and starts a one-second elastic pop of the
 * check mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogQuestCompleted : DialogBase
{
	public tk2dSprite icon;
	public tk2dSprite check;

	public Text txt_title;
	public Text txt_desc;

	float check_time = 1f;
	float check_timer;

	[HideInInspector]
	public bool need_play_sound = true;

	public void Set(string id)
	{
		check.gameObject.SetActive(true);
		check.transform.localScale = Vector3.zero;

		// If the id is not found, the check is still reset to zero scale, but the texts keep their
		// previous contents.
		int index = -1;
		Variables vars = Saver.Instance.vars;
		for(int i = 0; i < vars.quests_id.Count; i++)
		{
			if(vars.quests_id[i] == id)
			{
				index = i;
				break;
			}
		}

		if(index == -1)
		{
			return;
		}

		txt_title.text = Langs.instance.GetWord(id);
		txt_desc.text = string.Format(Langs.instance.GetWord(id + "_desc"), vars.quests_need_count[index]);
	}

	public override void Show()
	{
		base.Show();

		SoundManager sm = SoundManager.Instance;
		
		// playing_level_completed acts as a shared cooldown: while it is above zero, another
		// completion sound is not started.
		if(sm && need_play_sound && sm.playing_level_completed <= 0f)
		{
			sm.playing_level_completed = 3f;

			if(MusicManager.Instance)
			{
				MusicManager.Instance.Silence(3f);
			}

			sm.PlaySound("quest_completed");
		}
	}

	protected override void FinishShow()
	{
		base.FinishShow();

		// A tiny positive value acts as the start flag, because UpdateDialog only animates while
		// check_timer is above zero.
		check_timer = 0.001f;

		Saver.Instance.vars.diamonds++;
	}

	protected override void UpdateDialog()
	{
		base.UpdateDialog ();

		if(check_timer > 0f)
		{
			check_timer += Time.deltaTime;
			
			float t = check_timer / check_time;
			if(t > 1f)
			{
				t = 1f;
			}
			
			check.transform.localScale = Vector3.one * Easing.EaseOutElastic(t, 0f, 1f, 1f, 1f, 1f);
		}
	}
}
