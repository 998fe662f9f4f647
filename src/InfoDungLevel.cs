/*
 * Holds a level's name and serialized object string; new instances get a name from "Level 1" to
 * "Level 999".
 */
using UnityEngine;

public class InfoDungLevel {
    public string name = string.Empty;
    public string objects = string.Empty;

    public InfoDungLevel() {
        name = "Level " + Random.Range(1, 1000).ToString();
    }
}
