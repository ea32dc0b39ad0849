/*
 * Sizes and places a panel on Start so that its top-left corner meets the screen's top-left corner
 * and its width spans 35.8 percent of the screen width.
 */
using UnityEngine;

public class ControlPanel : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		float defaultAspect = transform.localScale.x / transform.localScale.y;
		Vector3 leftAndTop = Camera.main.ScreenToWorldPoint(new Vector3( 0, Screen.height,0));
		float left=leftAndTop.x;
		float top=leftAndTop.y;
		
		//right border in world space
		leftAndTop = Camera.main.ScreenToWorldPoint(new Vector3( Screen.width*0.358f, 0,0));
		
		float right  = leftAndTop.x;
		
		Vector3 scale = transform.localScale;
		
		scale.x = Mathf.Abs(left - right);
		// The starting x/y ratio is kept: a starting scale of 4 by 2 gives an aspect of 2, so a
		// new width of 3 gives a height of 1.5.
		scale.y = scale.x / defaultAspect;
		
		transform.localScale = scale;
		
		
		// set world position 
		Vector3 pos = transform.position;
		// The position is treated as the center, so it sits half a scale inside the left and top
		// edges.
		pos.x = left + scale.x/2;
		pos.y = top - scale.y/2;
		transform.position = pos;
	}
}
