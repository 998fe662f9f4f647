/*
 * Plain data for one collection entry: a good id and its count, plus price ids and price counts in
 * two lists matched by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoCollection {
	
	public string good_id = string.Empty;
	public int good_count = 1;
	
	public List<string> prices_ids = new List<string>();	
	public List<int> prices_counts = new List<int>();
}
