/*
 * Lists every word of the lesson chosen by the LessonNum preference (default "1") as a scrollable
 * row with English text, French text and an image, and plays the word's clip when its row is
 * tapped. Start fills the public parallel arrays from Common once. Update applies one-touch drags
 * and flick inertia to scrollPosition, and OnGUI hosts DrawWindow, which reads scrollPosition back
 * from the scroll view each frame.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	
		const float inertiaDuration = 0.75f;
		Vector2 rowSize = new Vector2(100, 100);
		
		// For tapping on rows
		int selected = -1;		
		
		// For scrolling
		Vector2 scrollPosition;
		float scrollVelocity;
		float timeTouchPhaseEnded;
		/// <summary>
		/// Set in Start from the lesson's entry count; DrawWindow indexes every array below up to
		/// it, so each must hold at least that many items.
		/// </summary>
		int numRows = 1;
		public string[] French;
		public string[] English;
		public string[] ID;
		public Texture[] Images;
		public AudioClip[] Clip;
		// Use this for initialization
		void Start () {
			// Must run before the Common getters below, which read the lesson it loads.
			Common.ReadXML(PlayerPrefs.GetString("LessonNum", "1"));
			numRows = Common.XMLData.Count;
			French = Common.FrenchText();
			English = Common.EnglishText();
			ID = Common.ImageID();
			Images = Common.Images();
			Clip = Common.Clips();
			
		}
		
	private void Update()
	{
		// Touch Input
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began)
			{
				selected = TouchToRowIndex(touch.position);
				scrollVelocity = 0;
			}
			else if (touch.phase == TouchPhase.Canceled)
			{
				selected = -1;
			}
			else if(touch.phase == TouchPhase.Moved)
			{
				selected = -1;
				scrollPosition += touch.deltaPosition;
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				if(selected > -1)
				{
					// Select Row
					Debug.Log("Player selected row " + selected);
				}
				else
				{
					if(Mathf.Abs(touch.deltaPosition.y) >= 10)
					{
					// Flick speed in pixels per second, cut to an int; moves under 10 pixels in
					// the last frame leave the earlier velocity as it was.
					scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
					}
					timeTouchPhaseEnded = Time.time;
				}
			}
		}
		else
		{
			selected = -1;
			
			if(scrollVelocity != 0)
			{
				// Speed falls linearly from the release value to zero over inertiaDuration, after
				// which scrolling stops.
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				scrollPosition.x += frameVelocity * Time.deltaTime;
				
				if(t >= 1)
				{
					scrollVelocity = 0;
				}
			}
		}
		
	}
	
	

	
	
	private int TouchToRowIndex(Vector2 touchPos)
	{
		// Flips the bottom-up touch coordinate so it counts from the top, as the GUI rows do.
		float y = Screen.height - touchPos.y;
		
		// Adjust for scroll position
		y += scrollPosition.y;
		
		// Find index
		int index = (int)(y/rowSize.y);

		// Adjust for bounds
		index = Mathf.Min(index, numRows - 1);
		
		return index;
	}
	
	private Rect Rectangle(float left, float top, float width, float height){
		float newLeft = left * Screen.width;
		float newTop = top * Screen.height;
		
		float newWidth = width * Screen.width;
		float newHeight = height * Screen.height;
		
		return new Rect(newLeft,newTop,newWidth, newHeight);
	}
	
	void OnGUI(){
		if(GUI.Button(Rectangle(0f,0f,.3f,.05f),"Menu")){
			Application.LoadLevel("Menu");
		}
		
		GUI.BeginGroup(Rectangle(0f,.05f,1f,.9f));
		GUI.Window(0,Rectangle(.1f,.05f,.8f,.9f),DrawWindow, string.Empty);
		
		GUI.EndGroup();
		
	
	}
	
	void DrawWindow(int WindowID){
		Rect inner = new Rect(0,0,100,(numRows)*Screen.height*.2f);
		// Content height is numRows rows of 15% plus the gaps of 5% between them, matching the 20%
		// row stride below.
		inner.height = numRows*Screen.height*.15f+(numRows-1)*Screen.height*.05f;
		Rect outter = Rectangle(0f,0f,1f,.9f);
		inner.y = outter.y;
		
		scrollPosition.x = 0;
		
		scrollPosition = GUI.BeginScrollView(outter,scrollPosition,inner,false,false);
		
		for(int i=0; i < numRows;i++){				
			GUI.BeginGroup(Rectangle(0f,0f+i*.2f,.8f,.15f));
			
			// A blank button covering the whole row takes the tap, since the labels and image
			// drawn over it do not take clicks. It plays Clip[i] through this object's
			// AudioSource, so one must be attached.
			if(GUI.Button(Rectangle(0f,0f,.8f,.15f),string.Empty)){
				audio.PlayOneShot(Clip[i]);
			}
			
			// English, French and the image fill columns at 0, 30 and 60% of the screen width,
			// each 20% wide.
			GUI.Label(Rectangle(.0f,0f,.2f,.15f),English[i]);
			GUI.Label(Rectangle(.3f,0f,.2f,.15f),French[i]);
			GUI.DrawTexture(Rectangle(.6f,0f,.2f,.15f),Images[i]);
			
			GUI.EndGroup();
		}
		
		GUI.EndScrollView();
	}

}
