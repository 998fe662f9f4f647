/*
 * Static wrappers that send Unity Analytics custom events, each carrying a single parameter: the
 * bonus bought or used, the level lost on, or the rubies purchase item id. Each call builds a
 * fresh one-entry dictionary.
 */
using UnityEngine.Analytics;
using System.Collections.Generic;

public class StatisticManager
{
	#region Метрики

	public static void BuyBonus(string bonus)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>() {
			{ "bonus", bonus}
		};
		Analytics.CustomEvent("event_buy_bonus", eventData);
	}

	public static void UseBonus(string bonus)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>() {
			{ "bonus", bonus}
		};
		Analytics.CustomEvent("event_use_bonus", eventData);
	}

	public static void DefeatOnLevel(int level)
	{
		// The level is sent as an int, while the other events send strings.
		Dictionary<string, object> eventData = new Dictionary<string, object>() {
			{ "level", level}
		};
		Analytics.CustomEvent("event_defeat_on_level", eventData);
	}

	public static void BuyRubies(string rubies_item_id)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>() {
			{ "rubies_item_id", rubies_item_id}
		};
		Analytics.CustomEvent("event_buy_rubies", eventData);
	}

	#endregion
}
