/*
 * Creates and tracks dialogs by prefab name. ShowDialog can first instantiate a fade backdrop,
 * then clones the matching prefab, parents both under this object and places each new dialog at a
 * lower z than the one before. Shown dialogs are kept in a list in opening order. Hiding one
 * raises the depth counter again, while hiding or destroying all of them resets it to zero. The
 * static Instance is assigned in Awake, which must have run before other code calls it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DialogManager : MonoBehaviour
{
	public static DialogManager Instance = null;

	[SerializeField] 
	List<GameObject> dialogs_prefabs = new List<GameObject>();

	[SerializeField] GameObject pref_fade_for_dialog;

	/// <summary>
	/// Running depth: each show lowers it and each single hide adds 200 back.
	/// </summary>
	float z;

	List<DialogBase> stack = new List<DialogBase>();
	List<DialogBase> showing_dialogs = new List<DialogBase>();

	float show_next_dialog_timer;

	void Awake()
	{
		Instance = this;
	}

	T GetT<T>(DialogBase dlg)
	{
		return dlg.GetComponent<T>();
	}

	public T ShowDialog<T>(string dialog_name)
	{
		return ShowDialog<T>(dialog_name, true);
	}

	public T ShowDialog<T>(string dialog_name, bool show_fade)
	{
		DialogBase dlg = ShowDialog(dialog_name, show_fade);
		return GetT<T>(dlg);
	}

	public DialogBase ShowDialog(string dialog_name)
	{
		return ShowDialog(dialog_name, true);
	}

	public DialogBase ShowDialog(string dialog_name, bool show_fade)
	{
		FadeForDialog fd = null;

		// Example starting from 0: with a fade, the fade sits at -100 and the dialog at -200,
		// leaving z at -200. Without a fade, the dialog also goes to -200, but z only reaches
		// -100.
		z -= 100f;

		Vector3 pos = new Vector3(0f, 0f, z);

		if (show_fade)
		{
			GameObject obj = Instantiate(pref_fade_for_dialog, pos, Quaternion.identity) as GameObject;

			if (obj)
			{
				fd = obj.GetComponent<FadeForDialog>();
				fd.transform.parent = this.transform;
				fd.transform.localPosition = pos;
				z -= 100f;
				pos.z = z;
			}
		}
        else
        {
            pos.z -= 100f;
        }

        DialogBase dlg = CreateDialogBase(dialog_name, pos);

		// If no prefab matches, the fade that was already created is destroyed before returning
		// null.
		if (dlg == null)
		{
			if (fd)
			{
				Destroy(fd.gameObject);
			}
			return null;
		}
		
		dlg.transform.parent = this.transform;
		dlg.transform.localPosition = pos;

		if (fd)
		{
			dlg.fade = fd;
		}

		// The clone is created inactive, so it is activated here before Show runs.
		dlg.gameObject.SetActive(true);
		dlg.Show();
		showing_dialogs.Add(dlg);

        return dlg;
	}

	GameObject GetPrefabDialog(string dialog_name)
	{
		for (int i = 0; i < dialogs_prefabs.Count; i++)
		{
			// Names must match exactly, and the first matching prefab is used.
			if (dialogs_prefabs[i].name == dialog_name)
			{
				return dialogs_prefabs[i];
			}
		}

		return null;
	}

	DialogBase CreateDialogBase(string dialog_name, Vector3 pos)
	{
		GameObject obj_prefab = GetPrefabDialog(dialog_name);

		if (obj_prefab == null)
		{
			return null;
		}

		GameObject obj = Instantiate(obj_prefab, pos, Quaternion.identity) as GameObject;

		DialogBase dlg = null;
		if (obj)
		{
			// This world position is overwritten by the local position that ShowDialog assigns
			// after parenting.
			pos = MainCamera.Instance.transform.position;
			pos.z = this.transform.position.z;
			// Naming the clone after the prefab, instead of Unity's default "(Clone)" name, lets
			// FindShowingDialog match it by name.
			obj.name = dialog_name;
			obj.SetActive(false);
			obj.transform.position = pos;
			dlg = obj.GetComponent<DialogBase>();
		}

		return dlg;
	}

	public void HideDialog(DialogBase dlg)
	{
		for (int i = 0; i < showing_dialogs.Count; i++)
		{
			// Dialogs that are not in the list are ignored, and the depth is left unchanged for
			// them.
			if (dlg == showing_dialogs[i])
			{
				dlg.Hide();
				showing_dialogs.Remove(dlg);
				z += 200f;
				show_next_dialog_timer = 0f;
				break;
			}
		}
	}

	public void HideFirstDialog()
	{
		if (showing_dialogs.Count <= 0)
		{
			return;
		}

		// "First" means the earliest-opened dialog still shown.
		showing_dialogs[0].Hide();
		showing_dialogs.RemoveAt(0);
		z += 200f;
		show_next_dialog_timer = 0f;
	}

	public void HideAllDialogs()
	{
		while(showing_dialogs.Count > 0)
		{
			showing_dialogs[0].Hide();
			showing_dialogs.RemoveAt(0);
		}

		z = 0f;
	}

	public void DestroyAllDialogs()
	{
		// Unlike HideAllDialogs, this removes each dialog and its fade immediately, without
		// running Hide.
		while(showing_dialogs.Count > 0)
		{
			Destroy(showing_dialogs[0].fade.gameObject);
			Destroy(showing_dialogs[0].gameObject);
			showing_dialogs.RemoveAt(0);
		}

		z = 0f;
	}

	public bool IsShowingDialog()
	{
		return showing_dialogs.Count > 0;
	}

	public DialogBase GetCurrentShowingDialog()
	{
		if(showing_dialogs.Count <= 0)
		{
			return null;
		}

		return showing_dialogs[0];
	}

	public bool FindShowingDialog(string dlg_name)
	{
		foreach(DialogBase db in showing_dialogs)
		{
			if(db.name == dlg_name)
			{
				return true;
			}
		}

		return false;
	}
}
