/*
 * Declares GlobalTime as an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

public class GlobalTime : MonoBehaviour {
}
