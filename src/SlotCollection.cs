using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One collection of DialogCollections: the good it gives and the jewels it asks for, each with
/// how many the bag holds. A click on a collection whose price the bag covers opens
/// DialogExchange; Exchange pays the jewels, gives the good and replaces the collection with a
/// new one. The copy DialogExchange shows has no dialog and does not react to clicks.
/// </summary>
public class SlotCollection : MonoBehaviour
{
	[SerializeField] private tk2dSprite img_good;
	[SerializeField] private tk2dTextMesh txt_good_count;
	[SerializeField] private List<PriceCollection> prices = new List<PriceCollection>();

	[HideInInspector] public InfoCollection collection;
	[HideInInspector] public bool can_show_check = true;

	private DialogCollections dialog;
	private FxShowPopup fx_show_popup;

	private float move_time = 0.3f;
	private float move_timer;
	private bool is_moving;
	private Vector3 move_start;
	private Vector3 move_target;

	private void Awake()
	{
		fx_show_popup = gameObject.AddComponent<FxShowPopup>();
	}

	public void SetCollection(InfoCollection _collection, DialogCollections _dialog)
	{
		collection = _collection;
		dialog = _dialog;
		UpdateCollection();
	}

	/// <summary>
	/// Redraws the good and the prices against the bag as it is now.
	/// </summary>
	public void UpdateCollection()
	{
		Variables v = Saver.Instance.vars;

		img_good.SetSprite(collection.good_id);
		txt_good_count.text = collection.good_count.ToString();

		for (int i = 0; i < prices.Count; i++)
		{
			if (i < collection.prices_ids.Count)
			{
				string price_id = collection.prices_ids[i];
				prices[i].gameObject.SetActive(true);
				prices[i].can_show_check = can_show_check;
				prices[i].Set(price_id, v.GetBadItemCount(price_id), collection.prices_counts[i]);
			}
			else
			{
				prices[i].gameObject.SetActive(false);
			}
		}
	}

	public void Popup()
	{
		fx_show_popup.Play();
	}

	/// <summary>
	/// Keeps the slot hidden until the delay has passed, then pops it in.
	/// </summary>
	public void PopupWithDelay(float delay)
	{
		transform.localScale = Vector3.zero;
		Invoke("Popup", delay);
	}

	/// <summary>
	/// Slides the slot to target, a position inside the scrolled content.
	/// </summary>
	public void SetMoveTarget(Vector3 target)
	{
		move_start = transform.localPosition;
		move_target = target;
		move_timer = 0f;
		is_moving = true;
	}

	public void Exchange()
	{
		Variables v = Saver.Instance.vars;

		for (int i = 0; i < collection.prices_ids.Count; i++)
		{
			v.ChangeBagItem(collection.prices_ids[i], -collection.prices_counts[i]);
		}
		// A diamond good is the currency, as the daily reward gives it; other goods go into the bag.
		if (collection.good_id == "diamond")
		{
			v.diamonds += collection.good_count;
		}
		else
		{
			v.ChangeBagItem(collection.good_id, collection.good_count);
		}

		// The collection leaves the list together with its slot, so the dialog tops the list up
		// with a new one.
		v.collections.Remove(collection);
		Level.PlaySound("buy");

		dialog.DeleteSlot(this);
		dialog.UpdateSlots();
	}

	private bool IsComplete()
	{
		Variables v = Saver.Instance.vars;
		for (int i = 0; i < collection.prices_ids.Count; i++)
		{
			if (v.GetBadItemCount(collection.prices_ids[i]) < collection.prices_counts[i])
			{
				return false;
			}
		}
		return true;
	}

	private void Update()
	{
		if (!is_moving)
		{
			return;
		}

		move_timer += Time.deltaTime;
		float t = move_timer / move_time;
		if (t >= 1f)
		{
			t = 1f;
			is_moving = false;
		}
		transform.localPosition = move_start + (move_target - move_start) * Easing.easeOutCubic(t, 0f, 1f, 1f);
	}

	private void OnMouseUpAsButton()
	{
		if (dialog == null)
		{
			return;
		}

		// A release at the end of a drag must not open the exchange.
		ScrollElement se = GetComponent<ScrollElement>();
		if (se && se.scroll_manager.is_scrolling)
		{
			return;
		}

		if (!IsComplete())
		{
			return;
		}

		DialogExchange dlg = DialogManager.Instance.ShowDialog<DialogExchange>("DialogExchange");
		if (dlg)
		{
			dlg.SetSlot(this);
		}
	}
}
