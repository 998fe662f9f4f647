using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of DialogQuests: the quest's title and description in the current language, its
/// progress as "count / need" and a check mark once it is done.
/// </summary>
public class SlotQuest : MonoBehaviour
{
	[SerializeField] private Text txt_title;
	[SerializeField] private Text txt_desc;
	[SerializeField] private Text txt_progress;
	[SerializeField] private GameObject check;

	public void Set(string id)
	{
		Variables vars = Saver.Instance.vars;
		int index = vars.quests_id.IndexOf(id);
		int need = vars.quests_need_count[index];

		txt_title.text = Langs.instance.GetWord(id);
		// The required count fills placeholder {0}, as in DialogQuestCompleted.
		txt_desc.text = string.Format(Langs.instance.GetWord(id + "_desc"), need);
		txt_progress.text = vars.quests_count[index].ToString() + " / " + need.ToString();
		check.SetActive(vars.QuestCheck(id));
	}
}
