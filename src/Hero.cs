/*
 * Drives the player character on the level grid: each frame it reads arrow, space and number keys,
 * advances a one-cell move, counts down the damage cooldown, runs the bonus timers and fades the
 * sprite while hiding. Movement is target based: keys or SetPosition set a target cell, and while
 * idle UpdateMove asks the level for the next path vertex and starts a one-cell Move toward it.
 * Finishing a move updates X and Y, runs CheckPlace on the new cell, advances the level step and
 * leaves a footprint effect. The static Instance is set on awake, so items can ask it for the
 * action cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hero : LevelObject
{
	public static Hero Instance = null;

	[SerializeField]
	private ParticleSystem fx_healing;

	/// <summary>
	/// When this differs from X,Y and the hero is not mid-move, UpdateMove takes one path step
	/// toward it; -1 until a target is set.
	/// </summary>
	private int move_target_x = -1;
	private int move_target_y = -1;

	/// <summary>
	/// Cell where the action key was last pressed; CheckActionPos compares against it, so items and
	/// the trader react only when the hero acted on their cell.
	/// </summary>
	private int action_x = -1;
	private int action_y = -1;

	private bool is_moving = false;
	/// <summary>
	/// Progress of the current one-cell move from 0 to 1; it grows by deltaTime times move_speed,
	/// so a move takes about 1/13 of a second.
	/// </summary>
	private float move_timer = 0;
	private float move_dx = 0;
	private float move_dy = 0;

	float hide_time = 0.5f;
	/// <summary>
	/// Zero means no fade; Hide sets a tiny positive value to start it, and it then runs up to
	/// hide_time.
	/// </summary>
	private float hide_timer = 0;

	float amulet_immortal_time = 1f;
	private float amulet_immortal_timer = 0;

	private float magic_bag_timer = 0;
	private float magic_bag_time = 1f;

	private float move_speed = 13;
	/// <summary>
	/// When true the hero does not glide: its position is only updated once move_timer reaches 1,
	/// so it jumps a whole cell.
	/// </summary>
	private bool is_very_fast_move = true;

	/// <summary>
	/// Seconds until HitWithDelay may deal damage again; it keeps falling below zero while idle,
	/// which leaves it ready.
	/// </summary>
	private float hitDelay = 0;

	/// <summary>
	/// Counts finished steps; a footstep sound plays every second step, and SetMoveTarget and Stop
	/// set it to 1 so the first step of a new walk is heard.
	/// </summary>
	private int boots_step_counter = 0;

	private ParticleSystem.EmissionModule fx_healing_emission;

	protected override void AwakeLevelObject()
	{
		Hero.Instance = this;
		// EmissionModule is a handle bound to the particle system, so toggling enabled on this
		// stored copy still affects the effect.
		fx_healing_emission = fx_healing.emission;
		fx_healing_emission.enabled = false;
	}

	public override void Init()
	{
		base.Init();
		// Faces right on the left edge column and mirrored on the right edge column; other columns
		// keep the current scale.
		if(X == 0)
			tr.localScale = new Vector3(1, 1, 1);
		else if(X == Level.Instance.width - 1)
			tr.localScale = new Vector3(-1, 1, 1);
	}

	protected override void UpdateLevelObject()
	{
		base.UpdateLevelObject();

		// Nothing below runs, movement included, until the HUD exists.
		if(Hud.Instance == null)
			return;

		// Only input is skipped while paused; the move, hit, bonus and fade updates below still
		// run.
		if(!Level.Instance.IsPause())
		{
			//Keyboard Control(Moving)
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				// Arrow keys target the neighbouring cell; Y grows downward, so Up is Y - 1.
				SetMoveTarget(X + 1, Y);
			}
			else if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				SetMoveTarget(X - 1, Y);
			}
			else if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				SetMoveTarget(X, Y - 1);
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				SetMoveTarget(X, Y + 1);
			}


			if(Input.GetKeyDown(KeyCode.Space))
			{
				// The current cell becomes the action cell before CheckPlace, so items and the
				// trader here react to this press.
				SetActionPos(X, Y);
				CheckPlace();
			}

			if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3))
			{
				InventoryItem item = null;
				// Keys 1 to 3 pick slots 0 to 2 only if the slot exists; if several are pressed in
				// one frame, the highest existing slot wins.
				if(Input.GetKeyDown(KeyCode.Alpha1) && Hud.Items.Count > 0)
				{
					item = Hud.Items[0];
				}
				if(Input.GetKeyDown(KeyCode.Alpha2) && Hud.Items.Count > 1)
				{
					item = Hud.Items[1];
				}
				if(Input.GetKeyDown(KeyCode.Alpha3) && Hud.Items.Count > 2)
				{
					item = Hud.Items[2];
				}
				if(item != null)
				{
					InventoryItem comp = item.GetComponent<InventoryItem>();
					if(comp != null)
					{
						comp.Use();
					}
				}
			}
		}

		UpdateMove();
		UpdateHit();

		// The immortal amulet adds one life about once a second while below max, and clears poison
		// at that moment.
		if(Level.Instance.IsUseBonus("bonus_amulet_immortal"))
		{
			amulet_immortal_timer += Time.deltaTime;
			if(amulet_immortal_timer > amulet_immortal_time)
			{
				amulet_immortal_timer = 0;
				if(Hud.Life < Hud.MaxLife)
				{
					Hud.is_poisoned = false;
					Hud.Instance.ChangeLife(1);
				}
			}
		}

		if(Level.Instance.IsUseBonus("bonus_magic_bag"))
		{
			magic_bag_timer += Time.deltaTime;
			if(magic_bag_timer >= magic_bag_time)
			{
				magic_bag_timer = 0;

				// The magic bag adds one gold per second only while gold is under 3, so it never
				// raises gold beyond 3.
				if(Hud.Gold < 3)
				{
					Hud.Instance.ChangeGold(1);
				}
			}
		}

		//Hide / Show hero
		if(hide_timer > 0)
		{
			// Example: 0.25 s in, t = 0.5 and the sprite and shadow alpha are both 0.5; at t = 1
			// alpha stays 0 and the timer resets, ending the fade.
			hide_timer += Time.deltaTime;
			float t = hide_timer / hide_time;
			if(t > 1)
				t = 1;
			Color c = sprite.color;
			c.a = (1 - t);
			sprite.color = c;
			c = shadow.color;
			c.a = (1 - t);
			shadow.color = c;

			if(t >= 1)
			{
				hide_timer = 0;
			}
		}
	}

	public void Hit()
	{
		// A shield absorbs the hit: one shield charge and one Shield inventory item are removed
		// and no life is lost.
		if(Hud.Shield > 0)
		{
			Hud.Shield--;
			Hud.Instance.RemoveItemByName("Shield", true);
			Level.PlaySound("Kick");
			return;
		}
		Hud.Instance.ChangeLife(-1);
	}

	public void HitBat()
	{
		if(Hud.Shield > 0)
		{
			Hud.Shield--;
			Hud.Instance.RemoveItemByName("Shield", true);
			Level.PlaySound("Kick");
			return;
		}
		Hud.Instance.ChangeLife(-1);

		// Bats cannot kill: if the hit drops life to 0 or below, life is put back to 1.
		if(Hud.Life <= 0)
			Hud.Life = 1;
	}

	public void HitWithDelay()
	{
		// Damage lands at most once per second, since the timer is set to 1 here and counted down
		// in UpdateHit; shields are not consulted.
		if(hitDelay <= 0)
		{
			Hud.Instance.ChangeLife(-1);
			hitDelay = 1;
		}
	}

	private void UpdateHit()
	{
		hitDelay -= Time.deltaTime;
	}

	public override void CheckPlace()
	{
		base.CheckPlace();
		{
			List<LevelObject> level_objs = Level.Instance.GetLevelObjects(X, Y);
			bool is_action_trader = false;

			for(int i = level_objs.Count - 1; i >= 0; i--)
			{
				// Monsters on the cell act before anything else.
				if(level_objs[i].is_monster)
				{
					level_objs[i].Action();
				}
			}

			// If a monster's action killed the hero, items and the trader on the cell are not
			// triggered.
			if(Hud.Life <= 0)
				return;

			for(int i = level_objs.Count - 1; i >= 0; i--)
			{
				// Then every other object except the hero acts; the sell panel shows only when a
				// Trader is here and this cell is the action cell.
				if(!level_objs[i].is_monster && level_objs[i].name != "Hero")
				{
					level_objs[i].Action();
					if(level_objs[i].name == "Trader" && CheckActionPos(X, Y))
					{
						is_action_trader = true;
					}
				}
			}
			Hud.Instance.SetVisibleSellPanel(is_action_trader);
		}
	}

	private void UpdateMove()
	{
		if(is_moving)
		{
			// Example at 60 fps: the timer grows by about 0.217 per frame, so the move completes
			// on the fifth frame.
			move_timer += Time.deltaTime * move_speed;

			if(is_very_fast_move)
			{
				if(move_timer < 1)
					return;
			}

			// Clamped so the drawn position never overshoots the target cell.
			if(move_timer > 1)
				move_timer = 1;

			// Interpolates in map coordinates from the old cell toward the old cell plus the
			// offset, converts to world space and keeps the current Z.
			Vector2 pos = Level.Instance.GetWorldByMap(X + (move_timer * move_dx), Y + (move_timer * move_dy));
			tr.position = new Vector3(pos.x, pos.y, tr.position.z);

			if(move_timer >= 1)
			{
				int old_x = X;
				int old_y = Y;

				// When set by UpdateMove, the offsets are whole-cell differences between path
				// vertices, so the cast drops nothing.
				X += (int)move_dx;
				Y += (int)move_dy;

				move_timer = 0;
				is_moving = false;

				// The new cell is processed before the level advances a step, so objects on it are
				// triggered on arrival.
				CheckPlace();
				Level.Instance.Step();

				boots_step_counter++;
				//Boots fx
				if(boots_step_counter >= 2)
				{
					Level.PlaySound("boots_step_" + Random.Range(1, 3));
					boots_step_counter = 0;
				}

				// A footprint is placed on the cell just left, at floor depth, and rotated to face
				// the direction of travel.
				Vector3 step_pos = Level.Instance.GetWorldByMap(old_x, old_y);
				step_pos.z = Layers.Level_Floor;
				GameObject fx_obj = Level.Instance.CreateGameObject("Steps", step_pos);
				if(old_y == Y)
				{
					if(old_x < X)
					{
						fx_obj.transform.Rotate(new Vector3(0, 0, 0));  ////right
					}
					else
					{
						fx_obj.transform.Rotate(new Vector3(0, 0, 180));  ////left
					}
				}
				else
				{
					if(old_y < Y)
					{
						fx_obj.transform.Rotate(new Vector3(0, 0, -90));  ////down
					}
					else
					{
						fx_obj.transform.Rotate(new Vector3(0, 0, 90));  ////up
					}
				}
			}
			// Facing follows horizontal movement only; vertical moves keep the last facing.
			if(move_dx > 0)
				tr.localScale = new Vector3(1, 1, 1);
			else if(move_dx < 0)
				tr.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			// Idle and not on the target: take one path step toward it, but only while steps_left
			// is non-zero; a null vertex leaves the hero standing.
			if(X != move_target_x || Y != move_target_y)
			{
				if(Hud.Instance.steps_left != 0)
				{
					Vertex v = Level.Instance.GetPath(X, Y, move_target_x, move_target_y);
					if(v != null)
						Move(v.x - X, v.y - Y);
				}
			}
		}
	}

	public void SetActionPos(int x, int y)
	{
		action_x = x;
		action_y = y;
	}

	public bool CheckActionPos(int x, int y)
	{
		return (x == action_x && y == action_y);
	}

	public void SetMoveTarget(int i, int j)
	{
		move_target_x = i;
		move_target_y = j;

		boots_step_counter = 1;  ////Start quick step fx
	}

	/// <summary>
	/// Makes the target the current cell so UpdateMove starts no more steps; a move in progress is
	/// dropped without changing X and Y.
	/// </summary>
	public void Stop()
	{
		move_target_x = X;
		move_target_y = Y;

		boots_step_counter = 1;  ////Start quick step fx
		is_moving = false;
	}

	/// <summary>
	/// Starts a one-cell move by the given offset; UpdateMove animates it and commits the new X and
	/// Y when done.
	/// </summary>
	public void Move(float dx, float dy)
	{
		is_moving = true;
		move_timer = 0;
		move_dx = dx;
		move_dy = dy;
	}

	public bool IsMoving()
	{
		return is_moving;
	}

	public int GetMoveTargetI()
	{
		return move_target_x;
	}

	public int GetMoveTargetJ()
	{
		return move_target_y;
	}

	public void Play()
	{
		this.gameObject.SetActive(true);
	}

	///Base ability
	public void Respawn()
	{
		///Refresh hero
		Hud.Life = Hud.MaxLife;
		Hud.is_poisoned = false;
		Hud.Instance.Draw();

		///Set active
		this.gameObject.SetActive(true);

		///Fx
		Vector3 pos = Vector3.zero;
		// The effect is parented to the hero and placed at local (0, 0, -5).
		pos.z -= 5;
		GameObject fx_obj = Level.Instance.CreateGameObject("FxRespawn", pos);
		if(fx_obj != null)
		{
			fx_obj.transform.SetParent(this.transform);
			fx_obj.transform.localPosition = pos;
		}

		SoundManager.Instance.PlaySound("respawn");
	}

	///Hide
	public void Defeat()
	{
		// An inactive object gets no Update calls; the target is reset so the hero does not walk
		// on once reactivated.
		this.gameObject.SetActive(false);
		move_target_x = X;
		move_target_y = Y;

		SoundManager.Instance.PlaySound("game_over");
	}

	///Fx
	public void Show()
	{
		StartCoroutine(Showing());
	}

	public void Hide()
	{
		// Any positive value starts the fade in UpdateLevelObject; a tiny one makes it begin from
		// almost full opacity.
		hide_timer = 0.001f;
	}

	public override void SetPosition(int _x, int _y)  ///Needed because MoveTargetX, MoveTargetY
	{
		base.SetPosition(_x, _y);
		SetMoveTarget(_x, _y);
	}

	private IEnumerator Showing()
	{
		float _timer = 0;
		float _time = 0.75f;
		float t = 0;
		Vector3 base_scale = Vector3.one;
		// Facing is picked as in Init: mirrored only on the right edge column.
		if(X == 0)
		{
			base_scale = Vector3.one;
		}
		else if(X == Level.Instance.width - 1)
		{
			base_scale = new Vector3(-1, 1, 1);
		}
		while(_timer < _time)
		{
			_timer += Time.deltaTime;
			t = Mathf.Min(_timer / _time, 1);
			tr.localScale = base_scale * Easing.EaseOutBack(t, 0.5f, 0.5f, 1, 3);
			yield return null;
		}
	}

	//Healing
	public void StartHealing()
	{
		fx_healing_emission.enabled = true;
		// Invoke finds StopHealing by its name string and turns emission off after 0.61 s, so
		// renaming that method stops the call.
		Invoke("StopHealing", 0.61f);
	}

	public void StopHealing()
	{
		fx_healing_emission.enabled = false;
	}
}
