/*
 * Confirmation dialog for exchanging a collection slot. It shows a fresh copy of the chosen slot
 * and, on yes, calls Exchange on the original slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogExchange : DialogBase
{
    [SerializeField] private GameObject slot_collection_pos;
    [SerializeField] private GameObject pref_slot_collection;

    private SlotCollection slot_origin;
    private SlotCollection slot;

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// The copy is parented under slot_collection_pos at local zero and gets its check mark turned
    /// off. It is set up only when both the copy and the original exist.
    /// </summary>
    public void SetSlot(SlotCollection _slot_origin)
    {
        slot_origin = _slot_origin;

        GameObject slot_collection_go = Instantiate(pref_slot_collection, Vector3.zero, Quaternion.identity) as GameObject;
        if (slot_collection_go) slot = slot_collection_go.GetComponent<SlotCollection>();

        if (slot && slot_origin)
        {
            slot.transform.SetParent(slot_collection_pos.transform);
            slot.transform.localPosition = Vector3.zero;

            slot.can_show_check = false;
            slot.SetCollection(slot_origin.collection, null);
            slot.Popup();
        }
    }
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_yes":

                // The exchange acts on the original slot, not on the preview copy, and the dialog
                // closes either way.
                if (slot_origin) slot_origin.Exchange();
                Close();
            break;
            case "btn_no":
                Close();
            break;
        }
    }
}
