/*
 * Shows a scrollable list of the current lesson's words, each with its English text, French text
 * and the count from Common.CompleteCounter, or just the words whose count has reached 10. Start
 * loads the lesson named by the LessonNum preference (default "1") and fills the list through
 * LoadCurrent. The button at the bottom of OnGUI swaps the list between LoadCurrent and
 * LoadMaster. Update turns one-finger drags and flicks into changes of scrollPosition, and
 * DrawWindow draws numRows rows from the parallel arrays inside a scroll view that reads and
 * writes that same scrollPosition.
 */
using UnityEngine;

public class MasterScene : MonoBehaviour {
	
		/// <summary>
		/// Seconds a flick takes to slow linearly to a stop in Update.
		/// </summary>
		const float inertiaDuration = 0.75f;
		Vector2 rowSize = new Vector2(100, 100);
		
		// For tapping on rows
		int selected = -1;		
		
		// For scrolling
		Vector2 scrollPosition;
		float scrollVelocity;
		/// <summary>
		/// Time.time when the flicking touch ended; the inertia in Update is measured from here.
		/// </summary>
		float timeTouchPhaseEnded;
		string[] LessonEng;
		string[] LessonFrench;
		string[] ID;
		int[] Num;
		/// <summary>
		/// Row count for DrawWindow and TouchToRowIndex; each loader sets it together with the
		/// three arrays it indexes.
		/// </summary>
		int numRows = 1;
		/// <summary>
		/// Holds "Current" or "Master" and doubles as the toggle button's caption.
		/// </summary>
		string shownList = string.Empty;
		
		// Use this for initialization
		void Start () {
		Common.ReadXML(PlayerPrefs.GetString("LessonNum", "1"));
		LoadCurrent();
			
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
				// A new touch stops any flick that is still coasting.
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
					// Only a last-frame move of 10 pixels or more starts a flick; the speed is
					// pixels per second cut to an int, e.g. 30 px over 0.02 s gives 1500.
					if(Mathf.Abs(touch.deltaPosition.y) >= 10)
					{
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
				// t goes from 0 to 1 over inertiaDuration; 0.375 s after release t is 0.5, so the
				// frame moves at half the release speed.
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
		// Touch positions count up from the bottom of the screen, so the flip gives the distance
		// from the top, as GUI rows use.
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
		
		// Turns screen fractions into pixels; on an 800x1280 screen, (.3, .95, .4, .05) becomes x
		// 240, y 1216, 320 wide and 64 tall.
		return new Rect(newLeft,newTop,newWidth, newHeight);
	}
	
	void OnGUI(){
		if(GUI.Button(Rectangle(0f,0f,.3f,.05f),"Menu")){
			Application.LoadLevel("Menu");
		}
		
		GUI.BeginGroup(Rectangle(0f,.05f,1f,.9f));
		// The window's rect is relative to the group above; DrawWindow is called back to fill it.
		GUI.Window(0,Rectangle(.1f,.05f,.8f,.9f),DrawWindow, string.Empty);
		
		GUI.EndGroup();
		
		if(GUI.Button(Rectangle(.3f,.95f,.4f,.05f),shownList)){
			if(shownList == "Current"){
				LoadMaster();
			}else{
				LoadCurrent();
				
			}
		}
	
	}
	
	private void LoadCurrent()
	{
			LessonEng = Common.EnglishText();
			LessonFrench = Common.FrenchText();
			ID = Common.ImageID();
			// Num is sized from the image ID list, so numRows follows ID's length.
			Num = new int[ID.Length];
			
			numRows = Num.Length;
			for(int i=0;i < numRows; i++){
				// Words never answered read 0.
				Num[i] = Common.CompleteCounter(i);
			}
			
			shownList = "Current";
		
	}
	
	/// <summary>
	/// It counts first, then fills the fixed-size arrays; 10 or more counts as mastered, as on the
	/// score screen.
	/// </summary>
	private void LoadMaster()
	{
		int N = 0;
		for(int i=0; i < Common.XMLData.Count;i++){			
			if(Common.CompleteCounter(i) >= 10){
				N++;
			}
		}
			
			LessonEng = new string[N];
			LessonFrench = new string[N];
			numRows = N;
			
			Num = new int[N];
			N = 0;
			for(int i=0; i < Common.XMLData.Count;i++){			
			if(Common.CompleteCounter(i) >= 10){
				LessonEng[N] = Common.XMLData[i].English;
				LessonFrench[N] = Common.XMLData[i].French;
				// Mastered rows always show 10, not their actual count.
				Num[N] = 10;
				N++;
			}
		}
			
			
		shownList = "Master";
	
	}
	
	void DrawWindow(int WindowID){
		Rect inner = new Rect(0,0,100,(numRows)*Screen.height*.2f);
		// Rows are 15% of the screen height with 5% gaps between them; for 3 rows this is 0.45 +
		// 0.10 = 0.55 of the screen height.
		inner.height = numRows*Screen.height*.15f+(numRows-1)*Screen.height*.05f;
		Rect outter = Rectangle(0f,0f,1f,.9f);
		inner.y = outter.y;
		
		// Horizontal scroll is zeroed before each draw, so only the vertical offset carries over
		// between frames.
		scrollPosition.x = 0;
		
		scrollPosition = GUI.BeginScrollView(outter,scrollPosition,inner,false,false);
		
		for(int i=0; i < numRows;i++){				
			// Each row steps 20% of the screen height further down the scrolled content.
			GUI.BeginGroup(Rectangle(0f,0f+i*.2f,.8f,.15f));
			GUI.Label(Rectangle(.1f,0f,.8f,.05f),LessonEng[i]);
			GUI.Label(Rectangle(.1f,.05f,.8f,.05f),LessonFrench[i]);
			GUI.Label(Rectangle(.1f,.1f,.8f,.05f),Num[i].ToString());
			GUI.EndGroup();
		}
		
		GUI.EndScrollView();
	}
	

}
