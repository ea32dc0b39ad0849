/*
 * Runs the main hub screen of a lesson-based game with Unity's immediate-mode GUI. OnGUI draws
 * every panel whose l_bool flag is set, each inside a group shifted by its l_f slide value, and
 * paired Open/Close coroutines animate panels by stepping those values 0.05 every 0.015 s. Update
 * turns single-touch drags and flicks into scrollPosition, which both lesson scroll views read.
 * Lesson lists, stats and BPI scores come from Common, PlayerPrefs and WWW requests, and game
 * buttons either load a scene or open the purchase panel, depending on the paid flag and the
 * player's level. Banner and interstitial ads are requested and shown only while Common.IsPaid is
 * false.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
#pragma warning disable 168
#pragma warning disable 219
public class Game : MonoBehaviour
{
	/// <summary>
	/// Created by RequestBanner on each ad refresh, with the previous view destroyed first; OnGUI
	/// shows it once when unpaid and hides it once paid.
	/// </summary>
	private BannerView bannerView;
	/// <summary>
	/// Recreated together with the banner; RestContents shows it just before a game scene is
	/// loaded.
	/// </summary>
	private InterstitialAd interstitial;
	/// <summary>
	/// Indices 0 to 8 are the nine game buttons in SelectGame and index 9 supplies the unlock icon
	/// texture, so the list needs at least ten entries.
	/// </summary>
	public List<GUIStyle> m_liststyleGameIcon;
	/// <summary>
	/// Parallel to m_arrstrMenuName in DrawMenu; index 1 is also drawn as the lessons shortcut in
	/// the SelectGame header.
	/// </summary>
	public Texture2D[] m_arrtexMenuIcon;
	/// <summary>
	/// The position of each entry decides its action in MenuButtonEvent (0 closes the menu, 1 to 4
	/// open panels, 5 logs out), so reordering changes behaviour.
	/// </summary>
	public string[] m_arrstrMenuName;
	/// <summary>
	/// Its background is replaced in Start with the texture from the current colour folder.
	/// </summary>
	public GUIStyle m_styleMenuButton;
	public GUIStyle m_styleBackButton;
	public GUIStyle m_styleGameName;
	public GUIStyle m_styleMenuLable;
	public GUIStyle m_styleMasterTab;
	public GUIStyle m_styleTitleText;
	public GUIStyle m_styleAppListText;
	public GUIStyle DownloadingLesson;
	public GUIStyle m_styleYourSkill;
	public GUIStyle m_styleBPITexts;
	public GUIStyle ErrorText;
	public GUIStyle TextField;
	public GUIStyle Buy1;
	public GUIStyle Buy2;
	public GUIStyle BuyAll;
	public GUIStyle m_styleFrenchLogo;
	public GUIStyle m_styleArabicLogo;
	public GUIStyle m_styleDutchLogo;
	public GUIStyle m_styleChineseLogo;
	/// <summary>
	/// Full-screen button styles for the three first-run tutorial pages, shown one after another by
	/// OnGUI.
	/// </summary>
	public GUIStyle Tutorial1;
	public GUIStyle Tutorial2;
	public GUIStyle Tutorial3;
	public Texture Back;
	public Texture TitleBar;
	public Texture Devider;
	public Texture LessonIcon;
	public Texture Star;
	public Texture LockIcon;
	public Texture UnLockIcon;
	public Texture LessonBar;
	public Texture DarkScreen;
	public Texture ActiveTab;
	public Texture EmptyBar;
	public Texture FullBar;
	public Texture SettingPanel;
	public Texture On;
	public Texture Off;
	public Texture ProfileStateTitle;
	public Texture States;
	public Texture Pie;
	public Texture ActiveBar;
	public Texture FilledBar;
	public Texture Skill;
	public Texture EditProfile;
	public Texture CloseButton;
	public Texture Logo;
	/// <summary>
	/// Volume is kept at 0 or 1 by the music toggle in Start and Setting.
	/// </summary>
	public AudioSource BackMusic;
	/// <summary>
	/// Row index picked on touch begin, or -1 when no row is pending; a drag or a multi-touch
	/// clears it.
	/// </summary>
	private int selected = -1;
	/// <summary>
	/// Only the y component is used, as the row height in pixels for TouchToRowIndex.
	/// </summary>
	private Vector2 rowSize = new Vector2(100, 100);
	/// <summary>
	/// Horizontal slide offsets passed as the first argument of Common.Rectangle for each panel's
	/// group: 0 is on screen and 1 or -1 is pushed aside; the coroutines below animate them.
	/// </summary>
	private float l_fMenu = 0;
	private float l_fMaster = 0;
	private float l_fSettings = 0;
	private float l_fProfileStates = 0;
	private float l_fSkill = 0;
	private float l_fEditProfile = 0;
	private float l_fIAP = 0;
	private float l_fAllApp = 0;
	/// <summary>
	/// Filled by SetLessons; which texture reference a slot holds (LockIcon, UnLockIcon or a loaded
	/// image) is what DrawLessons compares to decide what tapping that lesson does.
	/// </summary>
	private Texture[] l_arrtexLessonIcon;
	private bool[] l_arrboolIsLesson;
	/// <summary>
	/// Row count of the mastered/unmastered list, set by LoadCurrent and LoadMaster together with
	/// the row arrays; also the upper clamp in TouchToRowIndex.
	/// </summary>
	private int numRows = 1;
	private Rect rectBPI;
	private Rect rectAgi;
	private Rect rectMemory;
	private Rect rectConcern;
	private Rect rectFlexi;
	private Rect rectGBPI;
	private Rect rectGAgi;
	private Rect rectGMemory;
	private Rect rectGConcern;
	private Rect rectGFlexi;
	/// <summary>
	/// Scores shown on the BPI panel; the i-prefixed twins are percentages (0 to 100) that size the
	/// bars in DrawBPI. Both halves come from one "score-percent" value in the server reply.
	/// </summary>
	public int BPI;
	public int WordRecall;
	public int Speed;
	public int Spelling;
	public int Preception;
	public int iBPI;
	public int iWordRecall;
	public int iSpeed;
	public int iSpelling;
	public int iPreception;
	private int GBPI;
	private int GAgility;
	private int GMemory;
	private int GConcerntration;
	private int GFlexibility;
	private int iGBPI;
	private int iGAgility;
	private int iGMemory;
	private int iGConcern;
	private int iGFlexi;
	/// <summary>
	/// Server reply from GetBPI with its first and last characters removed; MyBPI and GlobleBPI
	/// reparse it each time the tab changes.
	/// </summary>
	string BPIReturn = string.Empty;
	/// <summary>
	/// Each flag makes OnGUI draw one panel; during a slide two panels are drawn at once, the one
	/// called later painting on top.
	/// </summary>
	private bool l_boolMenu = false;
	private bool l_boolMaster = false;
	private bool l_boolSettings = false;
	private bool l_boolProfileStates = false;
	private bool l_boolSkill = false;
	private bool l_boolBpi = false;
	private bool l_boolCompare = false;
	private bool l_boolEditProfile = false;
	private bool l_boolAllApp = false;
	private bool l_boolBanner = false;
	/// <summary>
	/// Static so the static DoCloseIAP can reset them without an instance.
	/// </summary>
	static private bool l_boolSelectGame;
	static private bool l_boolBuy = false;
	static private bool l_boolLessons = false;
	static private float l_fSelectGame;
	static private float l_fLessons;
	static private float l_fBuy;
	/// <summary>
	/// Shared by Update and both scroll views, so lesson and master lists use the same scroll
	/// offset.
	/// </summary>
	private Vector2 scrollPosition;
	/// <summary>
	/// Seconds over which a flick's velocity is lerped down to zero after the finger lifts.
	/// </summary>
	const float inertiaDuration = 0.75f;
	/// <summary>
	/// Flick speed in pixels per second, set when a touch ends and cleared when a new touch begins.
	/// </summary>
	private float scrollVelocity = 0.0f;
	private float timeTouchPhaseEnded;
	/// <summary>
	/// True only until the end of the first OnGUI call, which forces the first ad request without
	/// waiting for the timer.
	/// </summary>
	private bool hastart = false;
	/// <summary>
	/// Static switch for GUI.enabled on the panels; cleared while a request or download is in
	/// progress and during the tutorial. SetGui lets other classes toggle it.
	/// </summary>
	static bool IsGUI = false;
	/// <summary>
	/// Shows the download overlay and blocks input until Receiver2 or the lessons back button
	/// clears it.
	/// </summary>
	private bool DownloadingLessons = false;
	/// <summary>
	/// Shows the level-required popup with PopupNum; WaitForPopup clears it.
	/// </summary>
	private bool NeedToUnlock = false;
	/// <summary>
	/// Tutorial pages advance Tut1 to Tut2 to Tut3 on each tap; at most one is true at a time.
	/// </summary>
	private bool Tut1 = false;
	private bool Tut2 = false;
	private bool Tut3 = false;
	/// <summary>
	/// Progress through the current level in the range 0 to 1, used as the width factor of the XP
	/// bar in SelectGame.
	/// </summary>
	private float XPFactor = 0;
	/// <summary>
	/// True while the Global BPI tab is active.
	/// </summary>
	private bool Globle = false;
	/// <summary>
	/// Holds either the On or the Off texture; comparing the reference with Off is how the toggle
	/// state is read.
	/// </summary>
	private Texture TempMusic;
	private Texture TempSound;
	/// <summary>
	/// True while the Mastered tab is active; set by LoadCurrent and LoadMaster.
	/// </summary>
	private bool Master = false;
	/// <summary>
	/// Parallel row arrays for MasterLesson, all rebuilt together with length numRows.
	/// </summary>
	private string[] LessonEng;
	private string[] LessonFrench;
	private string[] ID;
	private int[] Num;
	private Texture2D[] Image;
	private AudioClip[] Clip;
	/// <summary>
	/// One-based number of the lesson last tapped in DrawLessons.
	/// </summary>
	private int LessonNum = 0;
	/// <summary>
	/// Which panel opened the purchase screen: 1 the game selection, 2 the lessons list, 0 none.
	/// OpenIAP hides that panel and CloseIAP restores it.
	/// </summary>
	static private int ScreenID;
	/// <summary>
	/// Ads are re-requested whenever this countdown, in seconds, falls below zero; it is then reset
	/// to 15.
	/// </summary>
	float admodbannertimercurrent = 15f;
	float admodbannertimerreset = 15f;
	/// <summary>
	/// Labels under the game buttons, matched by index to m_liststyleGameIcon 0 to 8.
	/// </summary>
	string[] Name = new string[]{"Wizard","Balloon","Ladder","Kite","Dynamite","Grid","Lemmings","Hot Air Balloon","More Games"};
	private string l_strName = string.Empty;
	private string l_strEmail = string.Empty;
	private string l_strPassword = string.Empty;
	private string l_strRegErrorText = string.Empty;
	string LevelNum = string.Empty;
	string[] LessonTitle = new string[]{"	Lesson - 4","	Lesson - 5","	Lesson - 6","	Lesson - 7","	Lesson - 8","	Lesson - 9","	Lesson - 10","	Lesson - 11","	Lesson - 12"};
	string[] LessonDesc = new string[]{"	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game","	Cleare Information About Game"};
	/// <summary>
	/// Level number shown in the NeedToUnlock popup.
	/// </summary>
	string PopupNum = string.Empty;
	string LessonNumber = string.Empty;
	/// <summary>
	/// Level shown in the purchase panel's first line, set by whichever locked item was tapped.
	/// </summary>
	string TargetLevel = string.Empty;
	/// <summary>
	/// Filled from Common.MastersData when the profile opens: index 0 for words and index 1 for
	/// lessons.
	/// </summary>
	string MasteredWord = string.Empty;
	string MasteredLesson = string.Empty;
	public Game()
	{
	}
	/// <summary>
	/// Static flag for the level-requirement line in IAPWindow; the "unlock all" buttons clear it
	/// and CloseIAP sets it back to true.
	/// </summary>
	static bool ShowFirstLine = true;
	/// <summary>
	/// Applies the saved sound settings and colour theme, loads the saved lesson's data, computes
	/// level and XP, and starts on the game selection panel; the tutorial is scheduled only on
	/// first run.
	/// </summary>
	void Start()
	{
		// Common stores the toggles as "y" or "n"; anything other than "y" counts as off.
		TempMusic = (Common.Music == "y")?(On):(Off);
		TempSound = (Common.Sound == "y")?(On):(Off);
		BackMusic.volume = (TempMusic == Off)?(0):(1);
		// Themed textures come from a folder named after Common.ColorName, so switching theme only
		// switches folders; a missing asset leaves the field null.
		m_styleMenuButton.normal.background = Resources.Load("Textures/" + Common.ColorName + "/MenuButton", typeof(Texture2D)) as Texture2D;
		m_styleYourSkill.normal.background = Resources.Load("Textures/" + Common.ColorName + "/YourSkill", typeof(Texture2D)) as Texture2D;
		Buy1.normal.background = Resources.Load("Textures/misc/inappsingle", typeof(Texture2D)) as Texture2D;
		Buy2.normal.background = Resources.Load("Textures/" + Common.ColorName + "/BuyFL2", typeof(Texture2D)) as Texture2D;
		Back = Resources.Load("Textures/" + Common.ColorName + "/BackScreen", typeof(Texture)) as Texture;
		LessonBar = Resources.Load("Textures/" + Common.ColorName + "/LessonBar", typeof(Texture)) as Texture;
		DarkScreen = Resources.Load("Textures/" + Common.ColorName + "/DarkScreen", typeof(Texture)) as Texture;
		EmptyBar = Resources.Load("Textures/" + Common.ColorName + "/EmptyBar", typeof(Texture)) as Texture;
		SettingPanel = Resources.Load("Textures/" + Common.ColorName + "/SettingPanel", typeof(Texture)) as Texture;
		ProfileStateTitle = Resources.Load("Textures/" + Common.ColorName + "/ProfileStateTitle", typeof(Texture)) as Texture;
		States = Resources.Load("Textures/" + Common.ColorName + "/Stats", typeof(Texture)) as Texture;
		FilledBar = Resources.Load("Textures/" + Common.ColorName + "/BPI_Empty", typeof(Texture)) as Texture;
		EditProfile = Resources.Load("Textures/" + Common.ColorName + "/EditProfilePad", typeof(Texture)) as Texture;
		Logo = Resources.Load("Textures/" + Common.GetLanguageName() + "/Logo", typeof(Texture)) as Texture;
		m_styleArabicLogo.normal.background = Resources.Load("Textures/" + Common.GameLang.Arabic.ToString() + "/Logo", typeof(Texture2D)) as Texture2D;
		m_styleChineseLogo.normal.background = Resources.Load("Textures/" + Common.GameLang.Chinese.ToString() + "/Logo", typeof(Texture2D)) as Texture2D;
		m_styleDutchLogo.normal.background = Resources.Load("Textures/" + Common.GameLang.Dutch.ToString() + "/Logo", typeof(Texture2D)) as Texture2D;
		m_styleFrenchLogo.normal.background = Resources.Load("Textures/misc/All_icon", typeof(Texture2D)) as Texture2D;
		// Text field colour per theme; a colour not listed keeps the style's inspector colour.
		if (Common.MyColor == Common.GameColor.Blue)
		{
			TextField.normal.textColor = new Color(0.019607844f, 0.23529412f, 0.31764707f, 1);
		}
		else if (Common.MyColor == Common.GameColor.Brown)
		{
			TextField.normal.textColor = new Color(0.23921569f, 0.16862746f, 0.023529412f, 1);
		}
		else if (Common.MyColor == Common.GameColor.Green)
		{
			TextField.normal.textColor = new Color(0.09411765f, 0.23137255f, 0.03137255f, 1);
		}
		else if (Common.MyColor == Common.GameColor.Red)
		{
			TextField.normal.textColor = new Color(0.22745098f, 0.03137255f, 0.015686275f, 1);
		}
		// Loads the data for the last opened lesson, defaulting to lesson "1" when none is saved.
		Common.ReadXML(PlayerPrefs.GetString("LessonNum", "1"));
		// Font sizes track screen width, e.g. 1080 px wide gives 43 px game names and 108 px
		// download text.
		m_styleGameName.fontSize = Screen.width / 25;
		DownloadingLesson.fontSize = Screen.width / 10;
		l_boolSelectGame = true;
		l_fSelectGame = 0;
		LessonNumber = Common.CurrentLesson;
		// Must run before the first SelectGame draw, which shows LevelNum and gates games on
		// Common.Level.
		LevelCounter();
		CountXPFactor();
		IsGUI = true;
		hastart = true;
		l_boolMenu = false;
		l_boolBanner = false;
		// The "Tutorial" pref stays 0 until the third tutorial page is dismissed.
		if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
		{
			StartCoroutine(OpenTut());
		}
	}
	/// <summary>
	/// Waits one second, then shows the first tutorial page and disables the panel controls
	/// underneath it.
	/// </summary>
	IEnumerator OpenTut()
	{
		yield return new WaitForSeconds(1f);
		Tut1 = true;
		IsGUI = false;
	}
	/// <summary>
	/// Turns Common.XPPoint into progress within the current level. Below XPFirstLevel it is XP
	/// over that threshold; between the two thresholds it is measured from XPFirstLevel. Beyond
	/// that, XPLevel is subtracted until the remainder is below it. With example thresholds of 100
	/// and 300: 250 XP gives (250-100)/200 = 0.75, and 700 XP gives 700-300-300 = 100, so 100/300 ≈
	/// 0.33.
	/// </summary>
	private void CountXPFactor()
	{
		if (Common.XPPoint < Constants.XPFirstLevel)
		{
			XPFactor = (float)Common.XPPoint / (float)Constants.XPFirstLevel;
		}
		else if (Common.XPPoint < Constants.XPLevel)
		{
			XPFactor = (float)(Common.XPPoint - Constants.XPFirstLevel) / (float)(Constants.XPLevel - Constants.XPFirstLevel);
		}
		else
		{
			int TempXP = Common.XPPoint;
			while (TempXP >= Constants.XPLevel)
			{
				TempXP = TempXP - Constants.XPLevel;
			}
			XPFactor = (float)TempXP / (float)Constants.XPLevel;
		}
	}
	/// <summary>
	/// Converts a single touch into scrolling and row selection; with zero or several touches it
	/// only runs the flick inertia.
	/// </summary>
	void Update()
	{
		if (Input.touchCount != 1)
		{
			selected = -1;
			if (scrollVelocity != 0.0f)
			{
				// Slow down over time.
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				// The same speed moves both axes; the scroll views reset x to 0 before drawing, so
				// only y has an effect there.
				scrollPosition.y += frameVelocity * Time.deltaTime;
				scrollPosition.x += frameVelocity * Time.deltaTime;
				// After N seconds, we've stopped.
				if (t >= 1.0f)
					scrollVelocity = 0.0f;
			}
        	return;
    	}
		Touch touch = Input.touches[0];
		if (touch.phase == TouchPhase.Began)
		{
			// Remember the row under the finger; it only counts as a tap if the finger lifts
			// without moving.
			selected = TouchToRowIndex(touch.position);
			// Reset the speed to 0 so it always stops when touching the scroll area.
			scrollVelocity = 0.0f;
		}
		else if (touch.phase == TouchPhase.Canceled)
		{
			// never seen this happen but just in case...
			selected = -1;
		}
		else if (touch.phase == TouchPhase.Moved)
		{
			// reset game state to not trigger any row selections.
			selected = -1;
			// Drag scrolls by the touch delta in pixels, the same units that the scroll view uses.
			scrollPosition += touch.deltaPosition;
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			// A tap without movement is only logged; flick inertia is not started in that case.
			if (selected > -1)
			{
				Debug.Log("Player selected row " + selected);
			}
			else
			{
				// Check if material speed is high enough to continue the scroll.
				if (Mathf.Abs(touch.deltaPosition.y) >= 10)
				{
					scrollVelocity = (int) (touch.deltaPosition.y / touch.deltaTime);
				}
				if (Mathf.Abs(touch.deltaPosition.x) >= 10)
				{
					scrollVelocity = (int) (touch.deltaPosition.x / touch.deltaTime);
				}
				// The start time for the inertia fade in the next frames.
				timeTouchPhaseEnded = Time.time;
			}
		}
	}
	/// <summary>
	/// Maps a screen touch to a list row: touch y is bottom-up, so it is flipped, shifted by the
	/// scroll offset and divided by the 100 px row height. On a 1920 px tall screen, a touch at y
	/// 1500 with scroll 80 gives (420 + 80) / 100 = row 5, capped at numRows.
	/// </summary>
	int TouchToRowIndex(Vector2 touchPos)
	{
		// transform from top down to bottom up reference
		float yPos = Screen.height - touchPos.y;
		// account for scolling
		yPos += scrollPosition.y;
		int indx = (int)(yPos / rowSize.y);
		indx = Mathf.Min(indx, numRows);
		return indx;
	}
	/// <summary>
	/// Draws the panels in a fixed order, so panels later in the list paint over earlier ones while
	/// two are visible during a slide. Ads, overlays and tutorial pages follow with GUI.enabled
	/// forced back on.
	/// </summary>
	void OnGUI()
	{
		// Pressing Space saves a screenshot named Snap.png.
		if (Input.GetKeyDown(KeyCode.Space)){
			Application.CaptureScreenshot("Snap.png");
		}
		GUI.enabled = IsGUI;
		if (l_boolMenu)
		{
			DrawMenu();
		}
		if (l_boolSelectGame)
		{
			SelectGame();
		}
		if (l_boolLessons)
		{
			DrawLessons();
		}
		if (l_boolMaster)
		{
			MasterLesson();
		}
		if (l_boolSettings)
		{
			Setting();
		}
		if (l_boolProfileStates)
		{
			ProfileAndStats();
		}
		if (l_boolSkill)
		{
			DrawBPI();
		}
		if (l_boolEditProfile)
		{
			EditProf();
		}
		if (l_boolBuy)
		{
			IAPWindow();
		}
		if (l_boolAllApp)
		{
			AllApp();
		}
		GUI.enabled = true;
		// Ad refresh: counts down by frame time and recreates both ads when the countdown expires
		// or on the first OnGUI call.
		if (!Common.IsPaid)
		{
			// Banner Part
			admodbannertimercurrent -= Time.deltaTime;
			if (admodbannertimercurrent < 0 || hastart == true)
			{
				admodbannertimercurrent = admodbannertimerreset;
				RequestBanner();
				RequestInterstitial();
			}
			// l_boolBanner makes Show run once per banner state; it is never cleared here, so
			// later banners made by RequestBanner are not shown again by this branch.
			if (!l_boolBanner)
			{
				bannerView.Show();
				l_boolBanner = true;
			}
		}
		else
		{
			// After purchase the banner is hidden, but only if one was shown before.
			if (l_boolBanner && bannerView != null)
			{
				bannerView.Hide();
			}
		}
		// Cleared here so the forced ad request happens only once.
		hastart = false;
		if (DownloadingLessons)
		{
			// Full-screen label over a box, shown while a lesson download is in progress.
			GUI.Box(Common.Rectangle(0.05f, 0.3f, 0.9f, 0.4f), string.Empty);
			GUI.Label(Common.Rectangle(0, 0, 1, 1), "Downloading Lesson...\nPlease Wait", DownloadingLesson);
		}
		if (NeedToUnlock)
		{
			GUI.Box(Common.Rectangle(0.05f, 0.3f, 0.9f, 0.4f), string.Empty);
			GUI.Label(Common.Rectangle(0, 0, 1, 1), "You need to reach level " + PopupNum + "\nto unlock this lesson", DownloadingLesson);
		}
		// Each tutorial page is a full-screen button; tapping it moves on to the next page. The
		// last one re-enables the panels and stores the pref so Start skips the tutorial from then
		// on.
		if (Tut1)
		{
			if (GUI.Button(Common.Rectangle(0f, 0f, 1f, 1f), string.Empty, Tutorial1))
			{
				Tut1 = false;
				Tut2 = true;
			}
		}
		if (Tut2)
		{
			if (GUI.Button(Common.Rectangle(0f, 0f, 1f, 1f), string.Empty, Tutorial2))
			{
				Tut2 = false;
				Tut3 = true;
			}
		}
		if (Tut3)
		{
			if (GUI.Button(Common.Rectangle(0f, 0f, 1f, 1f), string.Empty, Tutorial3))
			{
				Tut3 = false;
				IsGUI = true;
				PlayerPrefs.SetInt("Tutorial", 1);
			}
		}
	}
	/// <summary>
	/// Fetches the player's scores for the current language, disables the panel controls while
	/// waiting, parses the personal values and slides the BPI panel in. The reply must be at least
	/// two characters long, because its first and last characters are cut off before parsing.
	/// </summary>
	IEnumerator GetBPI()
	{
		string URL = "http://www.lessonserver.example:8080/Brutal/resources/langscores?idenc=" + Common.Getidenc() + "&language=" + Common.LangName;
		print(URL);
		WWW W = new WWW(URL);
		IsGUI = false;
		yield return W;
		IsGUI = true;
		BPIReturn = W.text;
		print(BPIReturn);
		// Strip the outer wrapping characters so that splitting on commas yields one key/value
		// pair per piece.
		BPIReturn = BPIReturn.Remove(0, 1);
		BPIReturn = BPIReturn.Remove(BPIReturn.Length - 1, 1);
		MyBPI();
		Globle = false;
		StartCoroutine(OpenSkill());
	}
	/// <summary>
	/// Reads the personal scores from BPIReturn. Each comma piece looks like "speed":"57-80";
	/// splitting on quotes gives ["", "speed", ":", "57-80", ""], so index 3 is the value, and
	/// splitting that on '-' gives Speed 57 and iSpeed 80. The keys are matched with their quotes,
	/// so the g-prefixed global keys do not match here. int.Parse throws on a non-numeric value.
	/// </summary>
	void MyBPI()
	{
		string[] words = BPIReturn.Split(',');
		foreach (string word in words)
		{
			if (word.Contains("\"speed\""))
			{
				iSpeed = int.Parse(word.Split('"')[3].Split('-')[1]);
				Speed = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"spelling\""))
			{
				iSpelling = int.Parse(word.Split('"')[3].Split('-')[1]);
				Spelling = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"wordrecall\""))
			{
				iWordRecall = int.Parse(word.Split('"')[3].Split('-')[1]);
				WordRecall = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"perception\""))
			{
				iPreception = int.Parse(word.Split('"')[3].Split('-')[1]);
				Preception = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"lpi\""))
			{
				iBPI = int.Parse(word.Split('"')[3].Split('-')[1]);
				BPI = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
		}
	}
	/// <summary>
	/// Same parse as MyBPI for the g-prefixed global keys, writing into the same fields, which is
	/// why switching tabs always reparses.
	/// </summary>
	void GlobleBPI()
	{
		string[] words = BPIReturn.Split(',');
		foreach (string word in words)
		{
			if (word.Contains("\"gwordrecall\""))
			{
				iWordRecall = int.Parse(word.Split('"')[3].Split('-')[1]);
				WordRecall = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"gspelling\""))
			{
				iSpelling = int.Parse(word.Split('"')[3].Split('-')[1]);
				Spelling = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"gspeed\""))
			{
				iSpeed = int.Parse(word.Split('"')[3].Split('-')[1]);
				Speed = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"gperception\""))
			{
				iPreception = int.Parse(word.Split('"')[3].Split('-')[1]);
				Preception = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
			else if (word.Contains("\"glpi\""))
			{
				iBPI = int.Parse(word.Split('"')[3].Split('-')[1]);
				BPI = int.Parse(word.Split('"')[3].Split('-')[0]);
			}
		}
	}
	/// <summary>
	/// BPI panel: five score rows laid over the Skill texture, which is kept at a width-to-height
	/// ratio of 1 to 0.688 and centred. For each row the FilledBar texture covers the unearned part
	/// of a track that starts at 42.5% of the panel width and is width/1.87 long. With a 1000 px
	/// panel and 80%, the track is about 535 px and the cover starts near x 853 with a width of
	/// about 107.
	/// </summary>
	void DrawBPI()
	{
		GUI.BeginGroup(Common.Rectangle(l_fSkill, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		Rect temp = Common.Rectangle(0.02f, 0, 1, 0.07f);
		temp.width = temp.height;
		if (GUI.Button(temp, string.Empty, m_styleBackButton))
		{
			StartCoroutine(CloseSkill());
		}
		m_styleTitleText.fontSize = Screen.width / 15;
		GUI.Label(Common.Rectangle(0, 0, 1, 0.07f), "Lesson - " + LessonNumber, m_styleTitleText);
		// The darkened half is the inactive tab; the marker sits just right of the centre for
		// Global and just left of it for Your BPI.
		if (Globle)
		{
			temp = Common.Rectangle(0, 0.07f, 0.5f, 0.07f);
			GUI.DrawTexture(temp, DarkScreen);
			temp = Common.Rectangle(0.52f, 0.105f, 0.06f, 0);
			// The marker height is 5/6 of its width, and it is centred vertically on the tab's
			// middle line.
			temp.height = temp.width * 0.8333333f;
			temp.y = temp.y - temp.height / 2;
			GUI.DrawTexture(temp, ActiveTab);
		}
		else
		{
			temp = Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f);
			GUI.DrawTexture(temp, DarkScreen);
			temp = Common.Rectangle(0.42f, 0.105f, 0.06f, 0);
			temp.height = temp.width * 0.8333333f;
			temp.y = temp.y - temp.height / 2;
			GUI.DrawTexture(temp, ActiveTab);
		}
		m_styleMasterTab.fontSize = Screen.width / 15;
		// Tab buttons only change which key set is read; no new request is made.
		if (GUI.Button(Common.Rectangle(0, 0.07f, 0.5f, 0.07f), "Your BPI", m_styleMasterTab))
		{
			Globle = false;
			MyBPI();
		}
		if (GUI.Button(Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f), "Global BPI", m_styleMasterTab))
		{
			Globle = true;
			GlobleBPI();
		}
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.16f, 0.9f, 0.005f), Devider);
		temp = Common.Rectangle(0.05f, 0, 0.9f, 0);
		temp.height = temp.width * 0.688f;
		temp.x = Screen.width / 2 - temp.width / 2;
		temp.y = Screen.height / 2 - temp.height / 2;
		GUI.DrawTexture(temp, Skill);
		Rect bar;
		bar = new Rect();
		bar.y = temp.y + temp.height * 0.075f;
		bar.height = temp.height / 15;
		m_styleBPITexts.fontSize = Screen.width / 25;
		bar.x = temp.x + temp.width * 0.425f + temp.width / 1.87f * ((float)iBPI / 100);
		bar.width = temp.width / 1.87f * (1 - (float)iBPI / 100);
		GUI.DrawTexture(bar, FilledBar);
		bar.x = temp.x + temp.width * 0.425f;
		GUI.Label(bar, " " + BPI.ToString(), m_styleBPITexts);
		bar.y = temp.y + temp.height * 0.255f;
		bar.x = temp.x + temp.width * 0.425f + temp.width / 1.87f * ((float)iWordRecall / 100);
		bar.width = temp.width / 1.87f * (1 - (float)iWordRecall / 100);
		GUI.DrawTexture(bar, FilledBar);
		bar.x = temp.x + temp.width * 0.425f;
		GUI.Label(bar, " " + WordRecall.ToString(), m_styleBPITexts);
		bar.y = temp.y + temp.height * 0.450f;
		bar.x = temp.x + temp.width * 0.425f + temp.width / 1.87f * ((float)iSpeed / 100);
		bar.width = temp.width / 1.87f * (1 - (float)iSpeed / 100);
		GUI.DrawTexture(bar, FilledBar);
		bar.x = temp.x + temp.width * 0.425f;
		GUI.Label(bar, " " + Speed.ToString(), m_styleBPITexts);
		bar.y = temp.y + temp.height * 0.640f;
		bar.x = temp.x + temp.width * 0.425f + temp.width / 1.87f * ((float)iSpelling / 100);
		bar.width = temp.width / 1.87f * (1 - (float)iSpelling / 100);
		GUI.DrawTexture(bar, FilledBar);
		bar.x = temp.x + temp.width * 0.425f;
		GUI.Label(bar, " " + Spelling.ToString(), m_styleBPITexts);
		bar.y = temp.y + temp.height * 0.825f;
		bar.x = temp.x + temp.width * 0.425f + temp.width / 1.87f * ((float)iPreception / 100);
		bar.width = temp.width / 1.87f * (1 - (float)iPreception / 100);
		GUI.DrawTexture(bar, FilledBar);
		bar.x = temp.x + temp.width * 0.425f;
		GUI.Label(bar, " " + Preception.ToString(), m_styleBPITexts);
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.85f, 0.9f, 0.005f), Devider);
		GUI.EndGroup();
	}
	/// <summary>
	/// Edit-profile form: the name field is always disabled, and the e-mail and password fields are
	/// disabled for Facebook-style logins (Common.IsFBLogin). Validation chooses either an error
	/// message or the server call.
	/// </summary>
	void EditProf()
	{
		GUI.BeginGroup(Common.Rectangle(l_fEditProfile, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		Rect temp = Common.Rectangle(0.02f, 0, 1, 0.07f);
		temp.width = temp.height;
		if (GUI.Button(temp, string.Empty, m_styleMenuButton))
		{
			StartCoroutine(CloseEditProfile());
		}
		m_styleTitleText.fontSize = Screen.width / 15;
		GUI.Label(Common.Rectangle(0, 0, 1, 0.07f), "Edit Profile", m_styleTitleText);
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.1f, 0.9f, 0.005f), Devider);
		temp = Common.Rectangle(0, 0, 0, 0.65f);
		temp.width = temp.height * 72.5f / 100;
		temp.x = Screen.width / 2 - temp.width / 2;
		temp.y = Screen.height / 2 - temp.height / 2;
		GUI.DrawTexture(temp, EditProfile);
		Rect b = temp;
		float x = temp.height / 7;
		float y = temp.height / 7;
		b.height = x;
		b.width = y;
		b.x = temp.x + temp.width * 0.87f;
		b.y = temp.y + temp.height * -0.05f;
		Rect rectTB;
		rectTB = new Rect();
		rectTB.width = temp.width / 1.4f;
		rectTB.height = temp.height / 16;
		rectTB.x = Screen.width / 2 - rectTB.width / 2;
		rectTB.y = temp.y + temp.height * 0.26f;
		TextField.fontSize = Screen.width / 20;
		// Disables only the name field; the next lines restore the enabled state for the other
		// inputs.
		GUI.enabled = false;
		GUI.SetNextControlName("RegistrationName");
		// Text fields accept at most 25 characters.
		l_strName = GUI.TextField(rectTB, l_strName, 25, TextField);
		GUI.enabled = IsGUI;
		GUI.enabled &= !Common.IsFBLogin;
		rectTB.y = temp.y + temp.height * 0.39f;
		GUI.SetNextControlName("RegistrationEMail");
		l_strEmail = GUI.TextField(rectTB, l_strEmail, 25, TextField);
		rectTB.y = temp.y + temp.height * 0.52f;
		TextField.fontSize = Screen.width / 15;
		GUI.SetNextControlName("RegistrationPassword");
		l_strPassword = GUI.PasswordField(rectTB, l_strPassword, '*', 25, TextField);
		ErrorText.fontSize = Screen.width / 17;
		GUI.Label(Common.Rectangle(0, 0.61f, 1, 0), l_strRegErrorText, ErrorText);
		Rect rectRegBox;
		rectRegBox = new Rect();
		rectRegBox.width = temp.width / 1.7f;
		rectRegBox.height = temp.height / 5.2f;
		rectRegBox.x = Screen.width / 2 - rectRegBox.width / 2;
		rectRegBox.y = temp.y + temp.height * 0.75f;
		if (GUI.Button(rectRegBox, string.Empty, m_styleTitleText))
		{
			// The codes from Validation map to focus and a red message that WaitForError clears
			// after five seconds; 0 sends the edit.
			int Flag = Validation(l_strEmail, l_strPassword);
			switch (Flag)
			{
				case 1:
				GUI.FocusControl("RegistrationEMail");
				ErrorText.normal.textColor = Color.red;
				l_strRegErrorText = "Enter Email Address";
				StartCoroutine(WaitForError());
				break;
				case 2:
				GUI.FocusControl("RegistrationEMail");
				ErrorText.normal.textColor = Color.red;
				l_strRegErrorText = "Enter Valid E-Mail";
				StartCoroutine(WaitForError());
				break;
				case 3:
				GUI.FocusControl("RegistrationPassword");
				ErrorText.normal.textColor = Color.red;
				l_strRegErrorText = "Password is too small";
				StartCoroutine(WaitForError());
				break;
				case 0:
				StartCoroutine(CallEditProfile(l_strEmail, l_strPassword));
				break;
			}
		}
		GUI.enabled = IsGUI;
		GUI.EndGroup();
	}
	/// <summary>
	/// Sends the e-mail and password with URL escaping, showing "Please wait" and blocking input
	/// until the reply. A network error asks for a retry, and a reply containing result "email"
	/// means the address is taken. Otherwise the new e-mail is saved locally.
	/// </summary>
	IEnumerator CallEditProfile(string Email, string Password)
	{
		Debug.Log("Register Call");
		string URL = "http://www.lessonserver.example:8080/Brutal/resources/langedit?idenc=" + Common.Getidenc() + "&email=" + WWW.EscapeURL(Email) + "&password=" + WWW.EscapeURL(Password);
		ErrorText.normal.textColor = Color.white;
		l_strRegErrorText = "Please wait";
		IsGUI = false;
		WWW EditUser = new WWW(URL);
		yield return EditUser;
		IsGUI = true;
		if (!string.IsNullOrEmpty(EditUser.error))
		{
			ErrorText.normal.textColor = Color.red;
			l_strRegErrorText = "Please Try Again";
			StartCoroutine(WaitForError());
		}
		else if (EditUser.text.Contains("\"result\":\"email\""))
		{
			ErrorText.normal.textColor = Color.red;
			l_strRegErrorText = "Email Already Exist";
			StartCoroutine(WaitForError());
		}
		else
		{
			ErrorText.normal.textColor = Color.white;
			l_strRegErrorText = "Edit Successful";
			StartCoroutine(WaitForError());
			PlayerPrefs.SetString("Email", Email);
			Common.Email = Email;
			// An empty password means "keep the old one", so the stored password is only replaced
			// when one was typed.
			if (!string.IsNullOrEmpty(Password))
			{
				PlayerPrefs.SetString("Password", Password);
			}
		}
	}
	int Validation(string Mail, string Password)
	{
		if (Mail.Length == 0)
		{
			return 1;
		}
		bool IsValid = Regex.IsMatch(Mail, @"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z]([-\w]*[0-9a-zA-Z])?\.)+[a-zA-Z]{2,9})$");
		if (!IsValid)
		{
			return 2;
		}
		if (Password.Length < 4 && Password.Length != 0)
		{
			return 3;
		}
		return 0;
	}
	/// <summary>
	/// Clears the status line after five seconds.
	/// </summary>
	IEnumerator WaitForError()
	{
		yield return new WaitForSeconds(5);
		l_strRegErrorText = string.Empty;
	}
	/// <summary>
	/// Stats panel: a header with the logo and player name, then a square stats texture with four
	/// values in its quadrants (mastered words and XP on top, level and mastered lessons below),
	/// and a button that loads the BPI scores.
	/// </summary>
	void ProfileAndStats()
	{
		GUI.BeginGroup(Common.Rectangle(l_fProfileStates, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		Rect temp1 = Common.Rectangle(0.02f, 0, 1, 0.07f);
		temp1.width = temp1.height;
		if (GUI.Button(temp1, string.Empty, m_styleMenuButton))
		{
			StartCoroutine(CloseProfile());
		}
		m_styleTitleText.fontSize = Screen.width / 15;
		GUI.Label(Common.Rectangle(0, 0, 1, 0.07f), "States", m_styleTitleText);
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.1f, 0.9f, 0.005f), Devider);
		temp1 = Common.Rectangle(0.05f, 0, 0.9f, 0);
		// The header keeps a 0.233 height-to-width ratio; the logo fills 80% of its height, inset
		// by 10%.
		temp1.height = temp1.width * 0.233f;
		temp1.y = Screen.height * 0.2f - temp1.height / 2;
		GUI.DrawTexture(temp1, ProfileStateTitle);
		Rect temp;
		temp = new Rect();
		temp.width = temp.height = temp1.height * 0.8f;
		temp.x = temp1.x + temp1.height * 0.1f;
		temp.y = temp1.y + temp1.height * 0.1f;
		GUI.DrawTexture(temp, Logo);
		Rect Lable;
		Lable = new Rect();
		Lable.height = temp1.height / 3;
		Lable.y = temp1.y + temp1.height / 3;
		Lable.width = temp1.width * 0.75f;
		Lable.x = temp1.x + temp1.width * 0.25f;
		m_styleMenuLable.fontSize = Screen.width / 8;
		GUI.Label(Lable, Common.Name, m_styleMenuLable);
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.3f, 0.9f, 0.005f), Devider);
		temp1 = Common.Rectangle(0, 0, 0, 0.5f);
		temp1.width = temp1.height;
		temp1.x = Screen.width / 2 - temp1.width / 2;
		temp1.y = Screen.height * 0.575f - temp1.height / 2;
		GUI.DrawTexture(temp1, States);
		Lable = new Rect();
		Lable.height = temp1.height / 7;
		Lable.width = temp1.width / 2.3f;
		Lable.x = Screen.width / 2 - Lable.width;
		Lable.y = temp1.y + temp1.height / 2 - Lable.height;
		m_styleMasterTab.fontSize = Screen.width / 10;
		GUI.Label(Lable, MasteredWord, m_styleMasterTab);
		Lable.x = Screen.width / 2;
		// Top row: mastered words left of centre and XP right of centre; the lower row mirrors
		// this at 80% of the stats height.
		GUI.Label(Lable, Common.XPPoint.ToString(), m_styleMasterTab);
		Lable.x = Screen.width / 2 - Lable.width;
		Lable.y = temp1.y + temp1.height * 0.8f;
		GUI.Label(Lable, LevelNum, m_styleMasterTab);
		Lable.x = Screen.width / 2;
		Lable.y = temp1.y + temp1.height * 0.8f;
		GUI.Label(Lable, MasteredLesson, m_styleMasterTab);
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.85f, 0.9f, 0.005f), Devider);
		temp1 = Common.Rectangle(0.05f, 0.875f, 0.9f, 0.1f);
		temp1.width = temp1.height * 5;
		temp1.x = Screen.width / 2 - temp1.width / 2;
		if (GUI.Button(temp1, string.Empty, m_styleYourSkill))
		{
			StartCoroutine(GetBPI());
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// Recomputes the level into Common.Level, which SelectGame reads for game unlocks, and into
	/// the label text.
	/// </summary>
	void LevelCounter()
	{
		Common.Level = Common.CountLevel();
		LevelNum = Common.Level.ToString();
	}
	/// <summary>
	/// Passes the name "Receiver_2" to Common.DownloadImages as the next step.
	/// </summary>
	void Receiver_1()
	{
		StartCoroutine(Common.DownloadImages("Receiver_2"));
	}
	/// <summary>
	/// Ends the download state and re-enables the panel controls.
	/// </summary>
	void Receiver_2()
	{
		DownloadingLessons = false;
		IsGUI = true;
	}
	/// <summary>
	/// Settings panel: two invisible buttons over the top and bottom halves of a 4:1 panel toggle
	/// music and sound, and On/Off icons sit at 80% of the panel width. The back button sends the
	/// settings to the server before the panel slides out.
	/// </summary>
	void Setting()
	{
		GUI.BeginGroup(Common.Rectangle(l_fSettings, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		Rect battonBound = Common.Rectangle(0.02f, 0, 1, 0.07f);
		battonBound.width = battonBound.height;
		if (GUI.Button(battonBound, string.Empty, m_styleMenuButton))
		{
			StartCoroutine(CallSetting());
		}
		Rect organRect = Common.Rectangle(0, 0.13f, 0, 0.12f);
		organRect.width = organRect.height * 4;
		organRect.x = Screen.width / 2 - organRect.width / 2;
		GUI.DrawTexture(organRect, SettingPanel);
		Rect checkRect = organRect;
		// Each hit area is 1/2.2 of the panel height; the second one starts 1.15 of that lower,
		// leaving a small gap.
		organRect.height = organRect.height / 2.2f;
		GUIStyle tempStyle = new GUIStyle();
		if (GUI.Button(organRect, string.Empty, tempStyle))
		{
			// Flip the texture reference, then mirror it into Common as "y"/"n" and into the music
			// volume.
			TempMusic = (TempMusic == Off)?(On):(Off);
			Common.Music = (TempMusic == Off)?("n"):("y");
			BackMusic.volume = (TempMusic == Off)?(0):(1);
		}
		organRect.y = organRect.y + organRect.height * 1.15f;
		if (GUI.Button(organRect, string.Empty, tempStyle))
		{
			TempSound = (TempSound == Off)?(On):(Off);
			Common.Sound = (TempSound == Off)?("n"):("y");
		}
		organRect = Common.Rectangle(0, 0, 0, 0.05f);
		organRect.width = organRect.height;
		organRect.x = checkRect.x + checkRect.width * 0.8f;
		organRect.y = checkRect.y + checkRect.height * 0.085f;
		GUI.DrawTexture(organRect, TempMusic);
		organRect.y = checkRect.y + checkRect.height * 0.5f;
		GUI.DrawTexture(organRect, TempSound);
		GUI.EndGroup();
	}
	/// <summary>
	/// Word list for the chosen lesson with Unmastered/Mastered tabs. Each row shows the word's
	/// image, both texts and a progress bar, and tapping a row plays its audio clip. The rows read
	/// the parallel arrays that LoadCurrent or LoadMaster filled.
	/// </summary>
	void MasterLesson()
	{
		GUI.BeginGroup(Common.Rectangle(l_fMaster, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		Rect temp = Common.Rectangle(0.02f, 0, 1, 0.07f);
		temp.width = temp.height;
		if (GUI.Button(temp, string.Empty, m_styleBackButton))
		{
			StartCoroutine(CloseMaster());
		}
		m_styleTitleText.fontSize = Screen.width / 15;
		GUI.Label(Common.Rectangle(0, 0, 1, 0.07f), "Lesson - " + LessonNumber, m_styleTitleText);
		if (Master)
		{
			temp = Common.Rectangle(0, 0.07f, 0.5f, 0.07f);
			GUI.DrawTexture(temp, DarkScreen);
			temp = Common.Rectangle(0.52f, 0.105f, 0.06f, 0);
			temp.height = temp.width * 0.8333333f;
			temp.y = temp.y - temp.height / 2;
			GUI.DrawTexture(temp, ActiveTab);
		}
		else
		{
			temp = Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f);
			GUI.DrawTexture(temp, DarkScreen);
			temp = Common.Rectangle(0.42f, 0.105f, 0.06f, 0);
			temp.height = temp.width * 0.8333333f;
			temp.y = temp.y - temp.height / 2;
			GUI.DrawTexture(temp, ActiveTab);
		}
		m_styleMasterTab.fontSize = Screen.width / 15;
		if (GUI.Button(Common.Rectangle(0, 0.07f, 0.5f, 0.07f), "Unmastered", m_styleMasterTab))
		{
			Master = false;
			LoadCurrent();
		}
		if (GUI.Button(Common.Rectangle(0.5f, 0.07f, 0.5f, 0.07f), "Mastered", m_styleMasterTab))
		{
			Master = true;
			LoadMaster();
		}
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.16f, 0.9f, 0.005f), Devider);
		//__________________________Scroll Bar 2__________________________________________
		GUI.BeginGroup(Common.Rectangle(0, 0.17f, 1, 0.785f));
     	// The zero-left corner of the scroll area will be relative to the group's rect now.
		Rect scrollArea = new Rect(0, 0, 100, numRows * Screen.height * 0.15f);
		Rect ActualScrollAreaSize = Common.Rectangle(0, 0, 2.1f, 0.785f);
		scrollArea.y = ActualScrollAreaSize.y;
		// Horizontal scrolling is cancelled every frame by zeroing x.
		scrollPosition.x = 0;
		scrollPosition = GUI.BeginScrollView(ActualScrollAreaSize, scrollPosition, scrollArea, false, false);
		for (int i = 0; i < numRows; i++)
		{
#region Lessons
			GUI.BeginGroup(Common.Rectangle(0.05f, 0.02f + i * 0.15f, 0.9f, 0.15f));
			temp = Common.Rectangle(0f, 0f, 0.15f, 0);
			temp.height = temp.width;
			GUI.DrawTexture(temp, Image[i]);
			Rect temp1 = Common.Rectangle(0.16f, 0f, 0.74f, 0);
			temp1.height = temp.height;
			if (GUI.Button(temp1, string.Empty, m_styleMenuLable))
			{
				// Plays through the AudioSource on this GameObject.
				audio.PlayOneShot(Clip[i]);
			}
			GUI.DrawTexture(temp1, LessonBar);
			temp = Common.Rectangle(0.6f, 0.06f, 0.27f, 0.05f);
			temp.y = temp1.y + temp1.height * 0.55f;
			temp.height = temp1.height / 3;
			temp1.height = temp1.height / 2;
			m_styleMenuLable.fontSize = Screen.width / 15;
			GUI.Label(temp1, "	" + LessonEng[i], m_styleMenuLable);
			temp1.y += temp1.height;
			m_styleMenuLable.fontSize = Screen.width / 25;
			GUI.Label(temp1, "	" + LessonFrench[i], m_styleMenuLable);
			GUI.DrawTexture(temp, EmptyBar);
			// The bar fills in tenths, e.g. Num 7 draws 70% of the empty bar's width.
			temp.width *= Num[i] / 10f;
			GUI.DrawTexture(temp, FullBar);
			GUI.EndGroup();
#endregion
		}
		GUI.EndScrollView();
		GUI.EndGroup();
		//__________________________________________________________________
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.96f, 0.9f, 0.005f), Devider);
		GUI.EndGroup();
	}
	/// <summary>
	/// Reloads the saved lesson and keeps entries whose CompleteCounter is below 10. The first pass
	/// counts them to size the arrays and the second fills them; negative progress is shown as 0.
	/// It also switches the tab to Unmastered.
	/// </summary>
	void LoadCurrent()
	{
		Common.ReadXML(PlayerPrefs.GetString("LessonNum", "1"));
		int Counter = 0;
		print(Common.XMLData.Count);
		for (int i = 0; i < Common.XMLData.Count; i++)
		{
			if (Common.CompleteCounter(i) < 10)
			{
				Counter = Counter + 1;
			}
		}
		LessonEng = new string[Counter];
		LessonFrench = new string[Counter];
		Image = new Texture2D[Counter];
		Clip = new AudioClip[Counter];
		numRows = Counter;
		Num = new int[Counter];
		print(numRows);
		Counter = 0;
		for (int i = 0; i < Common.XMLData.Count; i++)
		{
			int Percentage = Common.CompleteCounter(i);
			if (Percentage < 10)
			{
				DataClass T = Common.XMLData[i];
				LessonEng[Counter] = T.English;
				LessonFrench[Counter] = T.French;
				Image[Counter] = T.Image;
				Clip[Counter] = T.Audio;
				Num[Counter] = (Percentage < 0)?(0):(Percentage);
				Counter = Counter + 1;
			}
		}
		Master = false;
	}
	/// <summary>
	/// Same two-pass build for entries with CompleteCounter of 10 or more, shown as a full bar. It
	/// reuses the XMLData already loaded instead of re-reading it.
	/// </summary>
	void LoadMaster()
	{
		int Counter = 0;
		for (int i = 0; i < Common.XMLData.Count; i++)
		{
			if (Common.CompleteCounter(i) >= 10)
			{
				Counter = Counter + 1;
			}
		}
		LessonEng = new string[Counter];
		LessonFrench = new string[Counter];
		Image = new Texture2D[Counter];
		Clip = new AudioClip[Counter];
		numRows = Counter;
		Num = new int[Counter];
		Counter = 0;
		for (int i = 0; i < Common.XMLData.Count; i++)
		{
			if (Common.CompleteCounter(i) >= 10)
			{
				DataClass T = Common.XMLData[i];
				LessonEng[Counter] = T.English;
				LessonFrench[Counter] = T.French;
				Image[Counter] = T.Image;
				Clip[Counter] = T.Audio;
				Num[Counter] = 10;
				Counter = Counter + 1;
			}
		}
		Master = true;
	}
	/// <summary>
	/// Side menu: one row per menu name, 9% of the screen height apart from 10% down, with an
	/// invisible button over the left half of each row that triggers MenuButtonEvent.
	/// </summary>
	void DrawMenu()
	{
		GUI.BeginGroup(Common.Rectangle(l_fMenu, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		for (int i = 0; i < m_arrstrMenuName.Length; i++)
		{
			GUI.BeginGroup(Common.Rectangle(0, 0.1f + i * 0.09f, 1, 0.09f));
			Rect IconRect = Common.Rectangle(0.05f, 0.005f, 0.11f, 0.06f);
			IconRect.width = IconRect.height * 0.9375f;
			GUI.DrawTexture(IconRect, m_arrtexMenuIcon[i]);
			m_styleMenuLable.fontSize = Screen.width / 15;
			GUI.Label(Common.Rectangle(0.18f, 0, 1, 0.07f), m_arrstrMenuName[i], m_styleMenuLable);
			GUI.DrawTexture(Common.Rectangle(0.05f, 0.075f, 0.9f, 0.005f), Devider);
			if (GUI.Button(Common.Rectangle(0, -0.005f, 0.5f, 0.08f), string.Empty, m_styleMenuLable))
			{
				MenuButtonEvent(i);
			}
			GUI.EndGroup();
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// Entries 1 to 4 first slide the game panel off through CloseGame, which then starts the
	/// panel's own open coroutine.
	/// </summary>
	void MenuButtonEvent(int MenuNum)
	{
		if (MenuNum == 0)
		{
			StartCoroutine(CloseMenu());
		}
		else if (MenuNum == 1)
		{
			StartCoroutine(CloseGame(OpenLesson()));
		}
		else if (MenuNum == 2)
		{
			StartCoroutine(CloseGame(OpenEditProfile()));
		}
		else if (MenuNum == 3)
		{
			StartCoroutine(CloseGame(OpenProfile()));
		}
		else if (MenuNum == 4)
		{
			StartCoroutine(CloseGame(OpenSetting()));
		}
		else if (MenuNum == 5)
		{
			LogOut();
		}
	}
	/// <summary>
	/// Clears the saved login and all per-player data in Common, resetting the game and lesson
	/// tables to empty arrays, then loads the Login scene.
	/// </summary>
	void LogOut()
	{
		PlayerPrefs.SetInt("PlayerUserID", -1);
		PlayerPrefs.SetString("Email", string.Empty);
		PlayerPrefs.SetString("Password", string.Empty);
		Common.Username = string.Empty;
		Common.Name = string.Empty;
		Common.Email = string.Empty;
		Common.Memory = -1;
		Common.Spelling = -1;
		Common.Verbal = -1;
		Common.Image = -1;
		Common.LPI = -1;
		Common.XPPoint = 0;
		//_____________-6. PLAYER TABLE-____________________
		Common.Game1 = new int[0];
		Common.Game2 = new int[0];
		Common.Game3 = new int[0];
		Common.Game4 = new int[0];
		Common.Game5 = new int[0];
		Common.Game6 = new int[0];
		Common.Game7 = new int[0];
		Common.Game8 = new int[0];
		//____________________________-8. LESSON TABLE-___________________
		Common.Lesson1 = new int[0, 0];
		Common.Lesson2 = new int[0, 0];
		Common.Lesson3 = new int[0, 0];
		Common.Lesson4 = new int[0, 0];
		Common.Lesson5 = new int[0, 0];
		Common.Lesson6 = new int[0, 0];
		Common.Lesson7 = new int[0, 0];
		Common.Lesson8 = new int[0, 0];
		Common.Lesson9 = new int[0, 0];
		Common.Lesson10 = new int[0, 0];
		Common.Lesson11 = new int[0, 0];
		Common.Lesson12 = new int[0, 0];
		Common.Lesson13 = new int[0, 0];
		Common.Lesson14 = new int[0, 0];
		Common.Lesson15 = new int[0, 0];
		Common.Lesson16 = new int[0, 0];
		Common.Lesson17 = new int[0, 0];
		Common.Lesson18 = new int[0, 0];
		Common.Lesson19 = new int[0, 0];
		Common.Lesson20 = new int[0, 0];
		Common.Lesson21 = new int[0, 0];
		Common.Lesson22 = new int[0, 0];
		Common.Lesson23 = new int[0, 0];
		Common.Lesson24 = new int[0, 0];
		Common.Lesson25 = new int[0, 0];
		Common.Lesson26 = new int[0, 0];
		Common.Lesson27 = new int[0, 0];
		Common.Lesson28 = new int[0, 0];
		Common.Lesson29 = new int[0, 0];
		Common.Lesson30 = new int[0, 0];
		Common.Lesson31 = new int[0, 0];
		Common.Lesson32 = new int[0, 0];
		Common.Lesson33 = new int[0, 0];
		Common.Lesson34 = new int[0, 0];
		Common.Lesson35 = new int[0, 0];
		Common.Lesson36 = new int[0, 0];
		Common.Lesson37 = new int[0, 0];
		Common.Lesson38 = new int[0, 0];
		Common.Lesson39 = new int[0, 0];
		Common.Lesson40 = new int[0, 0];
		Common.Lesson41 = new int[0, 0];
		Common.Lesson42 = new int[0, 0];
		Common.Lesson43 = new int[0, 0];
		Common.Lesson44 = new int[0, 0];
		Common.Lesson45 = new int[0, 0];
		Common.Lesson46 = new int[0, 0];
		Common.Lesson47 = new int[0, 0];
		Common.Lesson48 = new int[0, 0];
		Common.Lesson49 = new int[0, 0];
		Common.Lesson50 = new int[0, 0];
		Application.LoadLevel("Login");
	}
	/// <summary>
	/// Builds the icons for the 50 lessons. Lesson 1 is always open, lesson n opens when the level
	/// is at least n, and a paid player gets all 50; e.g. level 3 opens lessons 1 to 3. Open
	/// lessons show UnLockIcon if they are listed in Constants.UnlockedLesson or have no local
	/// folder, which means they still need downloading; otherwise a random PNG from their images
	/// folder is shown.
	/// </summary>
	void SetLessons()
	{
		l_arrboolIsLesson = new bool[50];
		l_arrtexLessonIcon = new Texture[50];
		int Lv = Common.CountLevel();
		Lv = (Common.IsPaid)?(50):(Lv);
		for (int i = 0; i < 50; i++)
		{
			l_arrboolIsLesson[i] = (((i < 1)?(1):((Lv >= i + 1)?(1):(0))) != 0);
			if (l_arrboolIsLesson[i])
			{
				if (Constants.UnlockedLesson.Contains(i + 1))
				{
					l_arrtexLessonIcon[i] = UnLockIcon;
				}
				else
				{
					if (Directory.Exists(Application.persistentDataPath + "/lesson" + (i + 1).ToString()))
					{
						string[] stuff = Directory.GetFiles(Application.persistentDataPath + "/lesson" + (i + 1).ToString() + "/images/", "*.png");
						// Loading one of the lesson's own images also marks it as downloaded,
						// because DrawLessons opens any lesson that shows neither lock texture.
						l_arrtexLessonIcon[i] = (stuff.Length > 0)?(ES2.LoadImage(stuff[Random.Range(0, stuff.Length)])):(UnLockIcon);
					}
					else
					{
						l_arrtexLessonIcon[i] = UnLockIcon;
					}
				}
			}
			else
			{
				l_arrtexLessonIcon[i] = LockIcon;
				print(i);
			}
		}
	}
	/// <summary>
	/// Lessons list with 50 rows. When unpaid, an "Unlock All" row is added first and the lessons
	/// are pushed down by 0.15. Tapping a row downloads the lesson (UnLockIcon), opens the purchase
	/// panel (LockIcon), or saves it as current and opens its word list.
	/// </summary>
	void DrawLessons()
	{
		GUI.BeginGroup(Common.Rectangle(l_fLessons, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		Rect temp = Common.Rectangle(0.02f, 0, 1, 0.07f);
		temp.width = temp.height;
		if (GUI.Button(temp, string.Empty, m_styleMenuButton))
		{
			// Leaving the list also clears any download overlay.
			DownloadingLessons = false;
			StartCoroutine(CloseLesson());
		}
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.1f, 0.9f, 0.005f), Devider);
		//__________________________Scroll Bar 1__________________________________________
		GUI.BeginGroup(Common.Rectangle(0, 0.11f, 1, 0.845f));
     	// The zero-left corner of the scroll area will be relative to the group's rect now.
		Rect scrollArea = new Rect(0, 0, 100, 50 * Screen.height * 0.15f);
		Rect ActualScrollAreaSize = Common.Rectangle(0, 0, 2.1f, 0.845f);
		scrollArea.y = ActualScrollAreaSize.y;
		scrollPosition.x = 0;
		scrollPosition = GUI.BeginScrollView(ActualScrollAreaSize, scrollPosition, scrollArea, false, false);
		float lessonsTop = 0.02f;
#region Special
		if (!Common.IsPaid)
		{
			GUI.BeginGroup(Common.Rectangle(0.05f, 0.02f, 0.9f, 0.15f));
			temp = Common.Rectangle(0f, 0f, 0.15f, 0);
			temp.height = temp.width;
			GUI.DrawTexture(temp, LockIcon);
			GUI.DrawTexture(temp, Star);
			Rect temp1 = Common.Rectangle(0.16f, 0f, 0.74f, 0);
			temp1.height = temp.height;
			if (GUI.Button(temp1, string.Empty, m_styleMenuLable))
			{
				ScreenID = 2;
				ShowFirstLine = false;
				StartCoroutine(OpenIAP());
			}
			GUI.DrawTexture(temp1, LessonBar);
			m_styleMenuLable.fontSize = Screen.width / 20;
			GUI.Label(temp1, "	Unlock All Games & Lessons", m_styleMenuLable);
			GUI.EndGroup();
			lessonsTop = 0.17f;
		}
#endregion
		for (int i = 0; i < 50; i++)
		{
#region Lessons
			GUI.BeginGroup(Common.Rectangle(0.05f, lessonsTop + i * 0.15f, 0.9f, 0.15f));
			temp = Common.Rectangle(0f, 0f, 0.15f, 0);
			temp.height = temp.width;
			GUI.DrawTexture(temp, l_arrtexLessonIcon[i]);
			Rect temp1 = Common.Rectangle(0.16f, 0f, 0.74f, 0);
			temp1.height = temp.height;
			if (GUI.Button(temp1, string.Empty, m_styleMenuLable))
			{
				if (l_arrtexLessonIcon[i] == UnLockIcon)
				{
					LessonNum = i + 1;
					LessonNumber = LessonNum.ToString();
					DownloadingLessons = true;
					IsGUI = false;
					List<string> ID = new List<string>();ID.Add(LessonNumber);
					// Download callbacks are given by name; Receiver1 then fetches the images and
					// Receiver2 refreshes the icons.
					StartCoroutine(Common.Downloader(ID, "Receiver1"));
				}
				else if (l_arrtexLessonIcon[i] == LockIcon)
				{
					ScreenID = 2;
					TargetLevel = (i+1).ToString();
				StartCoroutine(OpenIAP());
				}
				else
				{
					LessonNum = i + 1;
					LessonNumber = LessonNum.ToString();
					DownloadingLessons = false;
					// Saved so that Start and LoadCurrent reopen this lesson next time.
					PlayerPrefs.SetString("LessonNum", LessonNumber);
					StartCoroutine(OpenMaster());
				}
			}
			GUI.DrawTexture(temp1, LessonBar);
			temp1.height = temp1.height / 2;
			m_styleMenuLable.fontSize = Screen.width / 15;
			GUI.Label(temp1, "	Lesson - " + (i + 1).ToString(), m_styleMenuLable);
			temp1.y += temp1.height;
			m_styleMenuLable.fontSize = Screen.width / 25;
			// Common.LessonName needs at least 50 entries, one per row.
			GUI.Label(temp1, "	" + Common.LessonName[i], m_styleMenuLable);
			GUI.EndGroup();
#endregion
		}
		GUI.EndScrollView();
		GUI.EndGroup();
		//______________________________________________________________
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.96f, 0.9f, 0.005f), Devider);
		GUI.EndGroup();
	}
	/// <summary>
	/// Hides the level-required popup after four seconds.
	/// </summary>
	IEnumerator WaitForPopup()
	{
		yield return new WaitForSeconds(4);
		NeedToUnlock = false;
	}
	/// <summary>
	/// Second stage after a lesson download: fetch its images, naming Receiver2 as the next step.
	/// </summary>
	void Receiver1()
	{
		StartCoroutine(Common.DownloadImages("Receiver2"));
	}
	/// <summary>
	/// Removing the lesson from UnlockedLesson lets SetLessons give it an image icon, so the next
	/// tap opens it instead of downloading again.
	/// </summary>
	void Receiver2()
	{
		if (Constants.UnlockedLesson.Contains(LessonNum))
		{
			Constants.UnlockedLesson.Remove(LessonNum);
		}
		SetLessons();
		DownloadingLessons = false;
		IsGUI = true;
	}
	/// <summary>
	/// Runs before every game scene load: shows an interstitial when unpaid and clears the answer
	/// lists and achievement name left from the previous game.
	/// </summary>
	void RestContents()
	{
		if (!Common.IsPaid)
		{
			ShowInterstitial();
		}
		StaticController.CorrectList = new List<int>();
		StaticController.IncorrectList = new List<int>();
		Common.AchievementName = string.Empty;
	}
	/// <summary>
	/// Full-screen promo panel with a close button in the top-right corner; the large button has no
	/// click action.
	/// </summary>
	void AllApp()
	{
		GUI.BeginGroup(Common.Rectangle(l_fAllApp, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		Rect temp1 = Common.Rectangle(0, 0, 0, 0.1f);
		temp1.width = temp1.height;
		temp1.x = Screen.width - temp1.width;
		GUIStyle closeStyle = new GUIStyle();
		closeStyle.normal.background = (Texture2D)CloseButton;
		if (GUI.Button(temp1, string.Empty, closeStyle))
		{
			StartCoroutine(CloseAllApp());
		}
		temp1 = Common.Rectangle(0, 0.1f, 0.95f, 0.95f);
		if (GUI.Button(temp1, string.Empty, m_styleFrenchLogo))
		{
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// Purchase panel, shifted horizontally by l_fIAP and vertically by l_fBuy so it can slide up
	/// and down. When ShowFirstLine is set, a level-requirement line is added and everything below
	/// moves down by 0.1. Each buy button stores the purchase result in Common.IsPaid and closes
	/// the panel on success.
	/// </summary>
	void IAPWindow()
	{
		GUI.BeginGroup(Common.Rectangle(l_fIAP, l_fBuy, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		m_styleTitleText.fontSize = Screen.width / 15;
		GUI.Label(Common.Rectangle(0, 0, 1, 0.07f), "Unlock Full Access", m_styleTitleText);
		float ExtraY = 0.07f;
		m_styleTitleText.richText = true;
		if (ShowFirstLine)
		{
			m_styleTitleText.fontSize = Screen.width / 18;
			GUI.Label(Common.Rectangle(0, 0.07f, 1, 0.1f), "You Need to reach <color=red>LEVEL " + TargetLevel + "</color> to unlock this feature", m_styleTitleText);
			GUI.DrawTexture(Common.Rectangle(0.05f, 0.17f, 0.9f, 0.005f), Devider);
			ExtraY += 0.1f;
		}
		m_styleTitleText.fontSize = Screen.width / 18;
		GUI.Label(Common.Rectangle(0, ExtraY, 1, 0.15f), "To Unlock all Levels and all Games and\nRemove Ads select an option below", m_styleTitleText);
		Rect temp1 = Common.Rectangle(0, 0, 1, 0.1f);
		temp1.width = temp1.height;
		temp1.y = Screen.height * 0.035f - temp1.height / 2;
		temp1.x = Screen.width - temp1.width * 0.9f;
		GUIStyle closeStyle = new GUIStyle();
		closeStyle.normal.background = (Texture2D)CloseButton;
		if (GUI.Button(temp1, string.Empty, closeStyle))
		{
			StartCoroutine(CloseIAP());
		}
		GUI.DrawTexture(Common.Rectangle(0.05f, ExtraY + 0.15f, 0.9f, 0.005f), Devider);
		temp1 = Common.Rectangle(0, ExtraY + 0.2f, 0, 0.07f);
		temp1.width = temp1.height * 6.5f;
		temp1.x = Screen.width / 2 - temp1.width / 2;
		if (GUI.Button(temp1, string.Empty, Buy1))
		{
			// Product 1 for the single purchase button, product 3 for the buy-all button.
			Common.IsPaid = Common.Instance.DoIAP(Common.GetInApp(1));
			Debug.Log("Common.IsPaid " + Common.IsPaid);
			if (Common.IsPaid){
				Debug.Log("in Common.IsPaid");
				StartCoroutine(CloseIAP());
			}
		}
		GUI.DrawTexture(Common.Rectangle(0.05f, ExtraY + 0.32f, 0.9f, 0.005f), Devider);
		temp1.y = Screen.height * (ExtraY + 0.37f);
		if (GUI.Button(temp1, string.Empty, BuyAll))
		{
			Common.IsPaid = Common.Instance.DoIAP(Common.GetInApp(3));
			if (Common.IsPaid){
				StartCoroutine(CloseIAP());
			}
		}
		m_styleTitleText.fontSize = Screen.width / 20;
		temp1.y = Screen.height * (ExtraY + 0.49f);
		temp1.height = temp1.height / 2.5f;
		temp1.y = Screen.height * (ExtraY + 0.51f);
		GUI.Label(temp1, "Full List of Languages", m_styleTitleText);
		m_styleTitleText.richText = true;
		m_styleAppListText.fontSize = Screen.width / 20;
		temp1.y = Screen.height * (ExtraY + 0.55f);
		GUI.Label(temp1, "Arabic, Catalan, Chinese, Croatian", m_styleAppListText);
		temp1.y = Screen.height * (ExtraY + 0.58f);
		GUI.Label(temp1, "Czech, Danish, Dutch, Esperanto", m_styleAppListText);
		temp1.y = Screen.height * (ExtraY + 0.61f);
		GUI.Label(temp1, "Finnish, French, Greek, Haitian", m_styleAppListText);
		temp1.y = Screen.height * (ExtraY + 0.64f);
		GUI.Label(temp1, "Hindi, Hungarian, Icelandic, Indonesian", m_styleAppListText);
		temp1.y = Screen.height * (ExtraY + 0.67f);
		GUI.Label(temp1, "Italian, Japanese, Korean, Latin", m_styleAppListText);
		temp1.y = Screen.height * (ExtraY + 0.7f);
		GUI.Label(temp1, "Portuguese, Romanian, Russian, Serbian", m_styleAppListText);
		temp1.y = Screen.height * (ExtraY + 0.73f);
		GUI.Label(temp1, "Spanish, Swedish, Thai, Welsh", m_styleAppListText);
		GUI.DrawTexture(Common.Rectangle(0.05f, 0.9f, 0.9f, 0.005f), Devider);
		GUI.EndGroup();
	}
	/// <summary>
	/// Game selection screen: a header with the XP bar, menu toggle, lessons shortcut and, when
	/// unpaid, an unlock button, then a 3x3 grid of game buttons. When unpaid, games 3 to 8 need
	/// levels 4, 8, 12, 16, 20 and 24; e.g. at level 10 Ladder and Kite start but Dynamite opens
	/// the purchase panel with TargetLevel "12".
	/// </summary>
	void SelectGame()
	{
		GUI.BeginGroup(Common.Rectangle(l_fSelectGame, 0, 1, 1));
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);
		GUI.DrawTexture(Common.Rectangle(0, 0, 1, 0.07f), TitleBar);
		GUI.DrawTexture(Common.Rectangle(0.3f, 0, 0.4f, 0.12f), TitleBar);
		GUI.DrawTexture(Common.Rectangle(0.35f, 0.07f, 0.3f, 0.04f), EmptyBar);
		// The bar width is 30% of the screen times XPFactor, so 0.75 fills 22.5%.
		GUI.DrawTexture(Common.Rectangle(0.35f, 0.07f, 0.3f * XPFactor, 0.04f), FilledBar);
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.font = m_styleTitleText.font;
		style.alignment = m_styleTitleText.alignment;
		style.fontSize = Screen.width / 20;
		GUI.Label(Common.Rectangle(0.35f, 0.07f, 0.3f, 0.04f), "Level " + LevelNum, style);
		Rect temp = Common.Rectangle(0.02f, 0, 0, 0.07f);
		temp.width = temp.height;
		if (GUI.Button(temp, string.Empty, m_styleMenuButton))
		{
			// The same button opens or closes the side menu depending on the current state.
			StartCoroutine((l_boolMenu)?(CloseMenu()):(OpenMenu()));
		}
		temp = Common.Rectangle(0.02f, 0.005f, 0, 0.06f);
		temp.width = temp.height;
		temp.x = Screen.width - (temp.width + Screen.width * 0.02f);
		GUI.DrawTexture(temp, m_arrtexMenuIcon[1]);
		if (GUI.Button(Common.Rectangle(0.85f, 0, 0.15f, 0.1f), string.Empty, style))
		{
			StartCoroutine(OpenLesson());
		}
		if (!Common.IsPaid)
		{
			temp = Common.Rectangle(0.775f, 0.005f, 0, 0.06f);
			temp.width = temp.height;
			temp.x -= temp.width / 2;
			GUI.DrawTexture(temp, m_liststyleGameIcon[9].normal.background);
			if (GUI.Button(Common.Rectangle(0.7f, 0, 0.15f, 0.1f), string.Empty, style))
			{
				ScreenID = 1;
				ShowFirstLine = false;
				StartCoroutine(OpenIAP());
			}
		}
		m_styleTitleText.fontSize = Screen.width / 15;
		GUI.Label(Common.Rectangle(0, 0, 1, 0.05f), "Lesson - " + LessonNumber, m_styleTitleText);
		GUI.enabled = !l_boolMenu && IsGUI;
		// rect keeps each game button at a fixed aspect, with the height derived from the width.
		temp = rect(0.05f, 0.1f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[0]))
		{
			RestContents();
			Common.CurrentGame = Common.GameName.Wizzard;
			Application.LoadLevel("Wizard2");
		}
		Rect tempRt = Common.Rectangle(0.05f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[0], m_styleGameName);
		temp = rect(0.37f, 0.1f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[1]))
		{
			RestContents();
			Common.CurrentGame = Common.GameName.Balloon;
			Application.LoadLevel("Ballon");
		}
		tempRt = Common.Rectangle(0.37f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[1], m_styleGameName);
		temp = rect(0.69f, 0.1f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[2]))
		{
			if (Common.IsPaid)
			{
				RestContents();
				Common.CurrentGame = Common.GameName.Ladder;
				Application.LoadLevel("Ladder2");
			}
			else
			{
				if (Common.Level >= 4)
				{
					RestContents();
					Common.CurrentGame = Common.GameName.Ladder;
					Application.LoadLevel("Ladder2");
				}
				else
				{
					ScreenID = 1;
					TargetLevel = "4";
					StartCoroutine(OpenIAP());
				}
			}
		}
		tempRt = Common.Rectangle(0.69f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[2], m_styleGameName);
		temp = rect(0.05f, 0.35f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[3]))
		{
			if (Common.IsPaid)
			{
				RestContents();
				Common.CurrentGame = Common.GameName.Kite;
				Application.LoadLevel("Kite");
			}
			else
			{
				if (Common.Level >= 8)
				{
					RestContents();
					Common.CurrentGame = Common.GameName.Kite;
					Application.LoadLevel("Kite");
				}
				else
				{
					ScreenID = 1;
					TargetLevel = "8";
					StartCoroutine(OpenIAP());
				}
			}
		}
		tempRt = Common.Rectangle(0.05f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[3], m_styleGameName);
		temp = rect(0.37f, 0.35f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[4]))
		{
			if (Common.IsPaid)
			{
				RestContents();
				Common.CurrentGame = Common.GameName.Dynamite;
				Application.LoadLevel("Dynamite");
			}
			else
			{
				if (Common.Level >= 12)
				{
					RestContents();
					Common.CurrentGame = Common.GameName.Dynamite;
					Application.LoadLevel("Dynamite");
				}
				else
				{
					ScreenID = 1;
					TargetLevel = "12";
					StartCoroutine(OpenIAP());
				}
			}
		}
		tempRt = Common.Rectangle(0.37f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[4], m_styleGameName);
		temp = rect(0.69f, 0.35f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[5]))
		{
			if (Common.IsPaid)
			{
				RestContents();
				// Grid also resets its timer to 120 and its saved score before loading.
				Common.GridTime = 120;
				PlayerPrefs.SetInt("GridScore", 0);
				Common.CurrentGame = Common.GameName.Grid;
				Application.LoadLevel("Grid");
			}
			else
			{
				if (Common.Level >= 16)
				{
					RestContents();
					Common.GridTime = 120;
					PlayerPrefs.SetInt("GridScore", 0);
					Common.CurrentGame = Common.GameName.Grid;
					Application.LoadLevel("Grid");
				}
				else
				{
					ScreenID = 1;
					TargetLevel = "16";
					StartCoroutine(OpenIAP());
				}
			}
		}
		tempRt = Common.Rectangle(0.69f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[5], m_styleGameName);
		temp = rect(0.05f, 0.6f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[6]))
		{
			if (Common.IsPaid)
			{
				RestContents();
				Common.CurrentGame = Common.GameName.Lemming;
				Application.LoadLevel("Lemming");
			}
			else
			{
				if (Common.Level >= 20)
				{
					RestContents();
					Common.CurrentGame = Common.GameName.Lemming;
					Application.LoadLevel("Lemming");
				}
				else
				{
					ScreenID = 1;
					TargetLevel = "20";
					StartCoroutine(OpenIAP());
				}
			}
		}
		tempRt = Common.Rectangle(0.05f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[6], m_styleGameName);
		temp = rect(0.37f, 0.6f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[7]))
		{
			if (Common.IsPaid)
			{
				RestContents();
				Common.CurrentGame = Common.GameName.HotAirBalloon;
				Application.LoadLevel("HotAirBalloon");
			}
			else
			{
				if (Common.Level >= 24)
				{
					RestContents();
					Common.CurrentGame = Common.GameName.HotAirBalloon;
					Application.LoadLevel("HotAirBalloon");
				}
				else
				{
					ScreenID = 1;
					TargetLevel = "24";
					StartCoroutine(OpenIAP());
				}
			}
		}
		tempRt = Common.Rectangle(0.37f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[7], m_styleGameName);
		temp = rect(0.69f, 0.6f, 0.26f, 1);
		if (GUI.Button(temp, string.Empty, m_liststyleGameIcon[8]))
		{
			// More Games only reacts when a URL is configured.
			if (Constants.MoreGamesURL != null && Constants.MoreGamesURL != string.Empty)
			{
			    print(Constants.MoreGamesURL);
				ScoreSceneController.ShowMoreGames();
			}
		}
		tempRt = Common.Rectangle(0.69f, 0, 0.19f, 0.02f);
		tempRt.y = temp.y + temp.height;
		GUI.Label(tempRt, Name[8], m_styleGameName);
		GUI.enabled = true;
		GUI.EndGroup();
	}
	public static void SetGui(bool _GUI)
	{
		IsGUI = _GUI;
	}
	/// <summary>
	/// Sends the music and sound flags joined together (e.g. "yn") for the current language. Only a
	/// successful reply slides the panel out; on error it stays open with the controls enabled
	/// again.
	/// </summary>
	IEnumerator CallSetting()
	{
		string URL = "http://www.lessonserver.example:8080/Brutal/resources/langsettings?idenc=" + Common.Getidenc() + "&sound=" + Common.Music + Common.Sound + "&language=" + Common.LangName;
		print(URL);
		WWW W = new WWW(URL);
		IsGUI = false;
		yield return W;
		IsGUI = true;
		if (string.IsNullOrEmpty(W.error))
		{
			print(W.text);
			StartCoroutine(CloseSetting());
		}
	}
	/// <summary>
	/// Slides the purchase panel in from the left (l_fIAP -1 to 0) while pushing the promo panel
	/// right, then hides the promo panel.
	/// </summary>
	IEnumerator CloseAllApp()
	{
		l_boolBuy = true;
		l_fIAP = -1;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fAllApp += 0.05f;
			l_fIAP += 0.05f;
			if (l_fIAP >= 0)
			{
				break;
			}
		}
		l_fIAP = 0;
		l_boolAllApp = false;
	}
	/// <summary>
	/// The reverse slide: the promo panel comes in from the right while the purchase panel moves
	/// left, then the purchase panel is hidden.
	/// </summary>
	IEnumerator OpenAllApp()
	{
		l_boolAllApp = true;
		l_fAllApp = 1;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fAllApp -= 0.05f;
			l_fIAP -= 0.05f;
			if (l_fAllApp <= 0)
			{
				break;
			}
		}
		l_fAllApp = 0;
		l_boolBuy = false;
	}
	/// <summary>
	/// Makes the panel that opened the purchase screen visible underneath at offset 0, slides the
	/// purchase panel down from 0 to 1, then hides it and resets ScreenID and ShowFirstLine.
	/// </summary>
	IEnumerator CloseIAP()
	{
		Debug.Log("in CloseIAP");
		if (ScreenID == 1)
		{
			l_boolSelectGame = true;
			l_fSelectGame = 0;
		}
		if (ScreenID == 2)
		{
			l_boolLessons = true;
			l_fLessons = 0;
		}
		l_boolBuy = true;
		l_fBuy = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fBuy += 0.05f;
			if (l_fBuy >= 1)
			{
				break;
			}
		}
		l_boolBuy = false;
		ScreenID = 0;
		ShowFirstLine = true;
	}
	/// <summary>
	/// Same end state as CloseIAP with no animation, usable from static code; the purchase panel
	/// ends hidden.
	/// </summary>
	public static void DoCloseIAP()
	{
		if (ScreenID == 1)
		{
			l_boolSelectGame = true;
			l_fSelectGame = 0;
		}
		if (ScreenID == 2)
		{
			l_boolLessons = true;
			l_fLessons = 0;
		}
		l_boolBuy = true;
		l_fBuy = 0;
		l_boolBuy = false;
		ScreenID = 0;
		ShowFirstLine = true;
	}
	/// <summary>
	/// Slides the purchase panel up from 1 to 0, about 20 steps, then stops drawing the panel it
	/// covers.
	/// </summary>
	IEnumerator OpenIAP()
	{
		l_boolBuy = true;
		l_fBuy = 1;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fBuy -= 0.05f;
			if (l_fBuy <= 0)
			{
				break;
			}
		}
		l_fBuy = 0;
		if (ScreenID == 1)
		{
			l_boolSelectGame = false;
		}
		if (ScreenID == 2)
		{
			l_boolLessons = false;
		}
	}
	/// <summary>
	/// The menu slides in from the left while the edit panel slides right; once it is off screen,
	/// OpenGame brings back the partly visible game panel.
	/// </summary>
	IEnumerator CloseEditProfile()
	{
		l_boolMenu = true;
		l_fMenu = -1;
		l_fEditProfile = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu += 0.05f;
			l_fEditProfile += 0.05f;
			if (l_fEditProfile >= 1)
			{
				break;
			}
		}
		l_fMenu = 0;
		l_boolEditProfile = false;
		StartCoroutine(OpenGame());
	}
	/// <summary>
	/// Prefills the form from Common and leaves the password blank so an unchanged submit keeps the
	/// old password; slides in over the menu.
	/// </summary>
	IEnumerator OpenEditProfile()
	{
		l_strName = Common.Name;
		l_strEmail = Common.Email;
		l_strPassword = string.Empty;
		l_fEditProfile = 1;
		l_boolEditProfile = true;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu -= 0.05f;
			l_fEditProfile -= 0.05f;
			if (l_fEditProfile <= 0)
			{
				break;
			}
		}
		l_fEditProfile = 0;
		l_boolMenu = false;
	}
	IEnumerator CloseSetting()
	{
		l_boolMenu = true;
		l_fMenu = -1;
		l_fSettings = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu += 0.05f;
			l_fSettings += 0.05f;
			if (l_fSettings >= 1)
			{
				break;
			}
		}
		l_fMenu = 0;
		l_boolSettings = false;
		StartCoroutine(OpenGame());
	}
	/// <summary>
	/// Refreshes the toggle icons from Common before sliding in, since another screen may have
	/// changed them.
	/// </summary>
	IEnumerator OpenSetting()
	{
		TempMusic = (Common.Music == "y")?(On):(Off);
		TempSound = (Common.Sound == "y")?(On):(Off);
		l_fSettings = 1;
		l_boolSettings = true;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu -= 0.05f;
			l_fSettings -= 0.05f;
			if (l_fSettings <= 0)
			{
				break;
			}
		}
		l_fSettings = 0;
		l_boolMenu = false;
	}
	/// <summary>
	/// Slides the stats panel back in from the left as the BPI panel leaves, then parks the BPI
	/// panel at offset 1.
	/// </summary>
	IEnumerator CloseSkill()
	{
		l_fProfileStates = -1;
		l_fSkill = 0;
		l_boolProfileStates = true;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fProfileStates += 0.05f;
			l_fSkill += 0.05f;
			if (l_fSkill >= 1)
			{
				break;
			}
		}
		l_fProfileStates = 0;
		l_fSkill = 1;
		l_boolSkill = false;
	}
	/// <summary>
	/// Slides the BPI panel over the stats panel, then parks the stats panel at -1 and stops
	/// drawing it.
	/// </summary>
	IEnumerator OpenSkill()
	{
		l_fProfileStates = 0;
		l_fSkill = 1;
		l_boolSkill = true;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fProfileStates -= 0.05f;
			l_fSkill -= 0.05f;
			if (l_fSkill <= 0)
			{
				break;
			}
		}
		l_fProfileStates = -1;
		l_fSkill = 0;
		l_boolProfileStates = false;
	}
	/// <summary>
	/// Rebuilds the unmastered list (resetting the tab) and slides the lessons list back in from
	/// the left as the word list leaves.
	/// </summary>
	IEnumerator CloseMaster()
	{
		l_fLessons = -1;
		l_fMaster = 0;
		l_boolLessons = true;
		LoadCurrent();
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fLessons += 0.05f;
			l_fMaster += 0.05f;
			if (l_fMaster >= 1)
			{
				break;
			}
		}
		l_fLessons = 0;
		l_fMaster = 1;
		l_boolMaster = false;
	}
	/// <summary>
	/// Loads the unmastered words before the slide so the word list opens on that tab with filled
	/// arrays.
	/// </summary>
	IEnumerator OpenMaster()
	{
		l_fLessons = 0;
		l_fMaster = 1;
		l_boolMaster = true;
		LoadCurrent();
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fLessons -= 0.05f;
			l_fMaster -= 0.05f;
			if (l_fMaster <= 0)
			{
				break;
			}
		}
		l_fLessons = -1;
		l_fMaster = 0;
		l_boolLessons = false;
	}
	IEnumerator CloseProfile()
	{
		l_boolMenu = true;
		l_fMenu = -1;
		l_fProfileStates = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu += 0.05f;
			l_fProfileStates += 0.05f;
			if (l_fProfileStates >= 1)
			{
				break;
			}
		}
		l_fMenu = 0;
		l_boolProfileStates = false;
		StartCoroutine(OpenGame());
	}
	/// <summary>
	/// Reads the mastered counts once on opening, so the stats stay fixed while the panel is shown.
	/// </summary>
	IEnumerator OpenProfile()
	{
		int[] mastered = Common.MastersData();
		MasteredWord = mastered[0].ToString();
		MasteredLesson = mastered[1].ToString();
		l_fProfileStates = 1;
		l_boolProfileStates = true;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu -= 0.05f;
			l_fProfileStates -= 0.05f;
			if (l_fProfileStates <= 0)
			{
				break;
			}
		}
		l_fProfileStates = 0;
		l_boolMenu = false;
	}
	/// <summary>
	/// Slides the lessons list out to the right while the menu comes back, then reopens the game
	/// panel through OpenGame.
	/// </summary>
	IEnumerator CloseLesson()
	{
		l_boolMenu = true;
		l_fMenu = -1;
		l_fLessons = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu += 0.05f;
			l_fLessons += 0.05f;
			if (l_fLessons >= 1)
			{
				break;
			}
		}
		l_fMenu = 0;
		l_boolLessons = false;
		StartCoroutine(OpenGame());
	}
	/// <summary>
	/// Builds the lesson icons before the first draw, then slides the menu, the game panel and the
	/// lessons list left together.
	/// </summary>
	IEnumerator OpenLesson()
	{
		SetLessons();
		l_fLessons = 1;
		l_boolLessons = true;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fMenu -= 0.05f;
			l_fSelectGame -= 0.05f;
			l_fLessons -= 0.05f;
			if (l_fLessons <= 0)
			{
				break;
			}
		}
		l_fLessons = 0;
		l_boolMenu = false;
		l_boolSelectGame = false;
	}
	/// <summary>
	/// Slides the game panel back from its offset (0.85 when the menu is open) to 0, then stops
	/// drawing the menu.
	/// </summary>
	IEnumerator CloseMenu()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fSelectGame -= 0.05f;
			if (l_fSelectGame <= 0)
			{
				break;
			}
		}
		l_fSelectGame = 0;
		l_boolMenu = false;
	}
	/// <summary>
	/// Pushes the game panel right to 0.85 so the menu drawn beneath is visible in the left 85% of
	/// the screen.
	/// </summary>
	IEnumerator OpenMenu()
	{
		l_boolMenu = true;
		l_fMenu = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fSelectGame += 0.05f;
			if (l_fSelectGame >= 0.85f)
			{
				break;
			}
		}
		l_fSelectGame = 0.85f;
	}
	/// <summary>
	/// Slides the game panel fully off to the right, then starts the given coroutine, which lets
	/// MenuButtonEvent chain a close and an open.
	/// </summary>
	IEnumerator CloseGame(IEnumerator Method)
	{
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fSelectGame += 0.05f;
			if (l_fSelectGame >= 1)
			{
				break;
			}
		}
		l_boolSelectGame = false;
		StartCoroutine(Method);
	}
	/// <summary>
	/// Brings the game panel back from 1 to 0.85, leaving the menu visible beside it; callers set
	/// l_boolMenu first.
	/// </summary>
	IEnumerator OpenGame()
	{
		l_boolSelectGame = true;
		l_fSelectGame = 1;
		while (true)
		{
			yield return new WaitForSeconds(0.015f);
			l_fSelectGame -= 0.05f;
			if (l_fSelectGame <= 0.85f)
			{
				break;
			}
		}
	}
	/// <summary>
	/// Like Common.Rectangle but derives the height from the width at 13:12, e.g. a 280 px wide
	/// button becomes about 303 px tall.
	/// </summary>
	Rect rect(float Left, float Top, float Width, float Height)
	{
		Rect temp = Common.Rectangle(Left, Top, Width, Height);
		temp.height = temp.width * 1.0833334f;
		return temp;
	}
	/// <summary>
	/// Replaces the banner with a new smart banner at the bottom of the screen, with the ad unit ID
	/// from Common.GetStringValue(9), and wires the logging handlers before loading.
	/// </summary>
	private void RequestBanner()
	{
        string _sAdmodID = Common.GetStringValue(9);
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(_sAdmodID, AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		bannerView.LoadAd(createAdRequest());
	}
	/// <summary>
	/// Replaces the interstitial, using the ad unit ID from Common.GetStringValue(10); it loads in
	/// the background until ShowInterstitial is called.
	/// </summary>
	private void RequestInterstitial()
	{
        string _sAdmodID = Common.GetStringValue(10);
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(_sAdmodID);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		interstitial.LoadAd(createAdRequest());
	}
	/// <summary>
	/// A plain request with no targeting or test devices.
	/// </summary>
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.Build();
	}
	/// <summary>
	/// Shows the interstitial only once it has loaded; otherwise it only logs. The ad must have
	/// been created by RequestInterstitial first.
	/// </summary>
	private void ShowInterstitial()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		} else {
			print("Interstitial is not ready yet.");
		}
	}
	/// <summary>
	/// Banner event handlers: each only logs the event.
	/// </summary>
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	private void HandleAdClosing(object sender, System.EventArgs args)
	{
		print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	/// <summary>
	/// Interstitial event handlers: each only logs the event.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	private void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
}
