// J24 level editor, J25 custom dungeon list, J30 levels.xml of editor builds: through the EdManager
// and DungManager scenes.
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Each test starts its own Session, and the collection runs without parallelism, so the static
/// EdManager, Saver and Host state seen here belongs to the one running test.
/// </summary>
public class EditorTests
{
	/// <summary>A new custom level added in the list and opened in the editor.</summary>
	static Session Editor()
	{
		// Adds one custom level and opens it in the editor, so later asserts read it as
		// dung_levels[0]; the list test below shows slot #2 opening level 1, so slot #1 here is
		// the level just added.
		Session s = new Session().Start("DungManager");
		s.Run("wait 0.5", "click btn_add", "click DungLevelSlot(Clone)#1", "click btn_edit", "wait 1");
		return s;
	}

	/// <summary>Places "Name x y;..." with the create tool, as a palette button arms it.</summary>
	static void Place(Session s, string objects)
	{
		// Empty entries are dropped, so "" places nothing; each entry arms the create tool by name
		// and then clicks the floor cell named floor_x_y.
		foreach (string o in objects.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = o.Split(' ');
			EdManager.instance.SetTool(EdManager.TOOL_CREATE, p[0]);
			s.Run("click floor_" + p[1] + "_" + p[2]);
		}
	}

	/// <summary>
	/// Gives the same "Name x y;..." form that Place takes, so a placed layout and one read back
	/// from a level string compare as plain strings.
	/// </summary>
	static string Objects(InfoLevel level)
	{
		return string.Join(";", level.objects.Select(o => o.object_name + " " + o.object_position_x + " " + o.object_position_y));
	}

	static string Layout()
	{
		// Cells are scanned with x = c % 6 and y = c / 6, row by row: Hero at (0,0) is cell 0,
		// Skeleton at (4,2) is cell 16 and Ladder at (5,5) is cell 35, which gives the order
		// asserted below.
		return string.Join(";", Enumerable.Range(0, 36).SelectMany(c => EdManager.instance.GetEdObjects(c % 6, c / 6)).Select(o => o.name + " " + o.x + " " + o.y));
	}

	[Fact]
	public void TheListAddsSelectsEditsAndDeletesCustomLevelsAndKeepsThem()
	{
		using Session s = new Session().Start("DungManager");
		s.Run("wait 0.5", "click btn_add", "click btn_add", "wait 1");
		// Splitting on the slot name gives one more part than there are slots; two added levels
		// show three slots, one of them the add slot.
		Assert.Equal(3, s.Run("show dung_scroll_content").Split("DungLevelSlot").Length - 1);
		s.Run("click DungLevelSlot(Clone)#2", "click btn_edit", "wait 0.5");
		Assert.Equal(("EdManager", 1), (Host.active_scene, EdManager.edit_dung_level_num));
		// Start resets statics but keeps the save folder, so the list is rebuilt from what was
		// saved.
		s.Start("DungManager");
		s.Run("wait 0.5", "click DungLevelSlot(Clone)#0", "click del", "wait 1");
		Assert.Single(Saver.Instance.vars.dung_levels);
		s.Start("DungManager");
		string list = s.Run("wait 0.5", "show dung_scroll_content");
		Assert.Equal(2, list.Split("DungLevelSlot").Length - 1);
		Assert.Contains("txt_name (0, 0) text=\"" + Saver.Instance.vars.dung_levels[0].name + "\"", list);
		// The add slot, last on a loaded list, is never deleted.
		s.Run("click DungLevelSlot(Clone)#1", "click del", "wait 1");
		Assert.Contains("btn_add", s.Run("show dung_scroll_content"));
	}

	[Fact]
	public void TheEditorPlacesDragsDeletesSavesPlaysTheLevelAndComesBackToIt()
	{
		using Session s = Editor();
		s.Run("click main_play", "wait 0.5");
		Assert.Contains("Place a hero and a ladder", s.Run("show DialogInfo"));
		// Closing the info dialog removes it from the DialogManager's children.
		Assert.DoesNotContain("DialogInfo", s.Run("click DialogInfo/btn_close", "wait 0.5", "show DialogManager"));
		s.Run("click inset_others", "click Hero", "click floor_0_0", "click Ladder", "click floor_5_5", "click inset_monsters",
			"click Skeleton", "click floor_2_2", "click Spider", "click floor_3_0", "click main_delete", "click floor_3_0");
		Assert.Contains("FxSmoke(Clone)", s.Run("show"));
		// The drag moves the Skeleton from (2,2) to (4,2) before the level is saved.
		s.Run("click main_delete", "drag floor_2_2 floor_4_2", "click main_save");
		Assert.Equal("Hero 0 0;Skeleton 4 2;Ladder 5 5", Layout());
		// One character per empty cell and two letters per object, in cell order y*6+x: Hero in
		// cell 0, then cells 1..15 empty (15), Skeleton in cell 16, cells 17..34 empty (18),
		// Ladder in cell 35.
		Assert.Equal("hr" + new string('_', 15) + "sk" + new string('_', 18) + "ld", Saver.Instance.vars.dung_levels[0].objects);
		string wiki = s.Run("hold Skeleton 1.5", "wait 0.5", "show DialogManager");
		Assert.Equal(2, wiki.Split("DialogWiki").Length); // one page: the dialog takes the mouse from the held button
		Assert.Contains("txt_name (0, 0) text=\"Skeleton\"", wiki);

		s.Run("click main_play", "wait 3");
		// A play from the editor keeps the custom level's index and shows -1 steps left.
		Assert.Equal((0, -1), (Level.play_level_num_from_editor, Hud.Instance.steps_left));
		s.Run("click floor_4_1", "wait 2", "click floor_4_2", "wait 2");
		Assert.Equal((4, 2, 2), (Hero.Instance.X, Hero.Instance.Y, Hud.Life));
		s.Run("click floor_5_5", "wait 3");
		// After the ladder is reached, the objects are back where the saved layout put them, with
		// the Skeleton at (4,2).
		Assert.Equal("Hero 0,0 Ladder 5,5 Skeleton 4,2", string.Join(" ", Level.Instance.GetLevelObjects().Select(o => o.name + " " + o.X + "," + o.Y).OrderBy(n => n)));
		s.Run("click btn_editor", "wait 2");
		Assert.Equal(("EdManager", "Hero 0 0;Skeleton 4 2;Ladder 5 5"), (Host.active_scene, Layout()));
		// The level's music goes on where it was (about 10 s in) when the level comes back.
		s.Run("click main_play", "wait 3");
		// Three seconds after coming back, a time over 8 s shows that the track went on rather
		// than starting from zero.
		Assert.True(MusicManager.Instance.audio_source.time > 8f);
		s.Run("click btn_editor", "wait 2");
		s.Run("click main_create_walls", "wait 0.5");
		Assert.Contains("Wall", Layout());
		s.Run("click main_home", "wait 1");
		Assert.Equal("DungManager", Host.active_scene);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void OpenedWithoutACustomLevelTheEditorStillPlacesObjects()
	{
		using Session s = new Session().Start("EdManager");
		s.Run("wait 0.5");
		Place(s, "Hero 0 0;Skeleton 1 1");
		Assert.Equal(("Hero 0 0;Skeleton 1 1", 0), (Layout(), Host.exceptions));
	}

	[Fact]
	public void ALostEditorPlayRestartsTheLevel()
	{
		using Session s = Editor();
		Place(s, "Hero 0 0;Ladder 5 5;Skeleton 1 0");
		s.Run("click main_play", "wait 3");
		// With one life left, walking into the Skeleton ends the play, and the level restarts with
		// 3 lives and the Skeleton in place.
		Hud.Life = 1;
		s.Run("click floor_1_0", "wait 5");
		Assert.Equal(("LevelPC", 3, "Skeleton"), (Host.active_scene, Hud.Life, Level.Instance.GetLevelObjects(1, 0)[0].name));
	}

	[Theory]
	[InlineData("Hero 0 0;Ladder 5 5", "hr__________________________________ld")]
	[InlineData("Web 1 0;Hero 1 0;Stings 2 0;Skeleton 2 0", "_wb+hrst+sk_________________________________")]
	[InlineData("Bat 0 0;Sentry 1 0;Boots 2 0;Stings 3 0", "basebtst________________________________")]
	public void TheLevelStringWritesEachCellAndReadsItBack(string objects, string text)
	{
		using Session s = Editor();
		Place(s, objects);
		Assert.Equal(text, Saver.Instance.vars.dung_levels[0].objects);
		// A '+' joins objects that share a cell, in the order they were placed: "_wb+hrst+sk" puts
		// Web and Hero in cell 1 and Stings and Skeleton in cell 2.
		Assert.Equal(objects, Objects(EdManager.ConvertStringToInfoLevel(text)));
	}

	[Theory]
	[InlineData("__hr+ld", "Hero 2 0;Ladder 2 0")]
	[InlineData("______sk", "Skeleton 0 1")]
	[InlineData("", "")]
	public void AShortStringLeavesTheMissingCellsEmpty(string text, string objects)
	{
		// "__hr+ld" has cell 2, i.e. (2,0), holding two objects; "______sk" puts the Skeleton in
		// cell 6, i.e. (0,1).
		Assert.Equal(objects, Objects(EdManager.ConvertStringToInfoLevel(text)));
	}

	[Theory]
	[InlineData("Wall", "Hero", 1)]
	[InlineData("Web", "Hero", 2)]
	[InlineData("Hero", "Stings", 2)]
	[InlineData("Web", "Web", 1)]
	public void OnlyStingsAndWebShareACell(string first, string second, int count)
	{
		using Session s = Editor();
		Place(s, first + " 0 0;" + second + " 0 0");
		// A second object is kept only when the pair may share a cell; a second Web on a Web is
		// refused.
		Assert.Equal(count, EdManager.instance.GetEdObjects(0, 0).Count);
	}

	[Fact]
	public void EditorBuildsReadAndWriteLevelsXmlInTheDataFolder()
	{
		using Session s = new Session();
		// The data folder is copied and the session now points at the copy, so rewriting
		// levels.xml leaves the default data untouched.
		string data = s.CopyData();
		s.Start("GlobalMap");
		XmlSaver.instance.SaveLevels();
		string saved = File.ReadAllText(Path.Combine(data, "levels.xml"));
		Assert.Contains("<level name=\"level_1\" size=\"6x6\" pack=\"1\" help=\"Ladder\" min_steps=\"7\">", saved);
		// Renames level_2 and removes every Ladder object at (5,2), then reads the file back.
		File.WriteAllText(Path.Combine(data, "levels.xml"), saved.Replace("level_2", "edited").Replace("<object name=\"Ladder\" x=\"5\" y=\"2\" />", ""));
		s.Start("GlobalMap");
		// The file is reloaded with is_editor set, as in an editor build.
		GlobalGame.is_editor = true;
		XmlSaver.instance.LoadLevels();
		var levels = StorageLevels.Instance.levels;
		Assert.Equal((26, "edited", 8), (levels.Count, levels[1].level_name, levels[0].objects.Count));
		s.Run("wait 1", "click btn_ed", "wait 2");
		Assert.Equal("EdManager", Host.active_scene);
	}
}
