/*
 * One clickable grid tile that stores its cell coordinates and passes clicks on it to the level.
 */
using UnityEngine;

public class RogueFloor : MonoBehaviour {

    public SpriteRenderer sprite;
    public int x;
    public int y;

	// Use this for initialization
	void Start () {
	
	}

    void OnMouseDown()
    {
        RogueLevel.instance.MouseDownFloor(x, y);
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
