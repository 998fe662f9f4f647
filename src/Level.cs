using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Level : ButtonListener {
    public static Level Instance = null;

    public static string LevelForPlay = "Ladder";
    public static int play_level_num_from_editor = -1;
    public static bool play_treasury_level = false;

    // для окна стартового диалога. Бонусы которые нужно показать
    public static List<string> bonuses = new List<string>();

    // для фоновой музыки
    public static float music_place_time = 0;

    public static bool need_to_show_start_dialogs = true;

    public List<GameObject> prefabs;

    public static int n = 0;

    // интерфейсные кнопки
    [SerializeField] GameObject btn_editor;
    [SerializeField] GameObject btn_options;

    // для игровых объектов
    [SerializeField] GameObject dungeon_objects;

    // map
    [SerializeField] GameObject floor;
    [SerializeField] tk2dSprite field;
    [SerializeField] tk2dSprite walls;

    // для карты
    [SerializeField] GameObject pref_treasury_panel;

    // для динамических элементов интерфейса (выпрыгивающих плашек, попапов)
    [SerializeField] ExpPanel exp_panel;

    [SerializeField] GameObject wall_left;
    [SerializeField] GameObject wall_right;

    // предупреждения, сообщения
    [SerializeField] GameObject hud_steam;
    [SerializeField] CircleFadeOnLevel circle_fade_on_level;
    [SerializeField] MessageOnLevel message_on_level;
    [HideInInspector] public InfoLevel current_info_level;

    [HideInInspector] public GameObject need_hover;
    [HideInInspector] public int current_level_num = -1;

    [HideInInspector] public int width = 6;
    [HideInInspector] public int height = 6;

    [SerializeField] int play_test_level = -1;

    [HideInInspector] public bool is_path_to_treasury_level = false;

    // состояние игры
    private bool is_game_over = false;
    private bool is_game_win = false;
    private bool is_playing = false;

    [HideInInspector] public string game_over_reason = string.Empty;

    private bool play_from_editor = false;

    private bool is_showed_wiki_object = false;

    private bool is_treasury_level = false;

    private GameObject tutorial_arrow;

    // объекты уровня
    private List<LevelObject> level_objects = new List<LevelObject>();

    // клетки пола
    private List<Floor> floors = new List<Floor>();

    private InfoLevel last_level_state = new InfoLevel();
    private List<string> last_items = new List<string>();

    // генератор уровня
    private GenerationLevel generator = new GenerationLevel();

    private string wiki_object = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    void Start() {
        XmlSaver.instance.LoadLevels();

        if (GlobalGame.is_pc)
        {
            var cam = MainCamera.Instance;

            var v0 = cam.ScreenToWorldPoint(new Vector3(-20, 0));
            var v1 = cam.ScreenToWorldPoint(new Vector3(Screen.width + 20, 0));

            var v = wall_left.transform.position;
            v.x = v0.x;
            wall_left.transform.position = v;

            v = wall_right.transform.position;
            v.x = v1.x;
            wall_right.transform.position = v;

            transform.position = new Vector3(0, 20);
            transform.localScale = Vector3.one * 1.18f;
        }
        else
        {
            transform.position = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        InitFloors();

        Create(GlobalGame.play_level_num);
    }

    private void InitPathToTreasuryLevel()
    {
        foreach (var lo in level_objects)
        {
            if (lo.name == LevelObject.Other_Ladder)
            {
                var v = lo.transform.position;
                v.z = Layers.Level_Effects;
                CreateGameObject("sharp_star_2", v);
            }
        }
    }

    private void SetFieldAndWalls(int level_pack)
    {
        if (level_pack == 1)
        {
            field.SetSprite("field_1");
            walls.SetSprite("walls_1");
        }
        else
        if (level_pack == 2)
        {
            field.SetSprite("field_2");
            walls.SetSprite("walls_2");
        }
        else
        if (level_pack == 3)
        {
            field.SetSprite("field_3");
            walls.SetSprite("walls_3");
        }
        else
        if (level_pack == 4)
        {
            field.SetSprite("field_4");
            walls.SetSprite("walls_4");
        }
    }

    private void Clear()
    {
        if (tutorial_arrow) Destroy(tutorial_arrow);
        if (Hero.Instance) Destroy(Hero.Instance.gameObject);
        // удаление объектов на уровне на случай если это второй или более уровень
        DeleteAllObjects();
    }


    private void Create(int level_num) {
        Clear();

        // создается уровень из картделя на базе уровневого номера
        if (level_num == -1 || play_test_level != -1) level_num = play_test_level;

        var vars = Saver.Instance.vars;

        // инициализация переменных и объектов
        is_playing = false;
        is_game_win = false;
        is_game_over = false;
        is_treasury_level = false;

        bool is_log = false;

        // проверка не перешли ли мы (ГГ) на карту сокровищ
        if (play_treasury_level) {
            is_treasury_level = true;
            play_treasury_level = false;
        }

        // Если мы вошли из редактора
        if (play_level_num_from_editor > -1) play_from_editor = true;

        // если выйграли сыграв уровень открытый по пути к сокровищу
        if (GlobalGame.open_treasury_on_global_map) {
            // This only takes effect when the level being built is the one stored as
            // treasury_level_num. The stored number is then cleared, so the path opens once.
            if (level_num != -1 && level_num == vars.treasury_level_num) {
                is_path_to_treasury_level = true;
                vars.treasury_level_num = -1;
                vars.treasury_levels_completed = 0.0f;
            }
        } else {
            // In counter mode the path opens when enough levels have been completed, and the
            // counter is reset to zero so it has to fill up again.
            if (vars.treasury_levels_completed >= Info.treasury_need_levels) {
                is_path_to_treasury_level = true;
                vars.treasury_levels_completed = 0.0f;
            }
        }

        // убираем лишние кнопки по открытию меню
        if (btn_options) btn_options.SetActive(!play_from_editor);
        if (btn_editor) btn_editor.SetActive(play_from_editor);

        // запоминаем глобальный номер текущего уровня, чтобы можно
        // было переходить по кнопкам - назад и вперед
        current_level_num = level_num;
        if (level_num != -1) {
            Hud.Instance.Init();
            Hud.Instance.Draw();
        }

        // Editor play needs a valid index into dung_levels. An index out of range falls through to
        // the other branches.
        if (play_from_editor && play_level_num_from_editor >= 0 && play_level_num_from_editor < vars.dung_levels.Count) {
            // играем уровень, который открыли под курсором
            string objects = vars.dung_levels[play_level_num_from_editor].objects;

            current_info_level = EdManager.ConvertStringToInfoLevel(objects);
            CreateLevel(current_info_level);

            // Setting -1 steps makes Play's increment skip and keeps CheckSteps from ending an
            // editor test run, because CheckSteps only ends the game when steps_left is 0.
            Hud.Instance.steps_left = -1;
            Hud.Instance.Init();
            Hud.Instance.Draw();
        } else if (!is_treasury_level && current_level_num >= 0 && current_level_num < StorageLevels.Instance.levels.Count) {
            // если мы играем реальный уровень, то создаем
            // его из инфо уровня
            current_info_level = StorageLevels.Instance.levels[current_level_num];
            CreateLevel(current_info_level);

            Hud.Instance.steps_left = GetNeedSteps();
            Hud.Instance.UpdateTextStep();

            // на всякий случай делаем проверку : если это реальный уровень, то
            // выбираем фон так как он записан в инфо уровней
            SetFieldAndWalls(current_info_level.level_pack);

            // если это реальный уровень, то его лог должен быть обновлен
            is_log = true;
        } else if (is_treasury_level) {

            // The treasure level gets a large step budget and a hidden HUD, so running out of
            // moves is not expected to end it. StartGameOver also returns early on treasure
            // levels.
            Hud.Instance.steps_left = 1000;

            Instantiate(pref_treasury_panel, Vector3.zero, Quaternion.identity);

            Hud.Instance.gameObject.SetActive(false);

            hud_steam.SetActive(false);

            current_info_level = new RandGenMap(width, height).GetTreasuryLevel();
            CreateLevel(current_info_level);
        } else if (Hero.Instance == null || current_level_num == -1) {
            // если играем рандомный уровень, то генерируем его как обыкновенный

            current_info_level = new RandGenMap(width, height).GetInfoLevel();
            CreateLevel(current_info_level);

            Hud.Instance.steps_left = 99;
            Hud.Instance.Init();

            // выбираем фон (фон выбирается из имеющихся паков случайно, можно было бы
            // и насчитывать опыт игроку за игру как бы имитируя прохождение уровней разных
            // паков)
            SetFieldAndWalls(current_info_level.level_pack);
        }

        if (current_info_level != null && current_info_level.level_help != string.Empty)
        {
            wiki_object = current_info_level.level_help;
        }

        // если играем не из редактора, то на первых уровнях показываем стрелку обучения
        if (!play_from_editor) {

            // The tutorial arrow is shown on levels 0, 1, 2 and 4 only. Level 3 is skipped.
            if (current_level_num == 0 || current_level_num == 1 || current_level_num == 2 || current_level_num == 4) {
                Vector3 pos = new Vector3(0, 0, Layers.Level_Effects);
                tutorial_arrow = Instance.CreateGameObject("TutorialArrow", pos);
            }
        }

        // если уровням разрешено поворачиваться случайным образом, то проверка на то,
        // не превышен ли порог разрешения и если нет, то случайное вращение объектов на сцене;
        // этот код конечно можно было бы перенести в генератор карт, но измений много и существующий
        // код может сломаться, поэтому добавляется накладкой
        if (GlobalGame.is_turning_level && current_level_num >= Info.begin_rotate_and_turn_level_num) {
            RandomRotateAndTurn();
        }

        // если для уровня открывается дорога к сокровищам
        if (is_path_to_treasury_level) {
            InitPathToTreasuryLevel();
        }

        // Popup and z ordering depend on this sort. It must run after every position change above.
        SortLevelObjects();

        if (is_log) {
            // заполняем лог стартовыми диалогами
            CreateStartLevelStack();
        }

        if (current_level_num == -1 || is_treasury_level || play_from_editor) {
            // Random, treasure and editor levels start at once. Stored levels wait until
            // NextLevelStack has emptied the start-dialog queue, and it calls Play from there.
            Play();
        }
    }

    public void Play() {
        // Several paths can reach Play: the end of the start stack, the message actions and the
        // test keys. This guard stops a second call from adding another step and running a second
        // Step.
        if (is_playing) return;

        // когда игра начинается, необходимо проиграть
        // анимации героя и вызвать один шаг для всех объектов
        if (Hero.Instance) {
            Hero.Instance.Play();
        }

        // Step() calls Hud.Step before checking the remaining steps, so this increment pays for
        // that first call. A level that starts with 20 steps still shows 20 after Play. When
        // steps_left is -1, as it is for editor play, the value is left alone and no step is
        // added.
        if (Hud.Instance.steps_left > 0) Hud.Instance.steps_left++;

        Step();

        var vars = Saver.Instance.vars;

        if (vars.have_treasury && GlobalGame.open_treasury_by_energy) {
            vars.treasury_levels_completed++;
        }

        is_playing = true;
    }

    public void Return(string bonus) {

        bonuses.Clear();
        bonuses.Add(bonus);

        DialogManager.Instance.HideAllDialogs();

        if (IsCanAddBonuses()) AddBonuses();

        if (bonus != string.Empty) {
            StatisticManager.UseBonus(bonus);
        }

        if (bonus == "bonus_extra_steps")
        {
            Hud.Instance.steps_left = Info.bonus_extra_steps_count;
        }
        else
        {
            Hud.Instance.steps_left = GetNeedSteps();
        }

        var lv_list = GetLevelObjects("Cross");
        if (lv_list.Count > 0)
        {
            DeleteLevelObject(lv_list[0]);
            Destroy(lv_list[0].gameObject);
        }

        is_playing = true;
        if (Hero.Instance) Hero.Instance.Play();

        // Like in Play, this adds one move to cover the Step call that follows. The bonus or
        // recomputed step count is what the player sees once play resumes.
        Hud.Instance.steps_left++;

        Step();
    }

    /// <summary>Ищет первый уровень, не сюыгранный игроком</summary>
    /// <returns>Вернет -1 если не нашли</returns>
    public int GetFirstNotCompletedLevel() {
        var vars = Saver.Instance.vars;
        for (int i = 0; i < vars.levels_stars.Count; i++) {

            if (vars.levels_stars[i] == 0) {
                return i;
            }
        }

        return -1;
    }

    // вызывается при выходе из уровня-сокровища
    public void QuitFromTreasury() {

        is_path_to_treasury_level = false;
        is_treasury_level = false;

        QuitToLevels();
    }

    public void QuitToLevels() {
        // если случился выигрыш, а текущий индекс почему то 0, то
        // надо запомнить какой пак мы проходили, это нужно как минимум
        // чтобы дальше при нажатии на кнопку возврата в меню уровней,
        // не показался следующий пак
        int curr_pack = 1;

        if (current_info_level != null) {
            curr_pack = current_info_level.level_pack;
        }
        if (current_level_num == -1) {
            current_level_num = GetFirstNotCompletedLevel();
        }

        MusicManager.dont_change_music = true;
        DialogLoading.LoadScene("GlobalMap");
    }

    public void Restart() {

        if (play_treasury_level) {
            GlobalGame.play_level_num = -1;
        } else {
            GlobalGame.play_level_num = current_level_num;
        }

        DialogLoading.LoadScene("Level");
    }

    public void PlayNextLevel() {
        if (current_level_num >= 0 && current_level_num < StorageLevels.Instance.levels.Count) {
            var curr_il = StorageLevels.Instance.levels[current_level_num];
            int next_level = current_level_num + 1;
            if (next_level < StorageLevels.Instance.levels.Count) {
                var next_il = StorageLevels.Instance.levels[next_level];
                if (next_il.level_pack == curr_il.level_pack && IsCanPlayLevelAtExpLevel(next_level)) {
                    GlobalGame.play_level_num = next_level;
                    DialogLoading.LoadScene("Level");
                } else {
                    QuitToLevels();
                }
            } else {
                QuitToLevels();
            }
        }
    }

    /// <summary>Ищет номер первого незавершенного уровня</summary>
    public static int GetFirstUncompletedLevelNum() {

        // когда грузишься из какой-то сцены, которая идет перед
        // стартовой сценой, то может возникать нулевой указатель
        // из-за того, что сеййвер, который есть ссылка на синглтон,
        // но так как он создается не везде, то это ошибка - поэтому
        // сделана строка ниже - если сейвер равен нулю, то игрока может
        // вернуть на ноль-вой уровень, хотя это нормально, так как артефакт
        if (Saver.Instance == null) {
            return 0;
        }

        var levels_stars = Saver.Instance.vars.levels_stars;

        int first_uncompleted = -1;
        for (int i = 0; i < levels_stars.Count; i++) {
            if (levels_stars[i] == 0) {
                first_uncompleted = i;
                break;
            }
        }
        // When every level has stars, the last level is returned instead of -1.
        if (first_uncompleted == -1) first_uncompleted = levels_stars.Count - 1;

        return first_uncompleted;
    }

    public static int GetLastCompletedLevelNum() {

        if (Saver.Instance == null) {
            return 0;
        }

        int last_completed = 0;
        var levels_stars = Saver.Instance.vars.levels_stars;
        for (int l = 0; l < levels_stars.Count; l++) {
            if (levels_stars[l] > 0) last_completed = l;
        }

        return last_completed;
    }

    /// <summary>Номер последнего уровня в последнем открытом паке</summary>
    public static int GetLastPlayableLevelNum() {

        // предполагаем, что уровни в страже уровней
        // расставлены по паку и между паками порядок если есть,
        // то есть 0, 1, 2, ... 10, 11...

        if (StorageLevels.Instance == null) return 0;
        if (Saver.Instance == null) return 0;

        var exp_lvl = Saver.Instance.vars.GetExpLevel();
        bool[] open_packs = new bool[4];
        int[] open_levels = new int[4];

        for (int i = 0; i < open_packs.Length; i++) {
            if (exp_lvl >= Info.GetNeedExpLevelForPack(i + 1)) {
                open_packs[i] = true;
            }
        }
        if (GlobalGame.is_demo) {
            open_packs = new bool[] { true, false, false, false };
        }

        for (int lvl_num = 0; lvl_num < StorageLevels.Instance.levels.Count; lvl_num++) {
            // This keeps the highest level index for each pack. The pack must be from 1 to 4, or
            // the index goes out of range.
            open_levels[StorageLevels.Instance.levels[lvl_num].level_pack - 1] = lvl_num;
        }

        for (int pack = open_packs.Length - 1; pack >= 0; pack--) {
            if (open_packs[pack]) return open_levels[pack];
        }

        return 0;
    }

    public static bool IsCanPlayLevelAtExpLevel(int lvl_num) {
        if (StorageLevels.Instance == null) return false;
        if (lvl_num < 0 || lvl_num >= StorageLevels.Instance.levels.Count) return false;
        if (Saver.Instance == null) return false;

        if (Saver.Instance.vars.test_is_unlock_levels) return true;

        var il = StorageLevels.Instance.levels[lvl_num];

        if (il == null) return false;

        int lvl_pk = il.level_pack;
        // The demo only allows pack 1.
        if (GlobalGame.is_demo) if (lvl_pk >= 2) return false;

        int need_exp_lvl = Info.GetNeedExpLevelForPack(lvl_pk);
        int curr_exp_lvl = Saver.Instance.vars.GetExpLevel();

        if (curr_exp_lvl >= need_exp_lvl) {
            return true;
        }

        return false;
    }

    #region Objects

    /// <summary>Удаляет все объекты на уровне</summary>
    void DeleteAllObjects() {
        for (int i = 0; i < level_objects.Count; i++) {
            Destroy(level_objects[i].gameObject);
        }
        level_objects.Clear();
    }

    /// <summary>Создание префаба уровня в заданных координатах</summary>
    public LevelObject CreateLevelObject(string obj_name, int x, int y) {
        // здесь можно будет перепроверить базальт или другие объекты, которые должны быть внизу
        // при создании объекта, чтобы базальт был всегда под ним независимо от положения
        return CreateLevelObject(obj_name, x, y, Layers.Level_Objects);
    }

    /// <summary>Создание префаба уровня в заданных координатах с заданным положением z</summary>
    public LevelObject CreateLevelObject(string obj_name, int x, int y, float z) {

        var v = GetWorldByMap(x, y);
        v.z = z;

        GameObject new_obj = CreateGameObject(obj_name, v);
        new_obj.transform.SetParent(dungeon_objects.transform);

        var lo = new_obj.GetComponent<LevelObject>();
        if (lo != null) {
            lo.SetPosition(x, y);
            lo.Init();
            lo.transform.localScale = Vector3.one;
            level_objects.Add(lo);
            return lo;
        }

        return null;
    }

    public void DeleteLevelObject(LevelObject lo)
    {
        level_objects.Remove(lo);
    }

    /// <summary>Специально для случая, когда мы грузим создание объектов в уровне по данным карт-медели</summary>
    public void CreateLevel(InfoLevel info_level) {
        foreach (InfoObject info_obj in info_level.objects) {

            string obj_name = info_obj.object_name;

            int x = info_obj.object_position_x;
            int y = info_obj.object_position_y;

            CreateLevelObject(obj_name, x, y);
        }

        for (int i = 0; i < level_objects.Count; i++) {
            level_objects[i].Init();
            level_objects[i].TurnByHero(0.001f);
        }
    }

    #endregion

    /// <summary>
    /// Код, который нуждается в приостановки до вызова его как колбэк из таймера
    /// </summary>
    public void StartGameWin() {

        GlobalMap.level_completed_num = current_level_num;

        // A win on a level that opens the treasure path reloads the scene as a treasure level.
        // Stars, score and experience are not awarded for that win.
        if (is_path_to_treasury_level) {
            play_treasury_level = true;
            Restart();

            return;
        }

        // This guard keeps the 0.5 second GameWin callback from being scheduled twice. GameWin
        // clears the flag again.
        if (is_game_win) return;

        var vars = Saver.Instance.vars;
        is_game_win = true;
        is_playing = false;

        Hero.Instance.Hide();
        Hero.Instance.Stop();

        Invoke("GameWin", 0.5f);
    }

    public void StartGameOver(string reason) {
        if (is_game_over) return;

        if (is_treasury_level)
        {
            return;
        }

        Hero.Instance.Stop();

        game_over_reason = reason;

        StatisticManager.DefeatOnLevel(current_level_num);

        is_playing = false;
        is_game_over = true;
        // The 2 second delay lets the defeat effect play before the dialog appears. The flag set
        // above blocks any repeat call during that time.
        Invoke("GameOver", 2.0f); // чтобы был эффект проигрыша

        // The Cross marker is only placed for a loss by lives. Return removes the first Cross when
        // play resumes.
        if (reason == "lifes")
        {
            Instance.CreateLevelObject("Cross", Hero.Instance.X, Hero.Instance.Y, Layers.Level_Top);
            Hero.Instance.Defeat();
        }
    }

    public void GameWin() {

        GlobalMap.level_completed_num = current_level_num;

        is_game_win = false;

        if (current_info_level == null) return;

        // если это не реальный уровень из инфо_уровней, то быстрый выход
        // это предотвращает падение игры в конце сгененрированного случайным образом уровня
        if (current_level_num < 0) {
            DeleteAllObjects();
            Create(-1);

            return;
        }

        var vars = Saver.Instance.vars;

        if (vars.have_treasury&& !GlobalGame.open_treasury_by_energy) {
            vars.treasury_levels_completed++;
        }

        int prev_stars = 0;
        int curr_stars = Hud.Instance.stars_left;
        if (current_level_num < vars.levels_stars.Count) {
            prev_stars = vars.levels_stars[current_level_num];
        }

        // если звезд получилось больше, чем было, добавляем
        if (current_level_num < vars.levels_stars.Count && curr_stars > prev_stars) {
            vars.levels_stars[current_level_num] = curr_stars;
        }

        // The first win on a level gives 10 score. Reaching 3 stars for the first time gives
        // another 10, so a first win with 3 stars gives 20.
        if (prev_stars == 0) {
            Saver.Instance.vars.AddScore(10);
        }
        if (curr_stars == 3 && prev_stars != curr_stars) {
            Saver.Instance.vars.AddScore(Info.add_scores_by_completed_level_3_stars);
        }

        Hero.Instance.gameObject.SetActive(false);

        // Experience is the stars times the per-star rate plus intellect. It is stored per level,
        // and only the gain over the previous best is added. For example, with 2 stars, a rate of
        // 5 and intellect 1 the exp is 11; if the old best was 6, the player gains 5.
        int exp = curr_stars * Info.exp_at_one_star_after_compelet_level + vars.intellect;

        // This index into levels_exps has no bounds check, unlike the levels_stars checks above.
        int prev_exp = vars.levels_exps[current_level_num];
        if (exp >= prev_exp) {
            vars.levels_exps[current_level_num] = exp;

            exp -= prev_exp;
        } else {
            exp = 0;
        }

        // The old exp and level are captured before the update so the completion dialog can
        // animate from the previous values.
        int old_exp = vars.exp, old_exp_level = vars.exp_level;
        if (exp > 0) vars.exp += exp;
        // At most one level-up is handled per win. The overflow above max_exp carries over.
        if (vars.exp >= vars.max_exp) {
            vars.exp -= vars.max_exp;
            vars.exp_level++;

            vars.QuestAddCount(Info.quest_to_get_10_exp_level, 1);
            vars.QuestAddCount(Info.quest_to_get_20_exp_level, 1);
            vars.QuestAddCount(Info.quest_to_get_30_exp_level, 1);
        }

        // Progress is saved before the dialog is shown, so closing the game during the dialog
        // keeps the result.
        Saver.Instance.Save();

        DialogBase db = DialogManager.Instance.ShowDialog("DialogLevelCompleted");
        if (db) {
            var dlgLvlC = db.GetComponent<DialogLevelCompleted>();
            if (dlgLvlC) {
                dlgLvlC.Set(prev_stars, curr_stars, old_exp, old_exp_level, exp);
            }
        }

        // установка квестов на прохождение 10, 50, 100 уровней
        vars.QuestAddCount(Info.quest_to_complete_10_levels, 1);
        vars.QuestAddCount(Info.quest_to_complete_50_levels, 1);
        vars.QuestAddCount(Info.quest_to_complete_100_levels, 1);
    }

    public void GameOver() {
        is_game_over = false;
        if (play_from_editor) Restart();
        else {
            DialogManager.Instance.ShowDialog("DialogGameOver");
        }
    }

    #region Window Funcs

    public GameObject CreateSprite(string sprite_name, float x, float y) {
        return CreateSprite(sprite_name, x, y, "Default", new Vector2(0.5f, 0.5f));
    }

    public GameObject CreateSprite(string sprite_name, float x, float y, string sortLayer, Vector2 pivot) {

        var new_obj = new GameObject();
        new_obj.name = sprite_name;
        new_obj.AddComponent<SpriteRenderer>();
        Texture2D tex = Resources.Load<Texture2D>(sprite_name);
        if (tex == null) {
            return new_obj;
        }

        SpriteRenderer sp_rend = new_obj.GetComponent<SpriteRenderer>();
        sp_rend.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), pivot, 1, 0);

        if (sortLayer == string.Empty) sortLayer = "Default";

        new_obj.transform.position = new Vector3(x, y, 0);

        return new_obj;
    }

    #endregion

    #region Entry into level

    // вход в обработку информации о том, что была нажата
    // мышка
    public void MouseDown(int x, int y) {
        if (IsPause()) {
            // пауза, не двигаем героя
            return;
        }

        // 1. Определяем что стоит на этом месте
        List<LevelObject> lo_list = GetLevelObjects(x, y);

        int i = 0;
        // This loop always breaks after the first item, so only the first object at the cell is
        // asked about the hover highlight.
        while (i < lo_list.Count) {
            lo_list[i].IsNeedShowNeedHoverOrNot();
            break;
        }

        // 2.
        if (Hero.Instance.X == x && Hero.Instance.Y == y) {
            Hero.Instance.SetActionPos(x, y);
            Hero.Instance.CheckPlace();
        }

        // заблокированная ячейка
        bool is_blocked = false;

        // есть ли на клетке монстр
        bool has_monster = false;

        // подсвечиваем попап
        foreach (var lo in lo_list) {
            if (lo.IsBlock()) is_blocked = true;
            if (lo.is_monster) has_monster = true;

            if (lo.X == x && lo.Y == y) lo.FxMouseDownPopup();
        }

        Hero.Instance.SetMoveTarget(x, y);

        // The move effect is drawn only for cells inside the map that have no monster. A blocked
        // cell shows the red variant 26 units higher.
        if (x >= 0 && x < width && y >= 0 && y < height && !has_monster) {
            Vector3 pos = GetWorldByMap(x, y);
            pos.z = Layers.Level_Effects;
            if (is_blocked) pos.y += 26;
            CreateGameObject(is_blocked ? "FxMoveRed" : "FxMove", pos);
        }

        Hero.Instance.SetActionPos(x, y);
    }

    /// <summary>Каждый кадр отслеживаем положение курсора мышки</summary>
    void Update()
    {
        if (GlobalGame.is_test)
        {
            UpdateTest();
        }

        // для буржуйских ПК надо сделать кнопку меню чтобы можно было имитировать нажатие кнопок,
        // что есть для моб. телефонов, от кнопки назад
        if (GlobalGame.is_pc && Input.GetKeyDown(KeyCode.Escape) && !DialogManager.Instance.FindShowingDialog("DialogLevelOptions"))
        {
            DialogManager.Instance.ShowDialog("DialogLevelOptions");
        }

        // проверка под курсором в игре какое-то событие и если да, то подсветка его
        var main_cam = MainCamera.Instance;
        Vector3 cursor_vec = main_cam.ScreenToWorldPoint(Input.mousePosition);
        Vector3 map = GetMapIntByWorld(cursor_vec.x, cursor_vec.y);
        int x = (int)map.x, y = (int)map.y;

        Hud.MouseOverObject = string.Empty;
        for (int i = 0; i < transform.childCount; i++) {
            var child = transform.GetChild(i);
            var lo = child.GetComponent<LevelObject>();
            if (lo != null && lo.X == x && lo.Y == y) {
                Hud.MouseOverObject = lo.name;
            }
        }
    }

    /// <summary>
    /// Сортировка транформ лвл объектов, чтобы срабатывали попапы в последовательности
    /// двухмерного z-индекса
    /// </summary>
    public void SortLevelObjects() {

        int min_i = 0;
        // This is a selection sort by world y, from lowest to highest. Each object then gets its
        // own z of GetPositionZ plus its index, so objects lower on the screen get a smaller
        // offset.
        for (int i = 0; i < level_objects.Count - 1; i++) {
            min_i = i;
            for (int j = i + 1; j < level_objects.Count; j++) {
                if (level_objects[j].transform.position.y < level_objects[min_i].transform.position.y)
                    min_i = j;
            }

            if (min_i != i) {
                var tmp = level_objects[i];
                level_objects[i] = level_objects[min_i];
                level_objects[min_i] = tmp;
            }
        }

        for (int i = 0; i < level_objects.Count; i++) {
            Vector3 pos = level_objects[i].transform.position;
            pos.z = level_objects[i].GetPositionZ() + i;
            level_objects[i].transform.position = pos;
        }
    }
    #endregion

    #region Map Funcs

    public Vector2 GetMapByWorld(float x, float y) {
        // This converts to map coordinates with the centre of the grid at world origin and y
        // flipped. On a 6 by 6 grid, world (0,0) maps to (2.5, 2.5).
        return new Vector2(
            x + (width - 1) / 2.0f,
            -y + (height - 1) / 2.0f
        );
    }
    public Vector2 GetMapIntByWorld(float x, float y) {
        Vector2 vec2 = GetMapByWorld(x, y);
        // The value is rounded to the nearest cell by taking floor of the value plus 0.5. A value
        // of 2.5 rounds to 3.
        vec2.x = Mathf.Floor(vec2.x + 0.5f);
        vec2.y = Mathf.Floor(vec2.y + 0.5f);
        return vec2;
    }

    /// <summary>Мировые координаты клетки пола по координатам на карте</summary>
    public Vector3 GetWorldByMap(float x, float y) {

        for (int i = 0; i < floors.Count; i++) {
            // The lookup matches floor tiles within 0.1. A cell with no floor tile returns the
            // world origin, so objects at that cell are placed at zero.
            if (Mathf.Abs(x - floors[i].x) < 0.1f && Mathf.Abs(y - floors[i].y) < 0.1f) {
                return floors[i].transform.position;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Вернет координаты положения мышки на карте
    /// </summary>
    public Vector2 GetMapIntByCursor() {
        Camera cam_obj = GameObject.Find("MainCamera").GetComponent<Camera>();
        Vector3 world_vec = cam_obj.ScreenToWorldPoint(Input.mousePosition);
        return GetMapIntByWorld(world_vec.x, world_vec.y);
    }

    /// <summary>
    /// Поиск пути в начальной точке до конечной
    /// </summary>
    public Vertex GetPath(int i1, int j1, int i2, int j2) {

        Pathfinding finder = new Pathfinding();
        // Cells with a blocking object get no vertex. If either endpoint is blocked, p1 or p2 is
        // null when passed to FindPath.
        Array2d<Vertex> all_vertex = new Array2d<Vertex>(width, height);

        List<LevelObject> lo_list = new List<LevelObject>();

        // создание путей
        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {

                // выясняем, есть ли препятствие
                bool is_block = false;

                float resistance = 0.0f;

                lo_list = GetLevelObjects(i, j);
                for (int k = 0; k < lo_list.Count; k++) {
                    if (lo_list[k].IsBlock()) is_block = true;

                    float res = lo_list[k].GetResistance();
                    // A cell takes the highest resistance of the objects on it.
                    if (res > resistance) resistance = res;
                }

                if (!is_block) {
                    Vertex v = finder.AddVertex(i, j);
                    v.Resistance = resistance;
                    all_vertex.Set(i, j, v);
                }
            }
        }

        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {

                Vertex curr = all_vertex.Get(i, j);
                if (curr != null) {
                    // добавляем связи
                    Vertex right = all_vertex.Get(i + 1, j);
                    if (right != null) finder.AddLink(curr, right);

                    Vertex left = all_vertex.Get(i - 1, j);
                    if (left != null) finder.AddLink(curr, left);

                    Vertex top = all_vertex.Get(i, j + 1);
                    if (top != null) finder.AddLink(curr, top);

                    Vertex bottom = all_vertex.Get(i, j - 1);
                    if (bottom != null) finder.AddLink(curr, bottom);
                }
            }
        }

        // теперь ищем путь в готовой модели пути
        var p1 = all_vertex.Get(i1, j1);
        var p2 = all_vertex.Get(i2, j2);

        List<Vertex> path = finder.FindPath(p1, p2);

        if (path != null && path.Count > 0) {
            // Only the first vertex of the found path is returned, not the whole route.
            return path[0];
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Для доступа из прочих классов, где невозможен доступ
    /// к синглтону
    /// </summary>
    public static void PlaySound(string snd_name) {

        if (SoundManager.Instance) {
            SoundManager.Instance.PlaySound(snd_name);
        }

    }

    #region Windows

    // функция для проверки na то не находится ли уровень на паузе
    // (даже когда нет окна, но герой еще выполняет анимацию, эта
    // функция будет работать)
    public bool IsPause() {
        if (!is_playing) return true;
        if (is_game_win || is_game_over) return true;
        if (DialogManager.Instance.IsShowingDialog()) return true;

        return false;
    }

    #endregion

    /// <summary>
    /// Поиск объекта на уровне по его имени с заданной позицией
    /// </summary>
    public GameObject GetObjectByNameAndPos(string _name, int x, int y) {
        foreach (var lo in level_objects) {
            if (lo && lo.name == _name && lo.X == x && lo.Y == y) {
                return lo.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Проверка, что объект с данным именем находится на уровне с указанной позицией
    /// </summary>
    public bool FindObjectByNameAndPos(string _name, int x, int y) {
        GameObject findObj = GetObjectByNameAndPos(_name, x, y);

        if (findObj != null) return true;

        return false;
    }

    /// <summary>
    /// Для доступа ко всем объектам уровня извне (ГГ или развилки)
    /// </summary>
    public List<LevelObject> GetLevelObjects() {
        return level_objects;
    }

    /// <summary>
    /// Поиск всех уровневых объектов на карте уровня с заданным именем
    /// </summary>
    public List<LevelObject> GetLevelObjects(string obj_name) {

        List<LevelObject> lo_list = new List<LevelObject>();
        foreach (LevelObject lo in level_objects) {
            if (lo.name == obj_name) {
                lo_list.Add(lo);
            }
        }

        return lo_list;
    }

    public List<LevelObject> GetLevelObjects(int x, int y)
    {
        List<LevelObject> lo_list = new List<LevelObject>();

        for (int i = 0; i < level_objects.Count; i++)
        {
            LevelObject lo = level_objects[i];
            if (lo != null && lo.X == x && lo.Y == y)
            {
                lo_list.Add(lo);
            }
        }

        return lo_list;
    }

    public List<LevelObject> GetLevelObjects(int x, int y, string obj_name)
    {
        List<LevelObject> lo_list = new List<LevelObject>();

        for (int i = 0; i < level_objects.Count; i++)
        {
            LevelObject lo = level_objects[i];
            if (lo != null && lo.X == x && lo.Y == y && lo.name == obj_name)
            {
                lo_list.Add(lo);
            }
        }

        return lo_list;
    }

    /// <summary>
    /// Поиск игрового объекта, если есть то вернет его, иначе null
    /// </summary>
    public LevelObject GetLevelObject(string obj_name) {
        foreach (LevelObject lo in level_objects) {
            if (lo.name == obj_name) {
                return lo;
            }
        }

        return null;
    }

    /// <summary>
    /// Поиск всех уровневых объектов на карте уровня с заданным именем
    /// </summary>
    public bool FindLevelObject(int x, int y, string obj_name) {
        List<LevelObject> lo_list = GetLevelObjects(x, y, obj_name);
        return lo_list.Count > 0;
    }

    public void ConfRestart() {
        if (GlobalGame.take_energy_before_play_level) {
                Restart();
        }
        else
        {
            DialogManager.Instance.ShowDialog("DialogRestartLevel");
        }
    }

    #region Windows and Buttons

    public override void ButtonPressByName(string btn_name)
    {
        if (is_game_over) return;

        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_restart":
                DialogConfirmation.type = "conf_restart";
                DialogManager.Instance.ShowDialog<DialogConfirmation>("DialogConfirmation");
                break;
            case "btn_options":
                DialogManager.Instance.ShowDialog("DialogLevelOptions");
                break;
            case "btn_market":
                DialogManager.Instance.ShowDialog("DialogBonusMarket");
                break;
            case "btn_step_back":
                break;
            case "btn_editor":
                SceneTools.Instance.LoadScene("EdManager");
                break;
            case "btn_quit_treasury":
                QuitFromTreasury();
                break;
        }
    }



    #endregion

    /// <summary>
    /// Функция создания объекта сцены по его имени в заданных координатах
    /// </summary>
    public GameObject CreateGameObject(string obj_name, Vector3 pos) {

        for (int i = 0; i < prefabs.Count; i++) {

            if (prefabs[i].name == obj_name) {

                GameObject new_game_object = Instantiate(prefabs[i], pos, Quaternion.identity) as GameObject;
                new_game_object.name = obj_name;

                return new_game_object;
            }

        }

        return null;
    }

    /// <summary>
    /// Отрисовка изображения
    /// </summary>
    public GameObject CreateImage(string image_name, Vector3 pos) {
        GameObject new_obj = Instance.CreateGameObject("Image", pos);

        tk2dSprite sprite = null;
        if (new_obj) {
            sprite = new_obj.GetComponent<tk2dSprite>();
        }

        if (sprite) {
            sprite.SetSprite(image_name);
        }

        return new_obj;
    }


    /// <summary>
    /// функция по перерасчету положения относительно игровых координат
    /// </summary>
    Vector3 MapToWorld(int x, int y) {
        Vector3 pos = new Vector3(
            (x + 0.5f - width / 2f) * 100,
            -(y + 1.5f - height / 2f) * 100
        );
        return pos;
    }

    void InitFloors() {
        floors.Clear();
        for (int i = 0; i < floor.transform.childCount; i++) {
            GameObject child = floor.transform.GetChild(i).gameObject;
            Floor floor_tile = child.GetComponent<Floor>();
            if (floor_tile != null) {
                floors.Add(floor_tile);
            }
        }
    }

    public void QuestCompleted(string id) {
        // <<< квеста на 10 очков опыта игрока

        // очки опыта за уровни для выполнения квестов просчитываются не
        // до въезда на карту, а после выигрыша на уровне (и нахождения его
        // еще на уровне), так чтобы подсветить это игроку нужно
        // запомнить какое именно событие имело место и при въезде на карту
        // показать его
        if (id == Info.quest_to_get_10_exp_level || id == Info.quest_to_get_20_exp_level || id == Info.quest_to_get_30_exp_level ||
            id == Info.quest_to_buy_10_bag_items || id == Info.quest_to_buy_20_bag_items || id == Info.quest_to_buy_30_bag_items) {
            GlobalMap.need_show_dialog_quest_completed_id = id;
        } else {
            DialogQuestCompleted dlg = DialogManager.Instance.ShowDialog<DialogQuestCompleted>("DialogQuestCompleted");
            if (dlg) {
                if (id == Info.quest_to_complete_10_levels ||
                    id == Info.quest_to_complete_50_levels ||
                    id == Info.quest_to_complete_100_levels) {
                    dlg.need_play_sound = false;

                    if (GlobalGame.is_pc) {
                        bool is_unlocked = false;
                        // The achievement is set only when it is still locked and Steam is
                        // running. StoreStats sends the change.
                        Steamworks.SteamUserStats.GetAchievement(id, out is_unlocked);
                        if (GlobalGame.is_steam && SteamManager.Initialized && !is_unlocked) {
                            Steamworks.SteamUserStats.SetAchievement(id);  // << драгонлинг - закрытие уровней 10-50-100
                            Steamworks.SteamUserStats.StoreStats();
                        }
                    }
                }
                dlg.Set(id);
            }
        }

        // >>> квеста на 10 очков опыта игрока
    }

    /// <summary>Шагаем на всех объектах</summary>
    public void Step() {

        SortLevelObjects();

        Hud.Instance.Step();

        // Objects step in the order just sorted, from lowest to highest y.
        foreach (var lo in level_objects) {
            lo.Step();
        }

        CheckSteps();
    }

    /// <summary>Проверяет на то, что закончились шаги</summary>
    public void CheckSteps() {
        // This does nothing after a win, so a finishing move that uses the last step does not also
        // count as a loss.
        if (!is_game_win && Hud.Instance.steps_left == 0) {
            LevelObject ladder = GetLevelObject(LevelObject.Other_Ladder);
            Ladder lad = ladder != null ? ladder.GetComponent<Ladder>() : null;
            if (lad != null) {
                lad.CloseLadder();
            }

            StartGameOver("steps");
        }
    }

    /// <summary>Поворачивает все объекты на уровне по оси X</summary>
    void TurnX() {
        foreach (var lo in level_objects) {
            // This mirrors the grid horizontally. On a width of 6, x=0 becomes x=5.
            lo.X = width - 1 - lo.X;
            lo.SetPosition(lo.X, lo.Y);
            lo.TurnByHero(0.001f);
            lo.Init();
        }
    }

    /// <summary>Поворачивает все объекты на уровне по оси Y</summary>
    void TurnY() {
        foreach (var lo in level_objects) {
            lo.Y = height - 1 - lo.Y;
            lo.SetPosition(lo.X, lo.Y);
            lo.TurnByHero(0.001f);
            lo.Init();
        }
    }

    void RotateRight() {
        foreach (var lo in level_objects) {
            // This is a quarter-turn clockwise: (x, y) becomes (height-1-y, x). It keeps the grid
            // in bounds only when width equals height.
            int nx = height - 1 - lo.Y;
            int ny = lo.X;
            lo.SetPosition(nx, ny);
            lo.TurnByHero(0.001f);
            lo.Init();
        }
    }

    /// <summary>для поворота и вращения уровня в втайне</summary>
    void RandomRotateAndTurn() {
        // A horizontal mirror and zero to four quarter-turns together can give any of the 8
        // orientations of the square.
        if (Random.value > 0.5f) TurnX();
        if (Random.value > 0.5f) RotateRight();
        if (Random.value > 0.5f) RotateRight();
        if (Random.value > 0.5f) RotateRight();
        if (Random.value > 0.5f) RotateRight();

        SortLevelObjects();
    }

    #region Exp

    /// <summary>
    /// Добавляет опыт игроку (вызывает анимацию полоски опыта)
    /// </summary>
    public void AddExp(int add_exp) {
        if (exp_panel != null) {
            exp_panel.StartAddingExp(add_exp);
        }
    }
    #endregion

    #region Info

    /// <summary>Проверка свободной клетки на карте</summary>
    public bool IsBlocked(int x, int y)
    {
        List<LevelObject> lo_list = GetLevelObjects(x, y);

        foreach (var lo in lo_list)
        {
            if (lo.IsBlock()) return true;
        }

        return false;
    }
    #endregion

    #region Use bonuses

    public bool IsUseBonus(string bonus) {

        return false;
    }
    #endregion

    #region Restart and Next and Step Funcs
    public List<Vector2> GetFreePlaces() {

        List<Vector2> list = new List<Vector2>();
        Array2d<bool> busy = new Array2d<bool>(width, height);

        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                busy.Set(i, j, false);
            }
        }

        foreach (var lo in level_objects) {
            // Objects outside the grid are passed to Array2d.Set. Any cell with an object counts
            // as busy, including non-blocking ones.
            busy.Set(lo.X, lo.Y, true);
        }

        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {

                // This null check does nothing for a bool.
                if (busy.Get(i, j) == null) continue;
                if (!busy.Get(i, j)) {
                    list.Add(new Vector2(i, j));
                }
            }
        }

        return list;
    }
    #endregion

    #region need steps
    public int GetNeedSteps() {

        if (current_info_level == null) return 0;
        // A generated level has no stored minimum and gets the 99 steps Create gives it.
        if (current_info_level.level_min_steps == string.Empty) return 99;

        // Parses level_min_steps as an integer and adds a margin of 12 moves, so a level whose
        // stored minimum is "8" starts with 20 steps. A non-numeric value makes int.Parse
        // throw; a null info level gives 0 steps, which CheckSteps then treats as out of moves.
        int min_steps = int.Parse(current_info_level.level_min_steps);

        min_steps += 12;

        return min_steps;
    }

    public bool InLevel(int x, int y) {
        // Instance.width is used, not this object's own width.
        if (x < 0 || x >= Instance.width || y < 0 || y >= Instance.height) return false;

        return true;
    }
    #endregion


    // >>> БЛОК ФУНКЦИЙ & ДАННЫХ ТЕСТОВОГО РЕЖИМА <<<

    void UpdateTest() {
        if (Input.GetKeyDown(KeyCode.W)) GameWin();
        if (Input.GetKeyDown(KeyCode.Q)) QuestCompleted(string.Empty);
        if (Input.GetKeyDown(KeyCode.T)) { is_path_to_treasury_level = true; Restart(); }
        if (Input.GetKeyDown(KeyCode.G)) Create(-1);
        if (Input.GetKeyDown(KeyCode.N)) {
            need_to_show_start_dialogs = false;
            Create(current_level_num + 1);
            Play();
        }
        if (Input.GetKeyDown(KeyCode.B)) {
            need_to_show_start_dialogs = false;
            Create(current_level_num - 1);
            Play();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            var p = Hero.Instance.transform.position;
            p.y += 30.0f;
            p.z = Layers.Level_Effects;
            GameObject obj = Instance.CreateGameObject("FxDropItem", p);
            FxDrop fd = null;
            if (obj)
            {
                fd = obj.GetComponent<FxDrop>();
                obj.name = obj.name + " Droped";
            }
            if (fd)
            {
                fd.sprite.SetSprite("PotionLifeEmpty");
            }
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            ShowMessage("23423423");
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            need_to_show_start_dialogs = true;
            Restart();
        }
    }

    void ShowMessage(string txt_id)
    {
        message_on_level.gameObject.SetActive(true);
        message_on_level.Show(txt_id);
    }

    // стэк действий, выполняемых при старте, число аргументов не фиксировано
    // параметры смотреть в функции заполнения стека действий
    List<string> start_level_stack = new List<string>();

    private void CreateStartLevelStack()
    {
        // The queue order is start dialog, bonuses, wiki, begin animation, then messages. Each
        // dialog is expected to call NextLevelStack when it closes to move on.
        start_level_stack.Clear();

        if (IsCanShowDialogStartLevel()) start_level_stack.Add("dialog_start_level");
        start_level_stack.Add("check_bonuses");
        if (IsCanShowWikiDialog()) start_level_stack.Add("dialog_wiki");
        start_level_stack.Add("animation_start_level");
        if (IsCanShowMessageAtBegin_PathToTreasury()) start_level_stack.Add("message_path_to_treasury");
        if (IsCanShowMessageAtBegin_SecretWalls()) start_level_stack.Add("message_secret_walls");

        NextLevelStack();
    }

    /// <summary>Действия по вызову диалогов при старте уровня</summary>
    public void NextLevelStack()
    {
        var vars = Saver.Instance.vars;

        // стэк действий пуст, пора начать играть
        if (start_level_stack.Count <= 0)
        {
            Play();

            return;
        }
        // иначе - начинаем разбор стека действий
        string act_in_stack_name = start_level_stack[0];
        // The action is taken from the front, so the order follows how the list was filled.
        start_level_stack.RemoveAt(0);

        // действия по вызову диалогов при старте уровня
        switch (act_in_stack_name)
        {
            case "dialog_start_level":
                ShowDialogStartLevel();
                break;
            case "check_bonuses":
                if (IsCanAddBonuses()) AddBonuses();
                else NextLevelStack();
                break;
            case "dialog_wiki":
                ShowWikiDialog();
                break;
            case "animation_start_level":
                ShowBeginAnimation();
                break;
            case "message_path_to_treasury":
                ShowMessage("path_to_treasury");
                // Play starts the game as the message appears, so any action after this one runs
                // with the game already playing. Play's guard stops a second start.
                Play();
                break;
            case "message_secret_walls":
                ShowMessage("secret_walls");
                Play();
                break;
        }
    }

    private bool IsCanShowDialogStartLevel()
    {
        var vars = Saver.Instance.vars;
        // The first fast_first_levels_count levels skip the start dialog.
        bool isFastPlay = current_level_num < GlobalGame.fast_first_levels_count;

        return GlobalGame.show_dialog_start_level_in_global_map == false && need_to_show_start_dialogs && isFastPlay == false;
    }

    private bool IsCanAddBonuses()
    {
        return bonuses.Count > 0;
    }

    private bool IsCanShowWikiDialog()
    {
        return need_to_show_start_dialogs && current_info_level != null && current_info_level.level_help != string.Empty;
    }

    private void ShowDialogStartLevel()
    {
        SceneTools.Instance.AddText(" / 1");
        var dlg = DialogManager.Instance.ShowDialog<DialogStartLevel>("DialogStartLevel");
        if (dlg != null)
        {
            SceneTools.Instance.AddText(" / 2");
            dlg.Set(current_level_num);
        }
    }

    public void AddBonuses() {
        var dlg = DialogManager.Instance.ShowDialog<DialogUseBonus>("DialogUseBonus");
        if (dlg != null) {
            dlg.Set(bonuses);
            // The bonus list is cleared only after the dialog accepts it. If no dialog opens, the
            // bonuses stay for the next check.
            bonuses.Clear();
        }
    }

    private void ShowWikiDialog()
    {
        var dlg = DialogManager.Instance.ShowDialog<DialogWiki>("DialogWiki");
        if (dlg != null)
        {
            dlg.need_show_btn_play = true;
            dlg.ShowObject(current_info_level.level_help);
        }
    }

    public void ShowBeginAnimation()
    {
        if (GlobalGame.is_test)
        {
            Play();

            return;
        }

        var lev_obj = GetLevelObjects(LevelObject.Other_Ladder);
        // Without a ladder no fade starts. Nothing here calls NextLevelStack or Play in that case.
        if (lev_obj.Count <= 0) return;

        Ladder ladder = lev_obj[0].GetComponent<Ladder>();

        circle_fade_on_level.gameObject.SetActive(true);
        circle_fade_on_level.StartLevel(ladder);
    }

    private bool IsCanShowMessageAtBegin_PathToTreasury()
    {
        return is_path_to_treasury_level;
    }

    private bool IsCanShowMessageAtBegin_SecretWalls()
    {
        var list = GetLevelObjects(LevelObject.Other_SecretWall);
        return list.Count > 0;
    }

}
