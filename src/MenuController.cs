/*
 * Main menu: two buttons open the Test and Master scenes, and a 4 by 2 grid of buttons starts the
 * eight games named in gameLevel. Before loading a game it resets the shared score, time,
 * achievement and answer lists. Escape quits the application.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	private float ratio;
	private float x = 30f;
	private float y = 30f;
	private float width = 150f;
	private float height = 40f;
	private float xx = 55f;
	private float yy = 125f;
	private float width1 = 100;
	private float height1 = 40;
	private float incyy = 15;
	private float incy = 55;
	private bool menu = false;
	private bool tutorial = false;
	/// <summary>
	/// Grid button i*2+j shows and loads entry i*2+j, so this order sets the layout.
	/// </summary>
	private string[] gameLevel = {"Ballon","Grid","Wizard2","Ladder2","Lemming","HotAirBalloon","Dynamite","Kite"};
	
	// Use this for initialization
	void Start () {
	
		// Scales the design layout to the real screen height; e.g. ratio 2, screen width 1000 and
		// design width 400 put x at 500 - 400 + 60 = 160, centring the design canvas.
		ratio = Screen.height/StaticController.myScreenHeight;
		x = Screen.width/2f-StaticController.myScreenWidth*ratio/2f+x*ratio;
		xx = Screen.width/2f-StaticController.myScreenWidth*ratio/2f+xx*ratio;
		y *= ratio;
		width*= ratio;
		incyy*= ratio;
		height *= ratio;
		incy *= ratio;
		width1*= ratio;
		height1*= ratio;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// On Android the back button arrives as Escape.
			Application.Quit();
		}
		
	}
	
	void OnGUI() {
	
		if (GUI.Button(Rectangle(.05f,.05f,.4f,.1f),"Test")) {
			Application.LoadLevel("Test");
		}
		
		if (GUI.Button(Rectangle(.55f,.05f,.4f,.1f),"Current / Mastered")) {
			Application.LoadLevel("Master");
		}
		
		for(int i=0;i <4; i++){
			for(int j=0; j< 2;j++){
				// Column j sits at 5% or 55% of the width, and rows at 25, 45, 65 and 85% of the
				// height; indices 0 to 7 cover all eight names.
				if (GUI.Button(Rectangle(.05f+j*.5f,.25f+i*.2f,.4f,.1f),gameLevel[i*2+j])) {
					// GridScore starts at 0, Grid at the hub's 120 s, and the answer lists and achievements
					// empty for every game launched from here.
					PlayerPrefs.SetInt("GridScore",0);
					Common.GridTime = 120;
					Common.AchievementName = string.Empty;
					StaticController.CorrectList = new System.Collections.Generic.List<int>();
					StaticController.IncorrectList = new System.Collections.Generic.List<int>();
					Application.LoadLevel(gameLevel[i*2+j]);
				}
			}
		}
	}
	private Rect Rectangle(float left, float top, float width, float height){
		float newLeft = left * Screen.width;
		float newTop = top * Screen.height;
		
		float newWidth = width * Screen.width;
		float newHeight = height * Screen.height;
		
		return new Rect(newLeft,newTop,newWidth, newHeight);
	}
}
