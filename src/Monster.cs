/*
 * Enemy piece. Init marks it as a monster before base setup, and Bat counts as flying. Action
 * resolves a fight when the hero interacts: damage by kind, then Defeat leaves blood or bones,
 * adds score, splits a BigSlime into neighbouring SmallSlimes and deletes. Each Delete also
 * advances three kill quests, so burns and spike deaths count as well. CheckPlace kills non-flying
 * monsters that end up on Stings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Monster : LevelObject 
{
	[HideInInspector] public bool have_scroll_treasury_portal;
	private float timer;
	public bool IsSleeping;
	[HideInInspector] public bool is_flying;

	[SerializeField] private GameObject skull;
	
	private Vector3 skull_loc_pos = Vector3.zero;

	public override void Init ()
	{
		// Must come before base.Init, which reads is_monster to decide whether to add the click
		// popup.
		is_monster = true;
		base.Init ();

		if (name == Monster_Bat)
		{
			is_flying = true;
		}
	}

	private void Start ()
	{
		// Random start phase, so monsters' skull jitter is not in step.
		timer = Random.value;
		// The skull must be assigned. Its offset is stored relative to the monster and later
		// re-added to the monster's position.
		skull_loc_pos = skull.transform.localPosition;
		skull_loc_pos.z = Layers.Level_Effects;

		skull.SetActive(false);
	}

	private void CreateSmallSlime (int x, int y)
	{
		if (IsCanCreateMonster(x, y))
		{
			LevelObject obj = Level.Instance.CreateLevelObject("SmallSlime", x, y);
			if (obj)
			{
				obj.CreateWithElastic();
			}
		}
	}

	public override float GetResistance ()
	{
		return 1000;
	}

	public override void Action ()
	{
		// Base Action runs first, e.g. the hint hover, before the fight below.
		base.Action ();
		Hero h = Hero.Instance;
		if (h)
		{
			switch (name)
			{
			case "SmallSlime":
				h.Hit();
				Defeat();
				break;
			case "BigSlime":
				h.Hit();
				Defeat();
				break;
			case "Spider":
				h.Hit();
				// Spider hits twice.
				h.Hit();
				Defeat();
				break;
			case "Skeleton":
				h.Hit();
				Defeat();
				break;
			case "Bat":
				// A bat only hits while Hud.Life is above 1.
				if (Hud.Life > 1)
				{
					h.Hit();
				}
				Defeat();
				break;
			case "Snake":
				// With a shield, the snake deals a normal hit. Without one, it poisons and takes
				// one life directly.
				if (Hud.Shield > 0)
				{
					h.Hit();
				}
				else
				{
					Hud.is_poisoned = true;
					Hud.Instance.ChangeLife(-1);

					Vector3 pos = this.transform.position;
					pos.y += 30.0f;
					pos.z = Layers.Level_Effects;
					Level.Instance.CreateGameObject("FxPoison", pos);
				}
				Defeat();
				break;
			case "AngryTree":
				// With a Torchlight, the torch is used up and the tree burns instead of fighting,
				// so Defeat and its score are skipped.
				if (!Hud.Instance.FindItem(Item_Torchlight))
				{
					h.Hit ();
					Defeat();
				}
				else
				{
					Hud.Instance.RemoveItemByName(Item_Torchlight, true);
					Burn();
				}
				break;
			}
		}
	}

	public override void Burn ()
	{
		base.Burn ();
		Level.PlaySound("flame");
		LevelObject cinder = Level.Instance.CreateLevelObject("Cinder", X, Y, Layers.Level_OnFloor);
		cinder.Init();
		Vector3 pos = this.transform.position;
		pos.y += 30.0f;
		pos.z = Layers.Level_Effects;
		Level.Instance.CreateGameObject("FxFlame", pos);
		Delete();
	}

	public void Defeat ()
	{
		Level.PlaySound("Sword");
		Level.PlaySound("Swing");

		string blood_name = "Blood";
		// Any name containing "Slime" leaves slime blood. Skeletons leave bones.
		if (name.IndexOf("Slime") >= 0)
		{
			blood_name = "SlimeBlood";
		}
		if (name == Monster_Skeleton)
		{
			blood_name = "Bones";
		}
		LevelObject blood = Level.Instance.CreateLevelObject(blood_name, X, Y, Layers.Level_OnFloor);
		blood.Init();
		blood.transform.localScale = Vector3.one;
		Saver.Instance.vars.AddScore(10);

		// The slash effect only plays when the hero shares this cell.
		if (Hero.Instance.X == X && Hero.Instance.Y == Y)
		{
			Vector3 pos = this.transform.position;
			pos.y += 30.0f;
			pos.z = Layers.Level_Effects;

			Level.Instance.CreateGameObject("FxSlash", pos);
		}
		
		// Each of the four neighbours is checked by IsCanCreateMonster. Off-grid or occupied cells
		// get no small slime, so 0 to 4 appear.
		if (name == Monster_BigSlime)
		{
			CreateSmallSlime(X+1, Y);
			CreateSmallSlime(X-1, Y);
			CreateSmallSlime(X, Y+1);
			CreateSmallSlime(X, Y-1);
			Level.Instance.SortLevelObjects();
		}
		
		Delete();
	}
	
	public override void Delete ()
	{
		Saver.Instance.vars.QuestAddCount(Info.quest_to_kill_10_monsters, 1);
		Saver.Instance.vars.QuestAddCount(Info.quest_to_kill_50_monsters, 1);
		Saver.Instance.vars.QuestAddCount(Info.quest_to_kill_100_monsters, 1);
		base.Delete ();
	}

	public void MonsterUpdate ()
	{
		timer += Time.deltaTime;
	}

	public override void Step ()
	{
		base.Step ();
		TurnByHero(Random.Range(0.1f, 0.5f));
	}

	private void Move ()
	{
		// Asks for the next path step toward the hero. It attacks if the hero is there, steps in
		// if no monster is there, and otherwise stays.
		Vertex next = Level.Instance.GetPath(X, Y, Hero.Instance.X, Hero.Instance.Y);
		if (next != null)
		{
			int next_x = (int)next.x;
			int next_y = (int)next.y;
			List<LevelObject> list = Level.Instance.GetLevelObjects(next_x, next_y);
			bool hero_found = false;
			bool monster_found = false;
			foreach (LevelObject obj in list)
			{
				if (obj.name == "Hero")
				{
					hero_found = true;
				}
				else if (obj.is_monster)
				{
					monster_found = true;
				}
			}
			if (hero_found)
			{
				AttackHero();
			}
			else if (!monster_found)
			{
				Push(next_x, next_y);
				Level.Instance.SortLevelObjects();
			}
		}
	}

	private void AttackHero ()
	{
		Hero h = Hero.Instance;
		if (h == null)
		{
			return;
		}
		switch (name)
		{
		case "SmallSlime":
			HitHero();
			break;
		case "BigSlime":
			HitHero();
			break;
		case "Spider":
			HitHero();
			HitHero();
			break;
		case "Skeleton":
			HitHero();
			break;
		case "Bat":
			if (Hud.Life > 1)
			{
				HitHero();
			}
			break;
		case "Snake":
			if (Hud.Shield > 0)
			{
				HitHero();
			}
			else
			{
				Hud.is_poisoned = true;
				Hud.Instance.ChangeLife(-1);

				Vector3 pos = this.transform.position;
				pos.y += 30.0f;
				pos.z = Layers.Level_Effects;
				Level.Instance.CreateGameObject("FxPoison", pos);
			}
			break;
		case "AngryTree":
			if (!Hud.Instance.FindItem(Item_Torchlight))
			{
				HitHero();
			}
			else
			{
				Hud.Instance.RemoveItemByName(Item_Torchlight, true);
				Burn();
			}
			break;
		}
	}

	private void HitHero ()
	{
		Vector3 pos = Hero.Instance.transform.position;
		pos.y += 30.0f;
		pos.z = Layers.Level_Effects;
		Level.Instance.CreateGameObject("FxSlash", pos);
		Level.PlaySound("Sword");
		Level.PlaySound("Swing");
		Hero.Instance.Hit();
	}

	public override void CheckPlace ()
	{
		base.CheckPlace ();
		// Flying monsters ignore spikes.
		if (!is_flying)
		{
			List<LevelObject> list = Level.Instance.GetLevelObjects(X, Y);
			foreach (LevelObject obj in list)
			{
				if (obj.name == Other_Stings)
				{
					Defeat();
				}
			}
		}
	}

	private void UpdateSkull()
	{
		if (!skull)
		{
			return;
		}

		Vector3 v = skull_loc_pos + transform.position;
		// The jitter strength is sin² of timer·1.5, between 0 and 1. The integer Random.Range
		// gives offsets from -2 to 1 units, scaled by it.
		float k = Mathf.Sin(timer * 1.5f);
		k *= k;
		v.x += Random.Range(-2, 2) * k;
		v.y += Random.Range(-2, 2) * k;
		v.z = Layers.Level_Effects;

		skull.transform.position = v;
		skull.transform.localScale = Vector3.one * 0.75f;

		// The skull is shown while the hero has at most one life left.
		if (Hud.Life <= 1)
		{
			skull.SetActive(true);
		}
		else
		{
			skull.SetActive(false);
		}
	}

	protected override void UpdateLevelObject ()
	{
		base.UpdateLevelObject();
		MonsterUpdate();
	}

	/// <summary>
	/// A cell is refused when it is off-grid or holds a monster, any name containing "Wall"
	/// (including secret and broken walls), a door, a sentry, a ladder or the hero.
	/// </summary>
	private bool IsCanCreateMonster (int x, int y)
	{
		if (x < 0 || x >= Level.Instance.width)
		{
			return false;
		}
		if (y < 0 || y >= Level.Instance.height)
		{
			return false;
		}
		List<LevelObject> list = Level.Instance.GetLevelObjects(x, y);
		foreach (LevelObject obj in list)
		{
			if (obj.is_monster)
			{
				return false;
			}
			if (obj.name.IndexOf(Other_Wall) >= 0)
			{
				return false;
			}
			if (obj.name == Other_Door)
			{
				return false;
			}
			if (obj.name == Other_Sentry)
			{
				return false;
			}
			if (obj.name == Other_Ladder)
			{
				return false;
			}
			if (obj.name == Other_Hero)
			{
				return false;
			}
		}
		return true;
	}
}
