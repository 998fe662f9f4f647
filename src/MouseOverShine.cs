/*
 * Ramps the material's _Light value up to 1.7 while the cursor is over the object and back down to
 * 1, at 5 units per second.
 */
using UnityEngine;

public class MouseOverShine : MonoBehaviour {
	bool isMouseOver;
	float opacity=1;

	void OnMouseOver(){
		isMouseOver = true;
	}

	void OnMouseExit(){
		isMouseOver = false;
	}

	void Update () {
		if(isMouseOver){ 

			opacity+=Time.deltaTime*5;
			if(opacity>1.7f)opacity=1.7f;

		}else{ 

			opacity-=Time.deltaTime*5;
			if(opacity<1)
				opacity=1;

		}
		GetComponent<Renderer>().material.SetFloat("_Light",opacity);
	}
}
