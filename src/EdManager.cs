/*
 * Runs a level editor over a 6x6 grid. The floor's Floor children give each cell's world position,
 * and buttons pick a tool: arrow to select and drag, create to place the chosen palette object, or
 * delete. MouseDown, MouseOver and MouseUp act on grid coordinates. Placed EdObjects are kept in
 * ed_objects, depth-sorted by world y after changes, and serialized into a string of two-letter
 * ids, with "_" for empty cells and "+" between objects sharing a cell. That string goes into the
 * loaded InfoDungLevel and is persisted through Saver; the static edit_dung_level_num picks which
 * level Start loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EdManager : ButtonListener {
    /// <summary>
    /// -1 means Start loads nothing; PlayLevel also hands this number to the Level scene.
    /// </summary>
    public static int edit_dung_level_num = -1;
    /// <summary>
    /// Parallel lists where names[i] pairs with ids[i]. Because they are static, each Start appends
    /// another copy, which lookups tolerate because they stop at the first match.
    /// </summary>
    private static List<string> names = new List<string>();
    private static List<string> ids = new List<string>();

    /// <summary>
    /// Set in Awake so that EdObject clicks can reach the editor.
    /// </summary>
    public static EdManager instance = null;

    [SerializeField]
    List<EdInsetButton> insets = new List<EdInsetButton>();
    [SerializeField]
    GameObject levels_manager;
    [SerializeField]
    GameObject green_select;
    [SerializeField]
    GameObject pref_ed_object;
    [SerializeField]
    GameObject floor;
    [SerializeField]
    Text txt_log;
    [SerializeField]
    GameObject fx_smoke;

    public const string TOOL_ARROW = "TOOL_ARROW";
    public const string TOOL_DELETE = "TOOL_DELETE";
    public const string TOOL_CREATE = "TOOL_CREATE";
    [SerializeField]
    tk2dSprite tool_arrow;
    [SerializeField]
    tk2dSprite tool_create;
    [SerializeField]
    tk2dSprite tool_delete;
    EdObject selected_ed_object;
    EdInsetButton inset;


    List<Floor> floors = new List<Floor>();
    List<EdObject> ed_objects = new List<EdObject>();

    /// <summary>
    /// Holds one of the TOOL_ constants; tool_value is the palette object name used by the create
    /// tool, and is empty otherwise.
    /// </summary>
    string tool = string.Empty;
    string tool_value = string.Empty;

    bool is_mouse_downing = false;
    float timer = 0.0f;

    /// <summary>
    /// Set only when the arrow tool presses on an object, so MouseOver drags only after such a
    /// press.
    /// </summary>
    EdObject mouse_down_ed_obj = null;

    /// <summary>
    /// Stays null until LoadLevel succeeds; SaveLevel writes into it only when one is loaded.
    /// </summary>
    private InfoDungLevel dung_level = null;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Floors must be read before LoadLevel so LevelToWorld can place objects, and the name/id
    /// table must exist before the level string is parsed. Pressing the first inset also sets
    /// inset, which ButtonPress needs later for EdButton clicks.
    /// </summary>
    void Start() {
        InitFloors();
        InitNamesAndIds();
        if (insets.Count > 0) {
            ButtonPress(insets[0].gameObject);
        }
        SetTool(TOOL_ARROW);
        if (edit_dung_level_num > -1) {
            LoadLevel(edit_dung_level_num);
        }
    }

    void InitFloors() {
        floors.Clear();
        // Keeps only children carrying a Floor; their x and y are the grid cells that LevelToWorld
        // resolves.
        for (int i = 0; i < floor.transform.childCount; i++) {
            GameObject go = floor.transform.GetChild(i).gameObject;
            Floor fl = go.GetComponent<Floor>();
            if (fl != null) {
                floors.Add(fl);
            }
        }
    }

    void Update() {
        timer += Time.deltaTime;

        if (selected_ed_object) {
            Vector3 pos = green_select.transform.position;
            pos.x = selected_ed_object.transform.position.x;
            pos.y = selected_ed_object.transform.position.y;
            green_select.transform.position = pos;

            // Pulses between 0.7 and 0.9 with a period of about 1.57 s (2π / 4).
            green_select.transform.localScale = Vector3.one * (0.8f + Mathf.Sin(timer * 4.0f) * 0.1f);
        }

        string obj_name = "null";
        if (selected_ed_object) {
            obj_name = selected_ed_object.name;
        }
        // Debug readout; on the next frame it overwrites the string SaveLevel writes here.
        txt_log.text = is_mouse_downing.ToString() + " " + obj_name + " ";
    }

    /// <summary>
    /// Returns the first object at the cell in ed_objects order, or null for an empty cell.
    /// </summary>
    public EdObject GetEdObject(int x, int y) {
        List<EdObject> objs = GetEdObjects(x, y);
        if (objs.Count > 0) {
            return objs[0];
        }
        return null;
    }

    public EdObject GetEdObject(int x, int y, string ed_obj_name) {
        List<EdObject> objs = GetEdObjects(x, y);
        for (int i = 0; i < objs.Count; i++) {
            if (objs[i].name == ed_obj_name) {
                return objs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan that builds a fresh list on each call; the list is empty when nothing is at the
    /// cell.
    /// </summary>
    public List<EdObject> GetEdObjects(int x, int y) {
        List<EdObject> objs = new List<EdObject>();
        for (int i = 0; i < ed_objects.Count; i++) {
            EdObject ed_obj = ed_objects[i];
            if (ed_obj.x == x && ed_obj.y == y) {
                objs.Add(ed_obj);
            }
        }
        return objs;
    }

    public bool FindEdObject(int x, int y, string ed_obj_name) {
        List<EdObject> objs = GetEdObjects(x, y);
        for (int i = 0; i < objs.Count; i++) {
            if (objs[i].name == ed_obj_name) {
                return true;
            }
        }
        return false;
    }

    #region Utils

    /// <summary>
    /// Z is forced to 0 because SortEdObjects assigns depth afterwards; a cell with no Floor yields
    /// the world origin.
    /// </summary>
    public Vector3 LevelToWorld(int x, int y) {
        for (int i = 0; i < floors.Count; i++) {
            if (floors[i].x == x && floors[i].y == y) {
                Vector3 pos = floors[i].transform.position;
                return new Vector3(pos.x, pos.y, 0.0f);
            }
        }
        return Vector3.zero;
    }

    #endregion

    #region Mouse

    public void MouseDown(int x, int y) {
        is_mouse_downing = true;
        EdObject ed_obj = null;
        // Arrow selects the first object at the cell and arms dragging. Create places tool_value
        // only if the cell lacks that same object and IsCanPosition allows it. Delete removes just
        // the first object, with a smoke effect at its position.
        switch (tool) {
            case TOOL_ARROW:
                ed_obj = GetEdObject(x, y);
                if (ed_obj) {
                    SelectEdObject(ed_obj);
                    mouse_down_ed_obj = ed_obj;
                }
                break;
            case TOOL_CREATE:
                if (tool_value != string.Empty && !FindEdObject(x, y, tool_value) && IsCanPosition(tool_value, x, y)) {
                    CreateEdObject(tool_value, x, y);
                }
                break;
            case TOOL_DELETE:
                ed_obj = GetEdObject(x, y);
                if (ed_obj) {
                    Instantiate(fx_smoke, ed_obj.transform.position, Quaternion.identity);
                    DeleteEdObject(ed_obj);
                }
                break;
        }
    }

    public void MouseUp(int x, int y) {
        is_mouse_downing = false;
        mouse_down_ed_obj = null;
    }

    /// <summary>
    /// While dragging with the arrow tool, moves the selected object to each hovered cell it may
    /// occupy. For example, going from (2,3) to (3,3) gives dif_x of 1, so the move is tested. The
    /// target cell never holds the moved object, so IsCanPosition judges only the others there.
    /// Moves are not saved here.
    /// </summary>
    public void MouseOver(int x, int y) {
        if (selected_ed_object != null && mouse_down_ed_obj != null) {
            EdObject ed_obj = GetEdObject(x, y);
            int dif_x = Mathf.Abs(x - selected_ed_object.x);
            int dif_y = Mathf.Abs(y - selected_ed_object.y);
            if (is_mouse_downing) {
                if (tool == TOOL_ARROW) {
                    if (dif_x != 0 || dif_y != 0) {
                        if (IsCanPosition(selected_ed_object.name, x, y)) {
                            selected_ed_object.x = x;
                            selected_ed_object.y = y;
                            selected_ed_object.transform.position = LevelToWorld(x, y);
                            SortEdObjects();
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region EdObject

    public void SelectEdObject(EdObject edit_obj) {
        if (edit_obj != null) {
            green_select.SetActive(true);
            selected_ed_object = edit_obj;
        } else {
            green_select.SetActive(false);
            selected_ed_object = null;
        }
    }

    public void SetTool(string _tool) {
        SetTool(_tool, string.Empty);
    }

    /// <summary>
    /// Hides all three cursor sprites, then shows the one for the new tool; an unknown tool leaves
    /// all of them hidden. The create cursor shows the palette object's sprite by its name.
    /// </summary>
    public void SetTool(string _tool, string _value) {
        tool = _tool;
        tool_value = _value;

        tool_delete.gameObject.SetActive(false);
        tool_arrow.gameObject.SetActive(false);
        tool_create.gameObject.SetActive(false);
        switch (tool) {
            case TOOL_ARROW:
                tool_arrow.gameObject.SetActive(true);
                break;
            case TOOL_CREATE:
                tool_create.gameObject.SetActive(true);
                if (tool_value != string.Empty) {
                    tool_create.SetSprite(tool_value);
                }
                break;
            case TOOL_DELETE:
                tool_delete.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Dispatches on the pressed button's name. An inset button selects its inset, unselects the
    /// others, deactivates the previous inset's buttons and returns to the arrow tool. Any EdButton
    /// is activated on the current inset. A name found in the palette table toggles create mode for
    /// that object, and pressing it again returns to the arrow tool.
    /// </summary>
    public override void ButtonPress(GameObject btn) {
        base.ButtonPress(btn);

        string n = btn.name;
        EdButton ed_btn = btn.GetComponent<EdButton>();

        if (n.IndexOf("inset") >= 0) {
            for (int i = 0; i < insets.Count; i++) {
                if (insets[i].name == n) {
                    insets[i].Select();
                    if (inset) {
                        inset.DeactivateAllButton();
                    }
                    inset = insets[i];
                    SetTool(TOOL_ARROW);
                } else {
                    insets[i].Unselect();
                }
            }
        }
        if (ed_btn != null) {
            inset.ActivateEdButton(ed_btn);
        }

        string palette_name = string.Empty;
        switch (n) {
            case ("main_home"):
                SceneManager.LoadScene("DungManager");
                break;
            case ("main_delete"):
                if (tool != TOOL_DELETE) {
                    SetTool(TOOL_DELETE);
                } else {
                    SetTool(TOOL_ARROW);
                }
                break;
            case ("main_play"):
                PlayLevel();
                break;
            case ("main_save"):
                SaveLevel();
                break;
            case ("main_create_walls"):
                GenerateWalls();
                break;

            case ("btn_exit"):
                // Both camera moves take 0.3 s; returning to edit also presses the first inset
                // again.
                StartCoroutine(MoveCamera(transform.position, levels_manager.transform.position));
                break;
            case ("btn_edit_level"):
                StartCoroutine(MoveCamera(levels_manager.transform.position, transform.position));
                if (insets.Count > 0) {
                    ButtonPressByName(insets[0].name);
                }
                break;
        }

        if (names.Contains(n)) {
            palette_name = n;
        }

        if (palette_name != string.Empty) {
            if (palette_name != tool_value) {
                SetTool(TOOL_CREATE, n);
            } else {
                SetTool(TOOL_ARROW);
                inset.DeactivateAllButton();
            }
        }
    }

    /// <summary>
    /// Returns null when the prefab has no EdObject. Each creation saves, so loading or generating
    /// N objects saves N times.
    /// </summary>
    private EdObject CreateEdObject(string obj_name, int x, int y) {
        GameObject go = Instantiate(pref_ed_object, Vector3.zero, Quaternion.identity) as GameObject;
        EdObject ed_obj = null;
        if (go) {
            ed_obj = go.GetComponent<EdObject>();
        }
        if (ed_obj) {
            ed_obj.Set(obj_name, x, y);
            ed_obj.transform.position = LevelToWorld(x, y);
            ed_obj.transform.SetParent(transform);
            ed_objects.Add(ed_obj);
            SelectEdObject(ed_obj);

            SaveLevel();
            SortEdObjects();
            return ed_obj;
        }
        return ed_obj;
    }

    void DeleteEdObject(EdObject ed_obj) {
        // Clearing the selection first keeps green_select and dragging from pointing at the
        // destroyed object.
        if (ed_obj == selected_ed_object) {
            SelectEdObject(null);
        }
        ed_objects.Remove(ed_obj);
        GameObject.Destroy(ed_obj.gameObject);
    }

    /// <summary>
    /// Pans the camera with ease-out expo over 0.3 s, keeping the camera's own z. The yield comes
    /// before the exit check, so the exact final position is applied before the coroutine ends.
    /// </summary>
    IEnumerator MoveCamera(Vector3 start, Vector3 finish) {
        float timer = 0.0f;
        float time = 0.3f;
        while (true) {
            timer += Time.deltaTime;
            float t = timer / time;
            // t is clamped to 1 before easing, so the last frame lands on the finish exactly.
            if (t > 1.0f) {
                t = 1.0f;
            }
            float easing = Easing.EaseOutExpo(t, 0.0f, 1.0f, 1.0f);
            Vector3 pos = start + (finish - start) * easing;
            pos.z = MainCamera.Instance.transform.position.z;
            MainCamera.Instance.transform.position = pos;

            yield return null;
            if (t >= 1.0f) {
                break;
            }
        }
    }

    #endregion

    #region Play

    public void PlayLevel() {
        bool has_ladder = false;
        bool has_hero = false;
        foreach (EdObject obj in ed_objects) {
            if (obj.name == LevelObject.Other_Hero) {
                has_hero = true;
            }
            if (obj.name == LevelObject.Other_Ladder) {
                has_ladder = true;
            }
        }
        // Playing needs an object named LevelObject.Other_Hero and one named
        // LevelObject.Other_Ladder; otherwise a dialog shows that text key and nothing is saved.
        if (!has_hero || !has_ladder) {
            DialogInfo dialog = DialogManager.Instance.ShowDialog<DialogInfo>("DialogInfo");
            if (dialog) {
                dialog.SetText("need_create_hero_and_ladder");
            }
        } else {
            SaveLevel();
            Level.play_level_num_from_editor = edit_dung_level_num;
            SceneTools.Instance.LoadScene("Level");
        }
    }

    #endregion

    #region Dung levels

    /// <summary>
    /// Walks the 36 cells row by row (y outer, x inner), writing "_" for an empty cell and ids
    /// joined by "+" for an occupied one. Example: a first row of empty, Hero, then Web with Stings
    /// gives "_hrwb+st" so far. Objects outside 0..5 are not written, and an unknown name adds no
    /// id.
    /// </summary>
    public void SaveLevel() {

        int x_max = 6;
        int y_max = 6;

        string lvl = string.Empty;
        for (int y = 0; y < y_max; y++) {
            for (int x = 0; x < x_max; x++) {
                List<EdObject> objs = GetEdObjects(x, y);
                for (int i = 0; i < objs.Count; i++) {
                    if (i > 0) {
                        lvl += "+";
                    }
                    lvl += ConvertNameToId(objs[i].name);
                }
                if (objs.Count <= 0) {
                    lvl += "_";
                }
            }
        }
        // Without a loaded level the string only appears in the log, though Saver still saves.
        if (dung_level != null) {
            dung_level.objects = lvl;
        }

        Saver.Instance.Save();
        txt_log.text = lvl;
    }

    public void LoadLevel(int dung_level_num) {
        Variables vars = Saver.Instance.vars;
        // An index past the end of the saved list leaves the editor unchanged.
        if (dung_level_num >= vars.dung_levels.Count) {
            return;
        }
        dung_level = vars.dung_levels[dung_level_num];
        DeleteLevel();
        // The string is parsed before the loop, so the partial saves each CreateEdObject writes
        // into dung_level.objects do not disturb loading.
        string lvl = dung_level.objects;
        InfoLevel level = ConvertStringToInfoLevel(lvl);
        for (int i = 0; i < level.objects.Count; i++) {
            InfoObject info_obj = level.objects[i];
            CreateEdObject(info_obj.object_name, info_obj.object_position_x, info_obj.object_position_y);
        }
    }

    void DeleteLevel() {
        for (int i = ed_objects.Count - 1; i >= 0; i--) {
            Destroy(ed_objects[i].gameObject);
        }
        ed_objects.Clear();
    }

    /// <summary>
    /// Reverses SaveLevel, with counter as the cell index starting at -1. "_" moves to the next
    /// cell and leaves it empty. An id moves to the next cell unless a "+" preceded it, in which
    /// case it shares the previous cell; then x = counter % 6 and y = counter / 6. Example
    /// "_hr+ld": "_" gives cell 0, "hr" gives cell 1 at (1,0), and "ld" after "+" also lands at
    /// (1,0). Ids resolve through the static table, so before InitNamesAndIds no objects come out.
    /// </summary>
    public static InfoLevel ConvertStringToInfoLevel(string lvl) {
        InfoLevel level = new InfoLevel();

        int counter = -1;
        int max = 6;
        bool is_plus = false;
        string ch_name = string.Empty;

        for (int i = 0; i < lvl.Length; i++) {
            ch_name += lvl[i].ToString();
            if (ch_name == "_") {
                counter++;
                ch_name = string.Empty;
            } else if (ch_name == "+") {
                is_plus = true;
                ch_name = string.Empty;
            } else if (ch_name.Length >= 2) {
                string obj_name = ConvertIdToName(ch_name);
                if (obj_name != string.Empty) {
                    if (!is_plus) {
                        counter++;
                    } else {
                        is_plus = false;
                    }
                    int x = counter % max;
                    int y = counter / max;
                    level.objects.Add(new InfoObject(obj_name, x, y));
                    ch_name = string.Empty;
                }
            }
        }

        return level;
    }

    /// <summary>
    /// Selection sort by ascending world y, then z = list index + GetZ, so lower objects get
    /// smaller z. Example: y values -1, 0 and 2 give z values 0, 1 and 2, or 101 for a Web at index
    /// 1.
    /// </summary>
    public void SortEdObjects() {
        int min = 0;
        for (int i = 0; i < ed_objects.Count - 1; i++) {
            min = i;
            for (int j = i + 1; j < ed_objects.Count; j++) {
                if (ed_objects[j].transform.position.y < ed_objects[min].transform.position.y) {
                    min = j;
                }
            }
            if (min != i) {
                EdObject tmp = ed_objects[i];
                ed_objects[i] = ed_objects[min];
                ed_objects[min] = tmp;
            }
        }
        for (int i = 0; i < ed_objects.Count; i++) {
            Vector3 pos = ed_objects[i].transform.position;
            pos.z = i + ed_objects[i].GetZ();
            ed_objects[i].transform.position = pos;
        }
    }

    #endregion

    #region Names Ids

    /// <summary>
    /// Ids must be unique for loading: ConvertIdToName always returns the first match.
    /// </summary>
    static void InitNamesAndIds() {
        // Each name is also the palette button name ButtonPress looks for, and the sprite name
        // that EdObject.Set and SetTool use.
        names.Add("Boots");                 ids.Add("bt");
        names.Add("AngryRock");             ids.Add("ar");
        names.Add("Torchlight");            ids.Add("tl");
        names.Add("ScrollMeteorit");        ids.Add("sm");
        names.Add("ScrollPush");            ids.Add("sp");
        names.Add("Shield");                ids.Add("sh");
        names.Add("Gold");                  ids.Add("gd");
        names.Add("Hammer");                ids.Add("hm");
        names.Add("Key");                   ids.Add("ky");
        names.Add("PotionLife");            ids.Add("pl");
        names.Add("ElixirLife");            ids.Add("el");
        names.Add("AngryTree");             ids.Add("at");
        names.Add("Bat");                   ids.Add("ba");
        names.Add("Skeleton");              ids.Add("sk");
        names.Add("Snake");                 ids.Add("sn");
        names.Add("Spider");                ids.Add("sd");
        names.Add("BigSlime");              ids.Add("gx");
        names.Add("SmallSlime");            ids.Add("gn");
        names.Add("Door");                  ids.Add("dr");
        names.Add("Wall");                  ids.Add("wl");
        names.Add("Stings");                ids.Add("st");
        names.Add("Web");                   ids.Add("wb");
        names.Add("Sentry");                ids.Add("se");
        names.Add("Chest");                 ids.Add("ch");
        names.Add("Hero");                  ids.Add("hr");
        names.Add("Ladder");                ids.Add("ld");
        names.Add("Trader");                ids.Add("tr");
        names.Add("SecretWall");            ids.Add("sw");
        names.Add("Price");                 ids.Add("pr");
    }

    /// <summary>
    /// Returns an empty string for an unknown name.
    /// </summary>
    static string ConvertNameToId(string obj_name) {
        for (int i = 0; i < names.Count && i < ids.Count; i++) {
            if (names[i] == obj_name) {
                return ids[i];
            }
        }
        return string.Empty;
    }

    static string ConvertIdToName(string obj_id) {
        for (int i = 0; i < names.Count && i < ids.Count; i++) {
            if (ids[i] == obj_id) {
                return names[i];
            }
        }
        return string.Empty;
    }

    #endregion

    #region Generator

    /// <summary>
    /// Takes the wall layout from a 6x6 RandGenMap and places each object IsCanPosition allows;
    /// each creation saves the level.
    /// </summary>
    private void GenerateWalls() {
        RandGenMap map = new RandGenMap(6, 6);
        InfoLevel level = map.GetEdWallLevel();
        foreach (InfoObject obj in level.objects) {
            if (IsCanPosition(obj.object_name, obj.object_position_x, obj.object_position_y)) {
                CreateEdObject(obj.object_name, obj.object_position_x, obj.object_position_y);
            }
        }
    }

    #endregion

    /// <summary>
    /// Stings and Web fit anywhere. Anything else fits only where every object already present is
    /// Stings or Web, which includes an empty cell. Example: a Hero on a Web cell is allowed, on a
    /// Wall cell it is refused, and a Web on that Wall cell is allowed.
    /// </summary>
    private bool IsCanPosition(string subj_name, int x, int y) {
        bool matching = false;
        bool objs_matching = true;

        if (subj_name == LevelObject.Other_Stings || subj_name == LevelObject.Other_Web) {
            matching = true;
        }

        List<EdObject> objs = GetEdObjects(x, y);
        foreach (EdObject obj in objs) {
            if (obj.name != LevelObject.Other_Web && obj.name != LevelObject.Other_Stings) {
                objs_matching = false;
                break;
            }
        }

        return matching || objs_matching;
    }
}
