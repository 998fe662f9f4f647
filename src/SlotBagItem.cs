using UnityEngine;

/// <summary>
/// One bag cell of DialogHero: the item's image and how many the bag holds. A click on a filled
/// cell opens DialogItemInfo for the item (to eat or sell it); Popup pulses the cell.
/// </summary>
public class SlotBagItem : MonoBehaviour
{
	[SerializeField] private tk2dSprite image;
	[SerializeField] private tk2dTextMesh txt_count;

	/// <summary>
	/// Empty while the cell holds nothing.
	/// </summary>
	[HideInInspector] public string id = string.Empty;

	private FxPopup fx_popup;

	private void Awake()
	{
		fx_popup = gameObject.AddComponent<FxPopup>();
		fx_popup.Set(false, 0.3f, 0.2f, false);
	}

	public void Clear()
	{
		id = string.Empty;
		image.gameObject.SetActive(false);
		txt_count.text = string.Empty;
	}

	public void SetBagItem(string _id, int count)
	{
		id = _id;
		image.gameObject.SetActive(true);
		image.SetSprite(id);
		txt_count.text = count.ToString();
	}

	public void Popup()
	{
		Popup(0f);
	}

	public void Popup(float delay)
	{
		fx_popup.Play(delay);
	}

	private void OnMouseUpAsButton()
	{
		if (id == string.Empty)
		{
			return;
		}

		DialogItemInfo dlg = DialogManager.Instance.ShowDialog<DialogItemInfo>("DialogItemInfo");
		if (dlg)
		{
			dlg.Set(id);
		}
	}
}
