/*
 * Runs the results scene after a game round. On start it awards XP for newly mastered lessons and
 * words, builds the per-word score card from the round's correct and incorrect answer lists,
 * updates the current game's high score, average and play count, reports achievements and
 * level-ups, and submits the score. The immediate-mode GUI draws up to five full-screen panels,
 * each gated by a bool and offset by a float; coroutines step that float by 0.05 every 0.015 s to
 * slide panels on or off screen. For free users an interstitial ad is requested and the GUI stays
 * disabled until an ad event enables it, while paid users get the GUI at once. Touch input in
 * Update moves the scrollPosition shared by the score card and mastery lists, with a linearly
 * decaying fling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

using Facebook;
using ChartboostSDK;

public class ScoreSceneController : MonoBehaviour {

	public GUIStyle	AddToFacebook;
	public GUIStyle	Continue;
	public GUIStyle	ScoreText;
	public GUIStyle	CongoText;
	public GUIStyle	DescText;
	
	public GUIStyle	m_styleNextButton;
	public GUIStyle	m_styleBackButton;
	public GUIStyle	m_styleTitleText;
	public GUIStyle	m_styleMasterTab;
	public GUIStyle	m_styleMenuLable;
	public GUIStyle	m_styleRecord;
	public GUIStyle	m_styleClose;

	public GUIStyle styleLevelUpText;
	public GUIStyle	Skip;
	public GUIStyle	ShareFB;

	public Texture	Back;
	public Texture	Logo;
	public Texture	HighScorePanel;
	public Texture	TitleBar;
	public Texture	Devider;
	public Texture	LessonBar;
	public Texture	DarkScreen;
	public Texture	ActiveTab;
	public Texture	EmptyBar;
	public Texture	FullBar;
	public Texture LevelUpTitle;
	public Texture InfoBar;
	public Texture DetailBar;
	public Texture Bee;
	
	public GameObject	cloud;
	public GUIText congratText;
	public GUIText scoreText;

	/// <summary>
	/// Panel offsets passed to Common.Rectangle as the group origin: the first three move panels
	/// sideways, l_fAchieve and l_fLevelUp move them vertically. The slide coroutines keep them
	/// between -1 and 1, with 0 as the resting position.
	/// </summary>
	float	l_fScoreScreen = 0f;
	float	l_fScoreCard = 0f;
	float	l_fMaster = 0f;
	float	l_fAchieve = 0f;
	float	l_fLevelUp;

	/// <summary>
	/// OnGUI draws a panel while its flag is set, so during a slide the outgoing and incoming
	/// panels are both true and both drawn.
	/// </summary>
	bool l_boolScoreScreen = false;
	bool l_boolScoreCard = false;
	bool l_boolMaster = false;
	bool l_boolAchieve = false;
	bool l_boolLevelUp = false;
	/// <summary>
	/// Drives GUI.enabled for every panel. Start sets it for paid users, and the interstitial
	/// load-failure, dismiss and close handlers set it for free users.
	/// </summary>
	bool l_boolIsGUI = false;
	
	/// <summary>
	/// Filled by UpdateScore and drawn by ScoreScreen.
	/// </summary>
	string l_strCongo, l_strNewHigh, l_strHighScore;
	string	LessonNumber;
	
	/// <summary>
	/// Shared by the ScoreCard and MasterLesson scroll views and by Update's touch code; both
	/// panels zero its x each frame, so only y scrolls.
	/// </summary>
	private Vector2 scrollPosition;
	/// <summary>
	/// Velocity in pixels per second, taken from the last touch frame. A non-zero value makes
	/// Update keep scrolling after release until the velocity decays.
	/// </summary>
	private float scrollVelocity = 0f;
	private const float inertiaDuration = 0.75f;
	private float timeTouchPhaseEnded;
	
	/// <summary>
	/// These four are rescaled only by Scalling; instanceX, minY and maxY set where CreateCloud
	/// spawns clouds.
	/// </summary>
	private float x = 75f;
	private float y = 250f;
	private float height = 25f;
	private float width = 60f;
	private string GameTitle;
	private float instanceX = -5f;
	private float minY = -2f;
	private float maxY = 3f;
	private string Score = string.Empty;
	
	/// <summary>
	/// rowSize.y is the row height, in pixels, that TouchToRowIndex divides by.
	/// </summary>
	private Vector2 rowSize = new Vector2(100,100);
	/// <summary>
	/// Row under a touch that has not moved, or -1 when there is none.
	/// </summary>
	private int selected = -1;
	private int numRows = 1;

	/// <summary>
	/// Parallel arrays, one entry per score card row, filled by GetInCorrect and read by ScoreCard.
	/// </summary>
	private string[] LessonEng;
	private string[] LessonFrench;
	private string[] ID;
	private string[] Num;
	private Texture2D[] Image;
	private AudioClip[] Clip;
	
	public List<int> Correct;
	private List<string> S;

	/// <summary>
	/// Selected tab in MasterLesson: true for Mastered, false for Unmastered.
	/// </summary>
	private bool Master = false;
	/// <summary>
	/// Parallel arrays for the mastery panel, rebuilt by LoadCurrent or LoadMaster. intNum holds
	/// each word's completion count from 0 to 10, which sets how much of the progress bar is
	/// filled.
	/// </summary>
	private string[] LessEng;
	private string[] LessFrench;
	private string[] LessID;
	private int[] intNum;
	private Texture2D[] LessImage;
	private AudioClip[] LessClip;
	private int LessRows;

	/// <summary>
	/// Asks for the email and publish_actions permissions. The result arrives later in
	/// LoginCallback, which posts the feed story when login succeeds.
	/// </summary>
	private void CallFBLogin() {
		Debug.Log("FB Login Call");
		FB.Login("email,publish_actions", LoginCallback);
		Debug.Log("FB Login Call Out");
	}
	
	/// <summary>
	/// Handles three outcomes: an error is logged, a result with no error but no login only logs
	/// the state, and a successful login posts the story.
	/// </summary>
	private void LoginCallback(FBResult result)
	{
		if (result.Error != null)
			Debug.Log("FB Login Error: " + result.Error);
		else if (!FB.IsLoggedIn)
			Debug.Log("FB Login Is LoggedIn:" + FB.IsLoggedIn.ToString());
		else
		{
			Debug.Log("FB Login Successful");
			
			// Posts the same story as ScoreScreen's share button does when the player is already
			// logged in: the game name and StaticController.score.
			FB.Feed(
				linkCaption: "Game: " + Common.CurrentGame.ToString(),
				picture: "https://fbcdn-photos-a-a.akamaihd.net/hphotos-ak-xap1/t39.2081-0/851537_693014344044147_1578456839_n.png",
				toId: "",
				link: "",
				linkName: "Learn French Free",
				callback: null,
				linkDescription: "I got " + StaticController.score
				);
		}
	}

	// Use this for initialization
	void Start () {

		// Only free users get a GameObject carrying the Chartboost component. OnEnable and
		// OnDisable also skip the ad events for paid users.
		if (!Common.IsPaid)	{
			GameObject go = new GameObject("Chartboost");
			go.AddComponent(typeof(Chartboost));
		}

		// Theme textures load from a colour folder under Resources and replace whatever the
		// inspector assigned. Logo loads from the language folder instead.
		Continue.normal.background  = Resources.Load("Textures/" + Common.ColorName + "/Continue", typeof(Texture2D)) as Texture2D;
		Back = Resources.Load("Textures/" + Common.ColorName + "/DarkScreen", typeof(Texture)) as Texture;
		LessonBar = Resources.Load("Textures/" + Common.ColorName + "/LessonBar", typeof(Texture)) as Texture;
		DarkScreen = Resources.Load("Textures/" + Common.ColorName + "/BackScreen", typeof(Texture)) as Texture;
		EmptyBar = Resources.Load("Textures/" + Common.ColorName + "/EmptyBar", typeof(Texture)) as Texture;
		Logo = Resources.Load("Textures/" + Common.LangName + "/Logo", typeof(Texture)) as Texture;

		// DescText takes the theme colour. A colour not listed here keeps the inspector colour.
		if (Common.MyColor == Common.GameColor.Blue) {
			DescText.normal.textColor = new Color(49f/255f, 127f/255f, 158f/255f, 1f);
		} else if (Common.MyColor == Common.GameColor.Brown) {
			DescText.normal.textColor = new Color(157f/255f, 127f/255f, 58f/255f, 1f);
		} else if (Common.MyColor == Common.GameColor.Green) {
			DescText.normal.textColor = new Color(84f/255f, 151f/255f, 64f/255f, 1f);
		} else if (Common.MyColor == Common.GameColor.Red) {
			DescText.normal.textColor = new Color(149f/255f, 60f/255f, 52f/255f, 1f);
		}
		
		LessonNumber = Common.CurrentLesson;
		
		// The score screen is the first panel and is drawn from the first OnGUI call on.
		l_boolScoreScreen = true;
		
		// All of this bookkeeping, including the XP added by GetSetWordLesson and
		// ProcessAchievement, runs before the SubmitScore coroutine is started.
		GetSetWordLesson();
		GetTitle();
		GetInCorrect ();
		UpdateScore();
		
		ProcessAchievement();

		StartCoroutine(Common.SubmitScore());

		// Free users start with the GUI disabled so the ad comes first. A Chartboost handler turns
		// the GUI on later.
		if (Common.IsPaid) {
			l_boolIsGUI = true;
		} else {
			Chartboost.showInterstitial(CBLocation.Default);
		}
	}

	#region Ad Related

	/// <summary>
	/// OnEnable runs before Start, but the Chartboost events are reached through the type name, so
	/// handlers can be added before the component exists. The subscriptions are removed in
	/// OnDisable.
	/// </summary>
	private void OnEnable()
	{
		if (Common.IsPaid) return;

		// Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
	}

	private void OnDisable()
	{
		if (Common.IsPaid) return;

		// Remove event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
	}

	/// <summary>
	/// A failed load, a dismiss and a close all unlock the GUI, so the results screen becomes
	/// usable whether or not an ad was shown.
	/// </summary>
	private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));

		l_boolIsGUI = true;
	}
	
	private void didDismissInterstitial(CBLocation location)
	{
		Debug.Log("didDismissInterstitial: " + location);

		l_boolIsGUI = true;
	}
	
	private void didCloseInterstitial(CBLocation location)
	{
		Debug.Log("didCloseInterstitial: " + location);

		l_boolIsGUI = true;
	}
	
	private void didClickInterstitial(CBLocation location)
	{
		Debug.Log("didClickInterstitial: " + location);
	}
	
	private void didCacheInterstitial(CBLocation location)
	{
		Debug.Log("didCacheInterstitial: " + location);
	}
	
	/// <summary>
	/// Returning true lets every interstitial request display.
	/// </summary>
	private bool shouldDisplayInterstitial(CBLocation location)
	{
		Debug.Log("shouldDisplayInterstitial: " + location);
		
		return true;
	}
	
	private void didDisplayInterstitial(CBLocation location)
	{
		Debug.Log("didDisplayInterstitial: " + location);
	}

	#endregion

	/// <summary>
	/// Compares the freshly computed mastered lessons and words with the lists stored in Common.
	/// Each lesson missing from MastLesson adds 100 XP, and each word whose Lesson and Word pair is
	/// missing from MastWord adds 50. Both lists are then replaced, so the same items are not
	/// rewarded on the next results screen. For example, stored lessons {1,2} and new lessons
	/// {1,2,3} add 100. An item that appears twice in a new list is rewarded twice.
	/// </summary>
	private void GetSetWordLesson() {
		List<int> lessons = Common.GetMasterLessons();
		List<WordClass> words = Common.GetMasterWords();

		foreach (int element in lessons) {
			if (!Common.MastLesson.Contains(element)) {
				Common.XPPoint += 100;
			}
		}
		
		foreach (WordClass element in words) {
			if (!Common.MastWord.Exists(w => w.Lesson == element.Lesson && w.Word == element.Word)) {
				Common.XPPoint += 50;
			}
		}

		Common.MastLesson = lessons;
		Common.MastWord = words;
	}

	/// <summary>
	/// Reads two counts from Common.MastersData. For each count above zero it reports a base
	/// achievement (0 or 10) plus only the highest tier reached.
	/// </summary>
	void ProcessAchievement() {
		int[] Points = Common.MastersData();
		
		// Tiers are 50 apart. For example, 275 reports 0 and 5, and 30 reports only 0 because it
		// is below the first tier.
		if (Points[0] > 0) {
			ReportAcheive(0);
			
			if (Points[0] >= 450) {
				ReportAcheive(9);
			} else if (Points[0] >= 400) {
				ReportAcheive(8);
			} else if (Points[0] >= 350) {
				ReportAcheive(7);
			} else if (Points[0] >= 300) {
				ReportAcheive(6);
			} else if (Points[0] >= 250) {
				ReportAcheive(5);
			} else if (Points[0] >= 200) {
				ReportAcheive(4);
			} else if (Points[0] >= 150) {
				ReportAcheive(3);
			} else if (Points[0] >= 100) {
				ReportAcheive(2);
			} else if (Points[0] >= 50) {
				ReportAcheive(1);
			}
		}


		// Tiers are 5 apart. For example, 12 reports 10 and 12, and 3 reports only 10.
		if (Points[1] > 0) {
			ReportAcheive(10);
			
			if (Points[1] >= 45) {
				ReportAcheive(19);
			} else if (Points[1] >= 40) {
				ReportAcheive(18);
			} else if (Points[1] >= 35) {
				ReportAcheive(17);
			} else if (Points[1] >= 30) {
				ReportAcheive(16);
			} else if (Points[1] >= 25) {
				ReportAcheive(15);
			} else if (Points[1] >= 20) {
				ReportAcheive(14);
			} else if (Points[1] >= 15) {
				ReportAcheive(13);
			} else if (Points[1] >= 10) {
				ReportAcheive(12);
			} else if (Points[1] >= 5) {
				ReportAcheive(11);
			}
		}
		
		// If any achievement was newly earned, its panel opens after half a second and the level
		// check waits for CloseAchievement. Otherwise the level-up panel opens directly when
		// CountLevel exceeds the stored Level, and the stored Level is raised to match.
		if (Common.AchievementName != string.Empty) {
			StartCoroutine(WaitForAchiev());
		} else {
			if (Common.CountLevel() > Common.Level) {
				Common.Level = Common.CountLevel ();
				StartCoroutine(OpenLevelUp());
			}
		}
	}

	IEnumerator WaitForAchiev() {
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(OpenAchievement());
	}

	/// <summary>
	/// Maps the current game to its display title. Any other game value leaves GameTitle unset.
	/// </summary>
	void GetTitle() {
		if (Common.CurrentGame == Common.GameName.Balloon) {
			GameTitle = "Balloon";
		}
		if (Common.CurrentGame == Common.GameName.Dynamite) {
			GameTitle = "Dynamite";
		}
		if (Common.CurrentGame == Common.GameName.Grid) {
			GameTitle = "Grid";
		}
		if (Common.CurrentGame == Common.GameName.HotAirBalloon) {
			GameTitle = "Hot Air Balloon";
		}
		if (Common.CurrentGame == Common.GameName.Kite) {
			GameTitle = "Kite";
		}
		if (Common.CurrentGame == Common.GameName.Ladder) {
			GameTitle = "Ladder";
		}
		if (Common.CurrentGame == Common.GameName.Lemming) {
			GameTitle = "Lemming";
		}
		if (Common.CurrentGame == Common.GameName.Wizzard) {
			GameTitle = "Wizard";
		}
	}


	/// <summary>
	/// Builds the score card rows. allCounts counts every appearance of a word id, correct or
	/// incorrect, while correctCounts counts only correct ones. Correct collects each distinct id once,
	/// in spite of its name.
	/// </summary>
	void GetInCorrect () {
		Correct = new List<int> ();
		S = new List<string> ();
		
		List<Dic> allCounts = new List<Dic> ();
		List<DicNew> correctCounts = new List<DicNew> ();

		// The first sighting of an id starts both counters at 1 and adds the id to Correct; later
		// sightings increment both counters. For example, CorrectList [5,5,7] gives totals {5:2,
		// 7:1} and correct counts {5:2, 7:1}.
		for (int i=0; i < StaticController.CorrectList.Count; i++) {
			if (!allCounts.Exists(x => x.Key == StaticController.CorrectList[i])) {
				allCounts.Add(new Dic(StaticController.CorrectList[i], 1));
				correctCounts.Add(new DicNew(StaticController.CorrectList[i], 1));
				Correct.Add(StaticController.CorrectList[i]);
			} else {
				foreach (Dic element in allCounts) {
					if (element.Key == StaticController.CorrectList[i]) {
						element.Value += 1;
					}
				}
				
				foreach (DicNew element in correctCounts) {
					if (element.Key == StaticController.CorrectList[i]) {
						element.Value += 1;
					}
				}
			}
		}

		// Incorrect answers add to the total count only, never to correctCounts.
		for (int i=0; i < StaticController.IncorrectList.Count; i++) {
			// An id first seen here still gets a row through Correct. Continuing the example,
			// IncorrectList [7,9] makes the totals {5:2, 7:2, 9:1}.
			if (!allCounts.Exists(x => x.Key == StaticController.IncorrectList[i])) {
				allCounts.Add(new Dic(StaticController.IncorrectList[i], 1));
				Correct.Add(StaticController.IncorrectList[i]);
			} else {
				foreach (Dic element in allCounts) {
					if (element.Key == StaticController.IncorrectList[i]) {
						element.Value += 1;
					}
				}
			}
		}
		
		// Debug output only.
		foreach(Dic element in allCounts) {
			print("All:\t" + element.Key + "\t" + element.Value);
		}
		
		foreach(DicNew element in correctCounts) {
			print("Correct:\t" + element.Key + "\t" + element.Value);
		}
		
		// Both Correct and allCounts hold one entry per distinct id, so every row array is sized to
		// that count.
		int rowCount = allCounts.Count;
		LessonEng  = new string[rowCount];
		LessonFrench  = new string[rowCount];
		ID = new string[rowCount];
		Num = new string[rowCount];
		Image = new Texture2D[rowCount];
		Clip = new AudioClip[rowCount];
		numRows = rowCount;

		// Correct is sorted and allCounts is bubble-sorted by key, so that allCounts[i] and Correct[i]
		// refer to the same id in the loop below.
		Correct.Sort();
		
		// Bubble sort: each pass swaps out-of-order neighbours, and allCounts.Count passes
		// guarantee ascending keys.
		for (int write = 0; write < allCounts.Count; write++) {
			for (int sort = 0; sort < allCounts.Count - 1; sort++) {
				if (allCounts[sort].Key > allCounts[sort + 1].Key)
				{
					Dic temp = allCounts[sort + 1];
					allCounts[sort + 1] = allCounts[sort];
					allCounts[sort] = temp;
				}
			}
		}
		
		bool Mastered = true;	
		
		// Each id is used directly as an index into Common.XMLData.
		for (int i=0; i<Correct.Count; i++) {
			LessonEng [i] = Common.XMLData [Correct [i]].English;
			LessonFrench [i] = Common.XMLData [Correct [i]].French;
			Image [i] = Common.XMLData [Correct [i]].Image;
			Clip [i] = Common.XMLData [Correct [i]].Audio;
			
			int KeyToSearch = allCounts [i].Key;
			
			// The row text is correct count over total count. In the example, id 7 shows "1/2" and
			// clears Mastered, while id 5 shows "2/2".
			if (correctCounts.Exists(x => x.Key == KeyToSearch)) {
				foreach (DicNew element in correctCounts) {
					if (element.Key == KeyToSearch) {
						int Value = element.Value;
						
						int DictionaryValue = ValueForKey (allCounts, Correct [i]);
						
						Num [i] = Value + "/" + DictionaryValue;

						if (Value < DictionaryValue) {
							Mastered = false;
						}
					}
				}
			} else {
				// An id answered only incorrectly has no correct counter, so it shows "0/total"
				// and clears Mastered.
				Num [i] = "0/" + ValueForKey (allCounts, Correct [i]);

				Mastered = false;
			}
		}
		
		// Mastered stays true only when no id had an incorrect answer, which includes the case
		// where both lists are empty.
		if (Mastered) {
			GetGameHotStreak ();
		}
	}
	
	void GetGameHotStreak () {
	}

	/// <summary>
	/// Each Common.LevelAchieve line is comma separated into a PlayerPrefs key, a number and a
	/// display name. The PlayerPrefs flag makes each achievement pay out once per device. The first
	/// report sets the flag, adds 50 XP and appends the name to AchievementName on its own line,
	/// and later reports of the same key do nothing.
	/// </summary>
	void ReportAcheive(int LineNum) {
		string l_strKey = Common.LevelAchieve[LineNum].Split(new char[]{ ',' })[0];
		string l_strNumber = Common.LevelAchieve[LineNum].Split(new char[]{ ',' })[1];
		string l_strAchieve = Common.LevelAchieve[LineNum].Split(new char[]{ ',' })[2];
		
		print (l_strKey + "   " + l_strNumber + "   " + l_strAchieve);
		
		if (PlayerPrefs.GetInt(l_strKey, 0) == 0) {
			PlayerPrefs.SetInt(l_strKey, 1);
			Common.XPPoint += 50;
			if (Common.AchievementName != string.Empty) {
				Common.AchievementName += "\n";
			}
			Common.AchievementName = Common.AchievementName + l_strAchieve;
			print (Common.AchievementName);
			Debug.Log("Acheivement : " + l_strNumber + " reported");
		}
	}
	
	/// <summary>
	/// Linear search that returns the Value of the first matching key, or -1 if the key is absent.
	/// GetInCorrect passes only ids that were added to allCounts.
	/// </summary>
	int ValueForKey(List<Dic> Dict, int Key) {
		foreach (Dic Element in Dict)	{
			if (Element.Key == Key) {
				return Element.Value;
			}
		}
		return -1;
	}

	void Update () {
		// Only a single touch is handled; no touch or several touches fall to the inertia branch.
		if (Input.touchCount == 1) {
			Touch touch = Input.touches[0];
			// A new touch picks the row under the finger and stops any fling still running.
			if (touch.phase == TouchPhase.Began) {
				selected = TouchToRowIndex(touch.position);
				scrollVelocity = 0f;
			} else if (touch.phase == TouchPhase.Canceled) {
				selected = -1;
			} else if (touch.phase == TouchPhase.Moved) {
				// Dragging cancels the tap and moves the list by the finger's movement this frame.
				selected = -1;
				scrollPosition += touch.deltaPosition;
			} else if (touch.phase == TouchPhase.Ended) {
				// A touch that ends without moving counts as a tap and is only logged.
				if (selected > -1) {
					Debug.Log("Player selected row " + selected);
				} else {
					// Velocity is this frame's movement divided by its duration, truncated to an
					// int; for example, 30 px over 0.02 s gives 1500. The horizontal test runs
					// second, so when both axes moved at least 10 px, the x velocity wins.
					if (Mathf.Abs(touch.deltaPosition.y) >= 10f)
						scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
					if (Mathf.Abs(touch.deltaPosition.x) >= 10f)
						scrollVelocity =  (int)(touch.deltaPosition.x / touch.deltaTime);
					timeTouchPhaseEnded = Time.time;
				}
			}
		} else {
			selected = -1;
			if (scrollVelocity != 0.0f) {
				// t runs from 0 at release. The velocity fades linearly to zero over
				// inertiaDuration (0.75 s), and the fling stops once t reaches 1.
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				// For example, 1500 px/s at 0.375 s after release gives t = 0.5 and 750 px/s. The
				// same value is applied to both axes, and the panels reset x.
				float frameVelocity = Mathf.Lerp(scrollVelocity , 0 , t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				scrollPosition.x += frameVelocity * Time.deltaTime; 
				if (t >= 1)
					scrollVelocity = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Converts the touch's bottom-up y to a top-down row using the scroll offset and rowSize.y.
	/// The result is capped at the last row.
	/// </summary>
	int TouchToRowIndex (Vector2 touchPos) {
		// Example: screen height 1000, touch y 700 and scroll 150 give 300 + 150 = 450, then 450 /
		// 100 gives row 4. With zero rows, the cap makes the result -1.
		float realPosition = Screen.height - touchPos.y;
		realPosition += scrollPosition.y;
		int row = (int)(realPosition / rowSize.y);

		// The mastery panel's row count is used while that panel is shown.
		if (l_boolMaster) {
			row = Mathf.Min(row, LessRows - 1);
		} else {
			row = Mathf.Min(row, numRows - 1);
		}

		return row;
	}

	/// <summary>
	/// Spawns a cloud at instanceX, at a random height between minY and maxY, every 1.5 s for as
	/// long as the coroutine runs.
	/// </summary>
	IEnumerator CreateCloud () {
		while (true) {
			Instantiate (cloud, new Vector3 (instanceX, UnityEngine.Random.Range (minY, maxY), cloud.transform.position.z), Quaternion.identity);
			yield return new WaitForSeconds (1.5f);
		}
	}

	/// <summary>
	/// Panels draw in a fixed order and later ones paint over earlier ones, so the achievement and
	/// level-up overlays cover the score screens.
	/// </summary>
	void OnGUI() {
		GUI.enabled = l_boolIsGUI;

		if (l_boolScoreScreen) {
			ScoreScreen();
		}

		if (l_boolScoreCard) {
			ScoreCard();
		}

		if (l_boolMaster) {
			MasterLesson();
		}
		
		if (l_boolAchieve) {
			DrawAcheivement();
		}
		
		if (l_boolLevelUp) {
			DrawLevelUp();
		}

		GUI.enabled = true;
	}

	void MasterLesson()	{
		// The whole panel slides horizontally by l_fMaster.
		GUI.BeginGroup(Common.Rectangle(l_fMaster, 0, 1f, 1f));

		GUI.DrawTexture(Common.Rectangle(0, 0, 1f, 1f), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1f, 0.07f), TitleBar);

		Rect l_Rect = Common.Rectangle(0, 0, 1f, 0.1f);
		l_Rect.width = l_Rect.height;
		// The close button is a square 10% of the screen height. It is centred in the 7% title bar
		// (0.035 is half of that) and sits at the right edge with a tenth of it past the screen.
		l_Rect.y = (Screen.height*0.035f) - l_Rect.height/2f;
		l_Rect.x = Screen.width - l_Rect.width * 0.9f;

		if (GUI.Button(l_Rect, "", m_styleClose)) {
			// Both close buttons leave the results scene by loading "Game".
			Application.LoadLevel("Game");
		}

		l_Rect = Common.Rectangle(0.02f, 0, 1f, 0.07f);
		l_Rect.width = l_Rect.height;

		if (GUI.Button(l_Rect, "", m_styleBackButton))
		{
			StartCoroutine(CloseMaster());
		}

		m_styleTitleText.fontSize = Screen.width/15;
		GUI.Label(Common.Rectangle(0, 0, 1f, 0.07f), "Lesson - " + LessonNumber, m_styleTitleText);

		#region Unmastered, Mastered, Tab

		// The unselected tab is darkened, and the ActiveTab marker is drawn beside the dividing
		// line on the selected side. The marker is 5/6 as high as it is wide and centred on y =
		// 0.105, the middle of the tab row.
		if (Master) {
			l_Rect = Common.Rectangle(0f, 0.07f, 0.5f, 0.07f);
			GUI.DrawTexture(l_Rect, DarkScreen);
			l_Rect = Common.Rectangle(0.52f, 0.105f, 0.06f, 0f);
			l_Rect.height = l_Rect.width * (5f/6f);
			l_Rect.y = l_Rect.y - l_Rect.height/2f;
			GUI.DrawTexture(l_Rect, ActiveTab);
		} else {
			l_Rect = Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f);
			GUI.DrawTexture(l_Rect, DarkScreen);
			l_Rect = Common.Rectangle(0.42f, 0.105f, 0.06f, 0f);
			l_Rect.height = l_Rect.width * (5f/6f);
			l_Rect.y = l_Rect.y - l_Rect.height/2f;
			GUI.DrawTexture(l_Rect, ActiveTab);

		}

		// Each tab click rebuilds the row arrays from the lesson data.
		if (GUI.Button(Common.Rectangle(0f, 0.07f, 0.5f, 0.07f), "", m_styleMasterTab))
		{
			Master = false;
			LoadCurrent();
		}

		if (GUI.Button(Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f), "", m_styleMasterTab))
		{
			Master = true;
			LoadMaster();
		}

		m_styleMasterTab.fontSize = Screen.width/15;
		GUI.Label(Common.Rectangle(0, 0.07f, 0.5f, 0.07f), "Unmastered", m_styleMasterTab);
		GUI.Label(Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f), "Mastered", m_styleMasterTab);

		#endregion

		GUI.DrawTexture(Common.Rectangle(0.05f, 0.16f, 0.9f, 0.005f), Devider);

		GUI.BeginGroup(Common.Rectangle(0, 0.17f, 1f, 0.785f));

		// Content height is LessRows × 15% of the screen, matching the 0.15 spacing of the row
		// groups below, so the view scrolls exactly to the last row.
		Rect scrollRect = new Rect(0, 0, 100, LessRows * Screen.height * 0.15f);
		Rect visibleRect = Common.Rectangle(0, 0, 2.1f, 0.785f);
		scrollRect.y = visibleRect.y;
		
		scrollPosition.x = 0;
		scrollPosition = GUI.BeginScrollView(visibleRect, scrollPosition, scrollRect, false, false);
		
		// Each row shows an image square, a button that plays the word's clip, the English and
		// French text and a progress bar.
		for (int i=0; i<LessRows; i++) {
			GUI.BeginGroup(Common.Rectangle(0.05f, 0.02f + (i*0.15f), 0.9f, 0.15f));

			l_Rect = Common.Rectangle(0, 0, 0.15f, 0);
			l_Rect.height = l_Rect.width;
			GUI.DrawTexture (l_Rect, LessImage[i]);
			
			Rect hit = Common.Rectangle(0.16f, 0, 0.74f, 0);
			hit.height = l_Rect.height;
			if (GUI.Button (hit, "", m_styleMenuLable)) {
				audio.PlayOneShot(LessClip[i]);
			}

			GUI.DrawTexture(hit, LessonBar);
			
			// The bar is placed from the full row height before hit is halved for the two text
			// lines: it starts 55% down the row and is a third of its height tall.
			l_Rect = Common.Rectangle(.6f, 0.06f, 0.27f, 0.05f);
			l_Rect.y  = hit.y + hit.height * 0.55f;
			l_Rect.height = hit.height/3f;
			hit.height /= 2f;

			m_styleMenuLable.fontSize = Screen.width/15;
			GUI.Label(hit, "\t" + LessEng [i], m_styleMenuLable);
			
			hit.y += hit.height;
			m_styleMenuLable.fontSize = Screen.width/25;
			GUI.Label(hit, "\t" + LessFrench [i], m_styleMenuLable);
			
			GUI.DrawTexture (l_Rect, EmptyBar);
			// The fill is scaled by intNum/10; for example, 4 fills 40% of the empty bar.
			l_Rect.width *= (intNum [i])/10f;
			GUI.DrawTexture (l_Rect, FullBar);
			
			GUI.EndGroup();
		}
		
		GUI.EndScrollView();
		GUI.EndGroup();

		GUI.DrawTexture(Common.Rectangle(0.05f, 0.96f, 0.9f, 0.005f), Devider);
		
		GUI.EndGroup();
	}

	/// <summary>
	/// Rereads the lesson XML named by the "LessonNum" preference, defaulting to "1". The first
	/// pass counts words with a completion count below 10 to size the arrays, and the second pass
	/// fills them. Both passes call CompleteCounter, so it must return the same values in each for
	/// the indices to stay in range. Negative counts show an empty bar.
	/// </summary>
	void LoadCurrent() {
		Common.ReadXML(PlayerPrefs.GetString("LessonNum", "1"));

		int counter = 0;
		for (int i=0; i<Common.XMLData.Count; i++) {
			if (Common.CompleteCounter(i) < 10) {
				counter++;
			}
		}

		LessEng = new string[counter];
		LessFrench = new string[counter];
		LessImage = new Texture2D[counter];
		LessClip = new AudioClip[counter];
		LessRows = counter;
		intNum = new int[counter];

		counter = 0;
		for (int i=0; i<Common.XMLData.Count; i++) {
			int count = Common.CompleteCounter(i);
			if (count < 10) {
				DataClass x = Common.XMLData[i];

				LessEng[counter] = x.English;
				LessFrench[counter] = x.French;
				LessImage[counter] = x.Image;
				LessClip[counter] = x.Audio;
				intNum[counter] = (count < 0)?0:count;

				counter++;
			}
		}
		Master = false;
	}

	/// <summary>
	/// Uses XMLData as it is currently loaded, without rereading it. The words with a count of 10
	/// or more are listed, and each shows a full bar.
	/// </summary>
	void LoadMaster() {
		int counter = 0;

		for (int i=0; i<Common.XMLData.Count; i++) {
			if (Common.CompleteCounter(i) >= 10) {
				counter++;
			}
		}
		
		LessEng = new string[counter];
		LessFrench = new string[counter];
		LessImage = new Texture2D[counter];
		LessClip = new AudioClip[counter];
		LessRows = counter;
		intNum = new int[counter];
		
		counter = 0;
		for (int i=0; i<Common.XMLData.Count; i++) {
			if (Common.CompleteCounter(i) >= 10) {
				DataClass x = Common.XMLData[i];
				
				LessEng[counter] = x.English;
				LessFrench[counter] = x.French;
				LessImage[counter] = x.Image;
				LessClip[counter] = x.Audio;
				intNum[counter] = 10;
				
				counter++;
			}
		}
		Master = true;
	}

	/// <summary>
	/// Same row layout as MasterLesson, but the close button is on the left and the next button on
	/// the right. Each row adds a correct/total label.
	/// </summary>
	void ScoreCard() {
		GUI.BeginGroup(Common.Rectangle(l_fScoreCard, 0, 1f, 1f));

		GUI.DrawTexture(Common.Rectangle(0, 0, 1f, 1f), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1f, 0.07f), TitleBar);

		Rect l_Rect = Common.Rectangle(0f, 0f, 1f, 0.1f);
		l_Rect.width = l_Rect.height;
		l_Rect.y = (Screen.height*0.035f) - l_Rect.height/2f;

		if (GUI.Button(l_Rect, "", m_styleClose)) {
			Application.LoadLevel("Game");
		}

		l_Rect = Common.Rectangle(0.02f, 0f, 1f, 0.07f);
		l_Rect.width = l_Rect.height;
		// Mirrors the 0.02 left margin so the next button sits at the right edge.
		l_Rect.x = Screen.width - (l_Rect.x + l_Rect.width);

		if (GUI.Button(l_Rect, "", m_styleNextButton))
		{
			// Slides the score card off to the left while the mastery panel comes in from the
			// right.
			StartCoroutine(OpenMaster());
		}

		m_styleTitleText.fontSize = Screen.width/15;
		GUI.Label(Common.Rectangle(0, 0, 1f, 0.07f), "Lesson - " + LessonNumber, m_styleTitleText);

		m_styleMasterTab.fontSize = Screen.width/13;
		GUI.Label(Common.Rectangle(0, 0.07f, 1f, 0.07f), GameTitle, m_styleMasterTab);
		
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.16f, 0.9f, 0.005f), Devider);
		
		GUI.BeginGroup(Common.Rectangle(0, 0.17f, 1f, 0.785f));

		Rect scrollRect = new Rect(0, 0, 100, numRows * Screen.height * 0.15f);
		Rect visibleRect = Common.Rectangle(0, 0, 2.1f, 0.785f);
		scrollRect.y = visibleRect.y;
		
		scrollPosition.x = 0;
		scrollPosition = GUI.BeginScrollView(visibleRect, scrollPosition, scrollRect, false, false);
		
		for (int i=0; i<numRows; i++) {
			GUI.BeginGroup(Common.Rectangle(0.05f, 0.02f + (i*0.15f), 0.9f, 0.15f));
			
			l_Rect = Common.Rectangle(0, 0, 0.15f, 0);
			l_Rect.height = l_Rect.width;
			GUI.DrawTexture (l_Rect, Image [i]);
			
			Rect hit = Common.Rectangle(0.16f, 0, 0.74f, 0);
			hit.height = l_Rect.height;
			if (GUI.Button (hit, "", m_styleMenuLable)) {
				audio.PlayOneShot(Clip[i]);
			}

			GUI.DrawTexture(hit, LessonBar);
			
			m_styleRecord.fontSize = Screen.width/15;
			// The count label is drawn in a rect narrowed to 95% width, and the text labels below
			// reuse that narrowed width.
			hit.width = hit.width * 0.95f;
			GUI.Label(hit, Num[i], m_styleRecord);
			
			l_Rect = Common.Rectangle(.6f, 0.06f, 0.27f, 0.05f);
			l_Rect.y  = hit.y + hit.height * 0.55f;
			l_Rect.height = hit.height/3f;
			hit.height /= 2f;

			
			m_styleMenuLable.fontSize = Screen.width/15;
			GUI.Label(hit, "\t" + LessonEng [i], m_styleMenuLable);
			
			hit.y += hit.height;
			m_styleMenuLable.fontSize = Screen.width/25;
			GUI.Label(hit, "\t" + LessonFrench [i], m_styleMenuLable);
			
			GUI.EndGroup();
		}
		
		GUI.EndScrollView();
		GUI.EndGroup();
		
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.96f, 0.9f, 0.005f), Devider);
		
		GUI.EndGroup();
	}
		
	/// <summary>
	/// Lays out the logo, the high-score panel with the score drawn over it, the congratulation and
	/// description lines, and the share and continue buttons. Sizes are fractions of the screen,
	/// with fixed aspect ratios for the panel (2.25:1), the share button (5:1) and the continue
	/// button (4.5:1).
	/// </summary>
	void ScoreScreen () {
		GUI.BeginGroup(Common.Rectangle(l_fScoreScreen, 0, 1f, 1f));
		
		GUI.DrawTexture(Common.Rectangle(0, 0, 1f, 1f), Back);

		Rect l_Rect = Common.Rectangle(0.02f, 0, 0.17f, 0);
		l_Rect.y = l_Rect.x;
		l_Rect.height = l_Rect.width;
		GUI.DrawTexture(l_Rect, Logo);
		
		l_Rect = Common.Rectangle(0, 0.25f, 0f, 0.12f);
		l_Rect.width = l_Rect.height * 2.25f;
		l_Rect.x = Screen.width/2 - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, HighScorePanel);

		l_Rect.height = Screen.height * 0.11f;
		l_Rect.y = Screen.height * 0.27f;
		ScoreText.fontSize = Screen.width/10;
		GUI.Label(l_Rect, l_strHighScore, ScoreText);
			
		l_Rect = Common.Rectangle(0, 0.4f, 1f, 0.1f);
		CongoText.fontSize = Screen.width/13;
		GUI.Label(l_Rect, l_strCongo, CongoText);

		l_Rect = Common.Rectangle(0, 0.45f, 1f, 0.1f);
		DescText.fontSize = Screen.width/20;
		GUI.Label(l_Rect, l_strNewHigh, DescText);

		l_Rect = Common.Rectangle(0, 0.68f, 1f, 0.07f);
		l_Rect.width = l_Rect.height * 5f;
		l_Rect.x = Screen.width/2 - l_Rect.width/2f;

		// A logged-in player posts straight away. Otherwise login runs first, and LoginCallback
		// posts once it succeeds.
		if (GUI.Button(l_Rect, "", AddToFacebook)) {
			if (FB.IsLoggedIn) {
				FB.Feed(
					linkCaption: "Game: " + Common.CurrentGame.ToString(),
					picture: "https://fbcdn-photos-a-a.akamaihd.net/hphotos-ak-xap1/t39.2081-0/851537_693014344044147_1578456839_n.png",
					toId: "",
					link: "",
					linkName: "Learn French Free",
					callback: null,
					linkDescription: "I got " + StaticController.score
					);
			} else {
				CallFBLogin();
			}
		}

		l_Rect = Common.Rectangle(0, 0.8f, 1f, 0.09f);
		l_Rect.width = l_Rect.height * 4.5f;
		l_Rect.x = Screen.width/2 - l_Rect.width/2f;


		if (GUI.Button(l_Rect, "", Continue))
		{
			// Slides the score card in from the right while the score screen moves off to the
			// left.
			StartCoroutine(OpenScore());
		}
		
		GUI.EndGroup();
	}

	/// <summary>
	/// The overlay slides vertically by l_fLevelUp. The one styleLevelUpText style is reconfigured
	/// (colour, wrap and size) before each label, because every label here and in DrawAcheivement
	/// shares it.
	/// </summary>
	void DrawLevelUp() {
		GUI.BeginGroup(Common.Rectangle(0, l_fLevelUp, 1f, 1f));
		
		Rect l_Rect = Common.Rectangle(0, 0, 1f, 1f);
		GUI.DrawTexture(l_Rect, DarkScreen);
		
		l_Rect = Common.Rectangle(0, 0, 1f, 0.07f);
		GUI.DrawTexture(l_Rect, TitleBar);
		
		Rect l_RectClose = Common.Rectangle(0, 0, 1f, 0.1f);
		l_RectClose.width = l_RectClose.height;
		l_RectClose.y = (Screen.height*0.035f) - l_RectClose.height/2f;
		
		if (GUI.Button(l_RectClose, "", m_styleClose)) {
			StartCoroutine(CloseLevelUp());
		}
		
		styleLevelUpText.normal.textColor = new Color(202f/255f,238f/255f,0, 1f);
		styleLevelUpText.wordWrap = false;
		styleLevelUpText.fontSize = Screen.width/15;
		l_Rect = Common.Rectangle(0, 0, 1, 0.07f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.Label(l_Rect, "Level Up", styleLevelUpText);
		
		l_Rect = Common.Rectangle(0f, 0.09f, 0.58f, 0.1f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, LevelUpTitle);
		
		
		styleLevelUpText.normal.textColor = new Color(49f/255f, 128f/255f, 159f/255f, 1f);
		styleLevelUpText.wordWrap = false;
		styleLevelUpText.fontSize = Screen.width/10;
		l_Rect = Common.Rectangle(0.5f, 0.115f, 0.1f, 0.05f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.Label(l_Rect, "Level Up", styleLevelUpText);
		
		l_Rect = Common.Rectangle(0, 0.21f, 0.95f, 0.005f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, Devider);
		
		l_Rect = Common.Rectangle(0, 0.33f, 0.45f, 0.3f);
		GUI.DrawTexture(l_Rect, Bee);
		
		l_Rect = Common.Rectangle(0.3f, 0.29f, 0.68f, 0.18f);
		GUI.DrawTexture(l_Rect, InfoBar);
		
		styleLevelUpText.normal.textColor = new Color(1,242f/255f,0, 1f);
		styleLevelUpText.fontSize = Screen.width/13;
		styleLevelUpText.wordWrap = true;
		l_Rect = Common.Rectangle(0.39f, 0.29f, 0.56f, 0.1f);
		GUI.Label(l_Rect, "Congratulations!", styleLevelUpText);
		
		styleLevelUpText.normal.textColor = new Color(0,0,0, 1f);
		styleLevelUpText.fontSize = Screen.width/20;
		styleLevelUpText.wordWrap = true;
		l_Rect = Common.Rectangle(0.39f, 0.37f, 0.56f, 0.08f);
		// The same Common.Level value appears as the unlocked lesson and, below, as the level
		// number.
		GUI.Label(l_Rect, "You Unlock Lesson " + Common.Level.ToString(), styleLevelUpText);
		
		l_Rect = Common.Rectangle(0, 0.63f, 0.9f, 0.15f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, DetailBar);
		
		styleLevelUpText.normal.textColor = new Color(189f/255f,0,0, 1f);
		styleLevelUpText.fontSize = Screen.width/10;
		l_Rect = Common.Rectangle(0.1f, 0.63f, 0.8f, 0.15f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.Label(l_Rect, "Level " + Common.Level.ToString(), styleLevelUpText);
		
		l_Rect = Common.Rectangle(0.2f, 0.9f, 0.3f, 0.047f);
		
		// Skip and the close button both run CloseLevelUp.
		if (GUI.Button(l_Rect, "", Skip)) {
			StartCoroutine(CloseLevelUp());
		}
		
		l_Rect = Common.Rectangle(0.58f, 0.9f, 0.3f, 0.047f);
		
		// Sharing goes through CallFBLogin, which logs in even when already logged in and posts
		// from LoginCallback.
		if (GUI.Button(l_Rect, "", ShareFB)) {
			CallFBLogin();
		}
		
		l_Rect = Common.Rectangle(0, 0.85f, 0.95f, 0.005f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, Devider);
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Same layout as DrawLevelUp, sliding vertically by l_fAchieve. The detail bar shows the newly
	/// earned achievement names from Common.AchievementName, one per line.
	/// </summary>
	void DrawAcheivement() {
		GUI.BeginGroup(Common.Rectangle(0, l_fAchieve, 1f, 1f));
		
		Rect l_Rect = Common.Rectangle(0, 0, 1f, 1f);
		GUI.DrawTexture(l_Rect, DarkScreen);
		
		l_Rect = Common.Rectangle(0, 0, 1f, 0.07f);
		GUI.DrawTexture(l_Rect, TitleBar);
		
		Rect l_RectClose = Common.Rectangle(0, 0, 1f, 0.1f);
		l_RectClose.width = l_RectClose.height;
		l_RectClose.y = (Screen.height*0.035f) - l_RectClose.height/2f;
		
		if (GUI.Button(l_RectClose, "", m_styleClose)) {
			StartCoroutine(CloseAchievement());
		}
		
		styleLevelUpText.normal.textColor = new Color(202f/255f,238f/255f,0, 1f);
		styleLevelUpText.wordWrap = false;
		styleLevelUpText.fontSize = Screen.width/15;
		l_Rect = Common.Rectangle(0, 0, 1, 0.07f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.Label(l_Rect, "Achievement", styleLevelUpText);
		
		l_Rect = Common.Rectangle(0f, 0.09f, 0.58f, 0.1f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, LevelUpTitle);
		
		
		styleLevelUpText.normal.textColor = new Color(49f/255f, 128f/255f, 159f/255f, 1f);
		styleLevelUpText.wordWrap = false;
		styleLevelUpText.fontSize = Screen.width/10;
		l_Rect = Common.Rectangle(0.5f, 0.115f, 0.1f, 0.05f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.Label(l_Rect, "Achievement", styleLevelUpText);
		
		l_Rect = Common.Rectangle(0, 0.21f, 0.95f, 0.005f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, Devider);
		
		l_Rect = Common.Rectangle(0, 0.33f, 0.45f, 0.3f);
		GUI.DrawTexture(l_Rect, Bee);
		
		l_Rect = Common.Rectangle(0.3f, 0.29f, 0.68f, 0.18f);
		GUI.DrawTexture(l_Rect, InfoBar);
		
		styleLevelUpText.normal.textColor = new Color(1,242f/255f,0, 1f);
		styleLevelUpText.fontSize = Screen.width/13;
		styleLevelUpText.wordWrap = true;
		l_Rect = Common.Rectangle(0.39f, 0.29f, 0.56f, 0.1f);
		GUI.Label(l_Rect, "Congratulations!", styleLevelUpText);
		
		styleLevelUpText.normal.textColor = new Color(0,0,0, 1f);
		styleLevelUpText.fontSize = Screen.width/20;
		styleLevelUpText.wordWrap = true;
		l_Rect = Common.Rectangle(0.39f, 0.37f, 0.56f, 0.08f);
		GUI.Label(l_Rect, "You Achieved below Achievements", styleLevelUpText);
		
		l_Rect = Common.Rectangle(0, 0.63f, 0.9f, 0.15f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, DetailBar);
		
		styleLevelUpText.normal.textColor = new Color(189f/255f,0,0, 1f);
		styleLevelUpText.fontSize = Screen.width/20;
		l_Rect = Common.Rectangle(0.1f, 0.63f, 0.8f, 0.15f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.Label(l_Rect, Common.AchievementName, styleLevelUpText);
		
		l_Rect = Common.Rectangle(0.2f, 0.9f, 0.3f, 0.047f);
		
		if (GUI.Button(l_Rect, "", Skip)) {
			StartCoroutine(CloseAchievement());
		}
		
		l_Rect = Common.Rectangle(0.58f, 0.9f, 0.3f, 0.047f);
		
		if (GUI.Button(l_Rect, "", ShareFB)) {
			CallFBLogin();
		}
		
		l_Rect = Common.Rectangle(0, 0.85f, 0.95f, 0.005f);
		l_Rect.x = (Screen.width/2) - l_Rect.width/2f;
		GUI.DrawTexture(l_Rect, Devider);
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Drops the overlay in from one screen above: -1 rises by 0.05 every 0.015 s, about 20 steps.
	/// It is then snapped to 0 to remove float drift, and the score screen is hidden only once it
	/// is covered.
	/// </summary>
	IEnumerator OpenLevelUp() {
		scoreText.audio.Play();
		l_boolLevelUp = true;
		l_fLevelUp = -1f;
		
		while (l_fLevelUp < 0f) {
			yield return new WaitForSeconds(0.015f);
			
			l_fLevelUp += 0.05f;
		}
		
		l_fLevelUp = 0f;
		l_boolScoreScreen = false;
	}
	
	/// <summary>
	/// The score screen is shown again first so it is visible beneath the overlay as it slides back
	/// up. The flag is cleared once the overlay is off screen.
	/// </summary>
	IEnumerator CloseLevelUp() {
		l_boolScoreScreen = true;
		l_fLevelUp = 0f;
		
		while (l_fLevelUp > -1f) {
			yield return new WaitForSeconds(0.015f);
			
			l_fLevelUp -= 0.05f;
		}
		l_boolLevelUp = false;
	}
	
	/// <summary>
	/// Slides the overlay up from one screen below, then hides the covered score screen.
	/// </summary>
	IEnumerator OpenAchievement() {
		scoreText.audio.Play();
		l_boolAchieve = true;
		l_fAchieve = 1f;
		
		while (l_fAchieve > 0f) {
			yield return new WaitForSeconds(0.015f);
			
			l_fAchieve -= 0.05f;
		}
		l_fAchieve = 0f;
		l_boolScoreScreen = false;
	}
	
	/// <summary>
	/// The level check deferred by ProcessAchievement runs here. On a level-up the score screen
	/// stays hidden and the level-up panel drops in while this panel slides away downward;
	/// otherwise the score screen returns.
	/// </summary>
	IEnumerator CloseAchievement() {
		if (Common.CountLevel() > Common.Level) {
			Common.Level = Common.CountLevel ();
			StartCoroutine (OpenLevelUp ());
		} else {
			l_boolScoreScreen = true;
		}
		l_fAchieve = 0f;
		
		while (l_fAchieve < 1f) {
			yield return new WaitForSeconds(0.015f);
			
			l_fAchieve += 0.05f;
		}
		l_boolAchieve = false;
	}
	
	/// <summary>
	/// Only l_fScoreCard controls the loop. l_fScoreScreen moves by the same steps, ending near -1,
	/// and is not snapped.
	/// </summary>
	IEnumerator OpenScore() {
		l_fScoreCard = 1f;
		l_boolScoreCard = true;

		while (l_fScoreCard > 0f) {
			yield return new WaitForSeconds(0.015f);

			l_fScoreCard -= 0.05f;
			l_fScoreScreen -= 0.05f;
		}

		l_fScoreCard = 0f;
		l_boolScoreScreen = false;
	}

	/// <summary>
	/// Reverses OpenMaster: the score card returns from -1 to 0 while the mastery panel leaves to
	/// the right, then both are snapped to their end values.
	/// </summary>
	IEnumerator CloseMaster() {
		l_fScoreCard = -1f;
		l_fMaster = 0f;
		l_boolScoreCard = true;
		
		while (l_fMaster < 1f) {
			yield return new WaitForSeconds(0.015f);
			
			l_fScoreCard += 0.05f;
			l_fMaster += 0.05f;
		}
		
		l_fScoreCard = 0f;
		l_fMaster = 1f;
		l_boolMaster = false;
	}

	/// <summary>
	/// LoadCurrent fills the Unmastered rows before the first frame of the slide draws them.
	/// </summary>
	IEnumerator OpenMaster() {
		l_fScoreCard = 0f;
		l_fMaster = 1f;
		l_boolMaster = true;
		LoadCurrent ();
		
		while (l_fMaster > 0f) {
			yield return new WaitForSeconds(0.015f);
			
			l_fScoreCard -= 0.05f;
			l_fMaster -= 0.05f;
		}
		
		l_fScoreCard = -1f;
		l_fMaster = 0f;
		l_boolScoreCard = false;
	}

	/// <summary>
	/// Sets the GUIText to a win or game-over message from StaticController.winState.
	/// </summary>
	void UpdateCongrat () {
		if (StaticController.winState) {
			congratText.text = "Congratulations!";
		} else {
			congratText.text = "Game Over";
		}
	}
		
	/// <summary>
	/// Picks the current game's array from Common. UpdateScore reads it as high score, average and
	/// play count at indices 0, 1 and 2, and writes its results back into it. A game not listed
	/// returns null.
	/// </summary>
	int[] GetGameArray() {
		if (Common.CurrentGame == Common.GameName.Balloon) {
			return Common.Game1;
		} else if (Common.CurrentGame == Common.GameName.Dynamite) {
			return Common.Game2;
		} else if (Common.CurrentGame == Common.GameName.Grid) {
			return Common.Game3;
		} else if (Common.CurrentGame == Common.GameName.HotAirBalloon) {
			return Common.Game4;
		} else if (Common.CurrentGame == Common.GameName.Kite) {
			return Common.Game5;
		} else if (Common.CurrentGame == Common.GameName.Ladder) {
			return Common.Game6;
		} else if (Common.CurrentGame == Common.GameName.Lemming) {
			return Common.Game7;
		} else if (Common.CurrentGame == Common.GameName.Wizzard) {
			return Common.Game8;
		}
		
		return null;
	}

	void UpdateScore() {
		int[] l_array = GetGameArray();
		print(l_array.Length);
		int l_intHigh = l_array[0];
		int l_intAverage = l_array[1];
		int l_intTotal = l_array[2];

		print (l_intHigh + "\t" + l_intAverage + "\t" + l_intTotal);

		// The play count is incremented before the average is recomputed. For example, with an
		// average of 10 over 2 plays and a score of 40: the count becomes 3, the sum is 10*2+40 =
		// 60 and the new average is 60/3 = 20, using integer division.
		l_intTotal += 1;

		// Only a strictly higher score counts as a new high score; a tie shows "YOUR SCORE".
		if (StaticController.score > l_intHigh) {
			l_strCongo = "CONGRATULATIONS";
			l_strNewHigh = "YOU RECEIVED NEW HIGH SCORE";
			l_strHighScore = StaticController.score.ToString();
			l_array [0] = StaticController.score;
		} else {
			l_strHighScore = l_array[0].ToString();
			l_strCongo = "YOUR SCORE: " + StaticController.score.ToString();
			l_strNewHigh = string.Empty;
		}

		int l_intTotalScore = (l_intAverage * (l_intTotal - 1)) + StaticController.score;

		l_array [2] = l_intTotal;
		l_array [1] = l_intTotalScore / l_intTotal;

		Score = StaticController.score.ToString();
	}

	/// <summary>
	/// Scales a layout designed at StaticController.myScreenWidth × myScreenHeight to the screen
	/// height and centres it horizontally. For example, a 480×800 design on a 1080×1600 screen
	/// gives scale 2 and x = 540 - 480 + 75×2 = 210.
	/// </summary>
	void Scalling() {
		float scale = Screen.height/StaticController.myScreenHeight;
		x = Screen.width / 2f - StaticController.myScreenWidth * scale / 2f + x * scale;
		y = y * scale;
		height = height * scale;
		width = width * scale;
	}
	
	/// <summary>
	/// Static, so it can run without an instance. Each call creates a new GameObject with a
	/// Chartboost component and shows more apps at the default location, whether or not the user
	/// has paid.
	/// </summary>
	public static void ShowMoreGames () {
		GameObject go = new GameObject("Chartboost");
		go.AddComponent(typeof(Chartboost));
		
		Chartboost.showMoreApps(CBLocation.Default);
	}
}
