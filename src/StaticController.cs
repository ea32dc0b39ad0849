using UnityEngine;
using System.Collections.Generic;

public class Dic
{
	public int Key;
	public int Value;

	public Dic(int K,int V)
	{
		Key = K;
		Value = V;
	}
}

public class DicNew
{
	public int Key;
	public int Value;
	
	public DicNew(int K,int V)
	{
		Key = K;
		Value = V;
	}
}

public class StaticController : MonoBehaviour
{

		public static float myScreenHeight = 326;//the height of the screen to which the game is designed
		public static float myScreenWidth = 204;//the width of the screen to which the game is designed
		public static int score;//is the score value of the current level

		//back button position
		public static float backX = 41;
		public static float backY = 1.5f;
		public static float backWidth = 19;
		public static float backHeight = 19;

		/// <summary>
		/// Stays empty until a level reports its result through LoadScoreScene.
		/// </summary>
		public static string previousLevel = string.Empty;//name of the previous level 
		public static bool winState;//is pased who not
		public static string category = string.Empty;//name of the category to which a test belongs
		public static float ballonSpeed = 2.5f;//speed of a level 1 ballon
		/// <summary>
		/// Checked on every GUI pass of the matching game; while true the level jumps straight to
		/// the score scene as a win.
		/// </summary>
		public static bool cheatCode = false;//for direct game over 
		public static List<int> CorrectList = null;
		public static List<int> IncorrectList = null;

		//is called when the control comes to the score scene or game over scene from one of the game scene/level scene
		public static void LoadScoreScene (bool state, string level, string Category, int score, Common.GameName PlayedGame)
		{
			// Stores the result in statics so the score scene can read it after the scene load
			// below; every field must be set before LoadLevel.
			winState = state;
			previousLevel = level;
			StaticController.score = score;
			category = Category;
			Common.CurrentGame = PlayedGame;
			// Loading the scene ends this one, so code after this call should not rely on the
			// current scene's objects.
			Application.LoadLevel ("ScoreScene");

		}
}
