/*
 * Holds a single public level index, zero by default.
 */
using UnityEngine;

public class RoadLevelRoom : MonoBehaviour
{
    public int level_num = 0;
}
