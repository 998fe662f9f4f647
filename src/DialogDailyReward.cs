/*
 * Builds a column of daily-reward floors and moves a hero figure along it to show the saved streak
 * count (reward_days_combo). Show creates the floors, marks the days already claimed and places
 * the hero on the last claimed floor. FinishShow then highlights today's floor and starts a
 * half-second walk to it. UpdateDialog advances that walk every frame through the start, finish
 * and timer fields that SetHeroMove sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogDailyReward : DialogBase
{
	[SerializeField] private GameObject hero;

	[SerializeField] private GameObject pref_daily_floor;
	[SerializeField] private GameObject core;

	/// <summary>
	/// Anchor objects in day order. Floors are added in the same order, so floor index inx stands
	/// for day inx + 1.
	/// </summary>
	[SerializeField] private List<GameObject> floors_pos = new List<GameObject>();
	private List<DailyFloor> daily_floors = new List<DailyFloor>();
	public static int day = 0;

	private float hero_move_timer;
	private float hero_move_time;
	private Vector3 hero_move_start = Vector3.zero;
	private Vector3 hero_move_finish = Vector3.zero;

	public override void Show()
	{
		base.Show();

		int cur_day_combo = Saver.Instance.vars.reward_days_combo;

		for (int inx = 0; inx < floors_pos.Count; inx ++)
		{
			Vector3 pos = floors_pos[inx].transform.position;
			GameObject daily_floor_go = Instantiate(pref_daily_floor, pos, Quaternion.identity) as GameObject;
			DailyFloor daily_floor = null;
			if (daily_floor_go) daily_floor = daily_floor_go.GetComponent<DailyFloor>();
			if (daily_floor)
			{
				daily_floors.Add(daily_floor);
				daily_floor.transform.SetParent(floors_pos[inx].transform);
				daily_floor.transform.localPosition = Vector3.zero;
			}
		}

		for (int inx = 0; inx < daily_floors.Count; inx ++)
		{
			daily_floors[inx].CreateDailyRewards(inx + 1);

			daily_floors[inx].CloseAllChests();
			// Days before the streak count are already claimed. With a streak of 2, floors 0 and 1
			// open their chests and show "1" and "2", and the other floors show no number.
			if (inx < cur_day_combo)
			{
				daily_floors[inx].OpenAllChests();
				daily_floors[inx].SetTxtDayN(1f, 1f, 1f, (inx + 1).ToString());
			}
			else
			{
				daily_floors[inx].SetTxtDayN(0, 0, 1f, string.Empty);
			}
		}

		// Start and finish are the same point, so this places the hero instead of moving it. With
		// a streak of 0, or one beyond the floor count, the hero goes on the first floor.
		if (cur_day_combo - 1 >= 0 && cur_day_combo - 1 < daily_floors.Count)
		{
			Vector3 start_pos = daily_floors[cur_day_combo - 1].hero_pos.transform.position;
			Vector3 finish_pos = daily_floors[cur_day_combo - 1].hero_pos.transform.position;
			SetHeroMove(start_pos, finish_pos, 0.1f);
		}
		else
		{
			if (daily_floors.Count > 0)
			{
				Vector3 start_pos = daily_floors[0].hero_pos.transform.position;
				Vector3 finish_pos = daily_floors[0].hero_pos.transform.position;
				SetHeroMove(start_pos, finish_pos, 0.1f);
			}
		}
	}
	protected override void FinishShow()
	{
		base.FinishShow();

		int cur_day_combo = Saver.Instance.vars.reward_days_combo;

		// The floor at the streak index is today's, so a streak of 2 highlights floor 2 with the
		// label "3".
		if (cur_day_combo >= 0 && cur_day_combo < daily_floors.Count)
		{
			daily_floors[cur_day_combo].SetFade(0.75f, 0, 1f);
			daily_floors[cur_day_combo].SetTxtDayN(0, 1f, 1f, (cur_day_combo + 1).ToString());
			daily_floors[cur_day_combo].ShowRewards(1f);

			if (cur_day_combo - 1 >= 0)
			{
				Vector3 start_pos = daily_floors[cur_day_combo - 1].hero_pos.transform.position;
				Vector3 finish_pos = daily_floors[cur_day_combo].hero_pos.transform.position;
				SetHeroMove(start_pos, finish_pos, 0.5f);
			}
		}
	}
	protected override void UpdateDialog()
	{
		base.UpdateDialog();

		UpdateHeroMove();
	}
	public void SetHeroMove(Vector3 st, Vector3 fn, float tm)
	{
		hero_move_start = st;
		hero_move_finish = fn;
		hero_move_time = tm;
		hero_move_timer = 0;
	}
	/// <summary>
	/// A time of zero or less means idle. The position is a straight-line blend clamped at the
	/// finish, so a 0.5 s move is halfway after 0.25 s. Reaching t = 1 zeroes the time, which stops
	/// further updates.
	/// </summary>
	private void UpdateHeroMove()
	{
		if (hero_move_time <= 0) return;

		hero_move_timer += Time.deltaTime;

		float t = hero_move_timer / hero_move_time;
		if (t > 1f) t = 1f;

		Vector3 new_pos = hero_move_start + (hero_move_finish - hero_move_start) * t;

		hero.transform.position = new_pos;

		if (t >= 1f) hero_move_time = 0;
	}

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);

		switch (btn_name)
		{
			case "btn_close": Close(); break;
		}
	}
}
