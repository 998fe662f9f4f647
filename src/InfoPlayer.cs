/*
 * Plain data holder with a numeric id, an exp count and a list of level strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoPlayer {
    public double id = 0;
    public int exp = 0;
    public List<string> levels = new List<string>();
}
