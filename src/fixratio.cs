using UnityEngine;

public class fixratio : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		float targetaspect = 1.6f;
		float windowaspect = (float)Screen.height/(float)Screen.width;
		// Ratio is height over width. Example: an 800x1200 screen gives 1.6 / 1.5 = 1.067, so the
		// view is 1 / 1.067 = 0.9375 as wide and centred horizontally.
		float scaleheight = targetaspect / windowaspect;
		
		Camera camera = GetComponent<Camera>();
		
		
		if (scaleheight < 1.0f)
		{  
			Rect rect = camera.rect;
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			camera.rect = rect;
		}
		else // add pillarbox
		{
			float scalewidth = 1.0f / scaleheight;
			Rect rect = camera.rect;
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			camera.rect = rect;
		}

		
	}

}
