/*
 * Shows a paged reference book of level objects. Awake fixes the page order, and ShowObject
 * records an id in the saved showed_objects list before opening that id's page. OpenPage clamps
 * the index and redraws only when the page changes. It shows the real name and description for
 * seen objects, or for all of them when unlock_all_objects is set; other pages get dots and a
 * darkened sprite. Buttons step pages or close the book, and Hide then lets Level continue its
 * stack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Страницы справочника
public class DialogWiki : DialogBase
{
    [SerializeField]
    Text txt_name;
    [SerializeField]
    tk2dSprite image;
    [SerializeField]
    Text txt_desc;
    [SerializeField]
    tk2dTextMesh txt_page_num;
    [SerializeField]
    GameObject btn_play;
    [SerializeField]
    GameObject for_map_pos;
    [SerializeField]
    GameObject core;

    string id = string.Empty;
    List<string> page_ids = new List<string>();
    /// <summary>
    /// Because this starts at -1, the first OpenPage call always redraws, even when it opens page
    /// 0.
    /// </summary>
    int page_num = -1; // -1 - не определён
    [HideInInspector]
    public bool unlock_all_objects = false; // открыть все объекты
    [HideInInspector]
    public bool need_show_btn_play = false;

    void Awake()
    {
        // The order of these adds is the page order, 24 pages in all; index 0 is shown as "1 /
        // 24".
        page_ids.Add(LevelObject.Other_Ladder);
        page_ids.Add(LevelObject.Other_Door);
        page_ids.Add(LevelObject.Monster_Skeleton);
        page_ids.Add(LevelObject.Item_PotionLife);
        page_ids.Add(LevelObject.Item_Gold);
        page_ids.Add(LevelObject.Other_Trader);
        page_ids.Add(LevelObject.Monster_BigSlime);
        page_ids.Add(LevelObject.Monster_Snake);
        page_ids.Add(LevelObject.Item_Shield);
        page_ids.Add(LevelObject.Item_Hammer);
        page_ids.Add(LevelObject.Other_Web);
        page_ids.Add(LevelObject.Monster_Spider);
        page_ids.Add(LevelObject.Item_Torchlight);
        page_ids.Add(LevelObject.Monster_Bat);
        page_ids.Add(LevelObject.Monster_AngryTree);
        page_ids.Add(LevelObject.Other_Stings);
        page_ids.Add(LevelObject.Item_Boots);
        page_ids.Add(LevelObject.Other_SecretWall);
        page_ids.Add(LevelObject.Other_Sentry);
        page_ids.Add(LevelObject.Other_Chest);
        page_ids.Add(LevelObject.Item_ScrollMeteorit);
        page_ids.Add(LevelObject.Item_ElixirLife);
        page_ids.Add(LevelObject.Item_ScrollPush);
        page_ids.Add(LevelObject.Item_AngryRock);
    }

    override public void Show()
    {
        base.Show();
    }

    override public void Hide()
    {
        base.Hide();
        if (Level.Instance) {
            Level.Instance.NextLevelStack();
        }
    }

    override protected void FinishShow()
    {
        base.FinishShow();
    }

    /// <summary>
    /// Linear search. An id that is not in the list gives -1, which OpenPage clamps to the first
    /// page.
    /// </summary>
    public int GetPageNumToId(string _id)
    {
        for (int i = 0; i < page_ids.Count; i++) {
            if (page_ids[i] == _id) {
                return i;
            }
        }
        return -1;
    }

    public void ShowObject(string _id)
    {
        id = _id;
        // The id is recorded once, and before OpenPage runs, so the page it opens is drawn
        // unlocked.
        if (!Saver.Instance.vars.showed_objects.Contains(id)) {
            Saver.Instance.vars.showed_objects.Add(id);
        }
        OpenPage(GetPageNumToId(id));

        // need_show_btn_play works once: it is reset below after every call, so a caller that
        // wants the play button must set it before each ShowObject.
        if (!need_show_btn_play) {
            btn_play.SetActive(false);
            core.transform.localPosition = for_map_pos.transform.localPosition;
        }
        need_show_btn_play = false;
    }

    public void ShowLastOpenObject()
    {
        Variables vars = Saver.Instance.vars;
        // With nothing seen yet, no page is opened.
        if (vars.showed_objects.Count <= 0) {
            return;
        }
        // The most recently added entry is the last object seen.
        ShowObject(vars.showed_objects[vars.showed_objects.Count - 1]);
    }

    public void OpenPage(int num)
    {
        if (num < 0) {
            num = 0;
        }
        if (num >= page_ids.Count) {
            num = page_ids.Count - 1;
        }
        // After clamping, a press past either end returns here with no redraw or sound. Example:
        // on index 23, btn_next asks for 24, which is clamped to 23, equal to page_num.
        if (num == page_num) {
            return;
        }
        page_num = num;
        id = page_ids[page_num];

        string n = Langs.instance.GetWord(id);
        string desc = Langs.instance.GetWord(id + "_desc");

        // An unseen object still gets its own sprite, tinted black at 0.8 alpha as a silhouette;
        // name and description are hidden.
        if (Saver.Instance.vars.showed_objects.Contains(id) || unlock_all_objects) {
            txt_name.text = n;
            txt_desc.text = desc;
            image.SetSprite(id);
            image.color = Color.white;
        } else {
            txt_name.text = ". . .";
            txt_desc.text = ". . .";
            image.color = new Color(0, 0, 0, 0.8f);
            image.SetSprite(id);
        }
        // Shown as one-based, e.g. index 0 of 24 pages gives "1 / 24".
        txt_page_num.text = (page_num + 1) + " / " + page_ids.Count;

        Level.PlaySound("TurnPage");
    }

    /* Реакции на нажатие кнопок.
     * btn_name - имя нажатой кнопки
     */
    public override void ButtonPressByName(string btn_name)
    {
        // Presses are ignored while the dialog's hide flag is set.
        if (hide) {
            return;
        }
        base.ButtonPressByName(btn_name);
        switch (btn_name) {
        case "btn_next":
            {
                OpenPage(page_num + 1);
            }
            break;
        case "btn_prev":
            {
                OpenPage(page_num - 1);
            }
            break;
        case "btn_close":
            {
                Level.PlaySound("CloseBook");
                Close();
            }
            break;
        }
    }
}
