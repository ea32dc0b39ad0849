/*
 * Runs a word-ordering game with four English words in a left column and four French words in a
 * right column, one pair per row. Start reads the word pairs from the lesson6 text asset, shuffles
 * which pairs are used, and shuffles only the right column's order. Clicking row 1, 2 or 3 in
 * either column swaps that entry with the one above it and costs 10 points. When every row pairs
 * an English word with its translation, OnGUI loads the score scene.
 */
using UnityEngine;
using System.Xml;
using System.Xml.XPath;

public class LadderController : MonoBehaviour {
	private Rect[] LeftRect ;
	private Rect[] RightRect ;
	
	private int[] LeftPos;
	private int[] RightPos;
	int[] rand ;
	
	float x = 18f;
	float y = 28f;
	float height = 68f;
	float width = 62f;
	float incy = 70f;
	float incx = 100f;
	
	float comX = 20f;
	float comY = 205f;
	float comH = 25f;
	float comW = 65f;
	float comInc = 95f;
	
	public GUIStyle stl = new GUIStyle();
	GameObject gameObject;
	
	string [] english ;
	string [] french ;
	
	/// <summary>
	/// Starts at 100, and each swap costs 10; AddScore stops it at 0, so ten swaps use it all up.
	/// </summary>
	int score = 100;
	
	public float backX = 0;
	public float backY = 0;
	public float backWidth = 0;
	public float backHeight = 0;
	
	float tutorialBtX = 53;
	float tutorialBtY;
	float tutorialBtW = 20;
	float tutorialBtH = 24;
	bool tutorialChack = false;
	public GameObject tutorial;
	
	
	// Use this for initialization
	void Start () {
		
		congrats.text = string.Empty;
		levelComplete.text = string.Empty;
		
		print(Screen.width);
		LeftRect = new Rect[4];
		RightRect =  new Rect[4];
		LeftPos = new int[4];
		RightPos = new int[4];
		tutorial.SetActive(false);
		
		Scaling();
		
		for(int i=0; i < 4; i++)
		{
			// Row i sits at y+i*incy, and the right column sits incx to the right of the left one.
			LeftRect[i] = new Rect(x, y+i*incy, width, height);
			RightRect[i] = new Rect(x+incx, y+i*incy, width, height);
			LeftPos[i] = i;
			RightPos[i] = i;
		}
		SetData();
		// Only the first four shuffled indices are shown, so this picks which pairs appear;
		// shuffling RightPos puts the columns out of step, unless it returns the identity order,
		// which completes the level at once.
		rand = shuffle(rand);
		RightPos = shuffle(RightPos);
		
		UpdateScore();
	}
	
	void Update()
	{
		for(int i=0; i < 4; i++)
		{
			// Rectangles are rebuilt each frame from the scaled fields.
			LeftRect[i] = new Rect(x, y+i*incy, width, height);
			RightRect[i] = new Rect(x+incx, y+i*incy, width, height);
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
		
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(tutorialBtX, tutorialBtY, tutorialBtW, tutorialBtH), "", stl))
		{			
			tutorialChack = !tutorialChack;
			tutorial.SetActive(tutorialChack);
		}	
		
		if(!tutorialChack)				
		{
			if(!LevelComplete())
			{
				// Swap buttons are handled first, and the labels are then drawn over the same
				// rectangles.
				LeftPos = swp(1, 4, LeftRect, LeftPos);
				RightPos = swp(1, 4, RightRect, RightPos);
				
				for(int i=0; i<4; i++)
				{
					// A row matches when LeftPos[i] equals RightPos[i], because both sides then
					// read the same rand entry.
					GUI.Button(LeftRect[i], english[rand[LeftPos[i]]], stl);
					GUI.Button(RightRect[i], french[rand[RightPos[i]]], stl);
				}	
			}
			else
			{
				// Runs on every GUI event for as long as the level stays complete.
				StaticController.LoadScoreScene(true, "Ladder", "WordRecall", score,Common.GameName.Ladder);
			}
		}		
		
	}
	
	void SetData()
	{		
		TextAsset textAsset = (TextAsset)Resources.Load("lesson6", typeof(TextAsset));
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);
		XPathNavigator nav = xmlDoc.CreateNavigator();
		
		int count = 0;
		// The first pass only counts nodes, to size the arrays.
		foreach (XPathNavigator node in nav.Select("//frenchtext")) 
		{
			count ++;
		}					
		
		Debug.Log("French Text: " + count);				
		french = new string[count];
		english = new string[count];
		rand = new int[count];
		
		count = 0;
		foreach (XPathNavigator node in nav.Select("//frenchtext")) 
		{
			french[count++] = StringFormat(node.Value);
		}
		
		count = 0;
		
		foreach (XPathNavigator node in nav.Select("//englishtext")) 
		{
			// English nodes beyond the French count are skipped; if there are fewer, the remaining
			// entries stay null.
			if(count < english.Length)
				english[count++] = StringFormat(node.Value);
		}
		
		// rand covers only the English entries actually filled, and the rows need at least four.
		for(int i=0;i<count;i++)
		{
			rand[i] = i;
		}
	}
	
	string StringFormat(string str)
	{
		string strReturn=string.Empty;
		for(int i=0; i<str.Length; i++)
		{
			strReturn += str[i];
			// Breaks after indices 8, 16 and so on: "abcdefghijk" becomes "abcdefghi", then a
			// newline, then "jk".
			if(i!=0 && i%8 == 0)
			{
				strReturn += "\n";
			}
		}
		return strReturn;
	}
	
	int[] swp(int a, int b, Rect[] rr, int[] arr)
	{
		// Starting at a leaves row 0 without a swap button, since it has no row above.
		for(int i=a;i<b; i++)
		{
			if(GUI.Button(rr[i], "",  stl)) 
			{
				swap(ref arr[i], ref arr[i-1]);
				AddScore(-10);
			}		
		}
		return arr;
	}
	
	
	
	
	int[] shuffle(int[] rand)
	{
		for(int i=0; i < rand.Length; i++)
		{
			int pos = (int) Random.Range(i, rand.Length-0.1f );
			swap(ref rand[i], ref rand[pos]);
		}
		return rand;
	}
	public GUIText scoreText;
	public GUIText congrats;
	public GUIText levelComplete;
	void swap(ref int a, ref int b)
	{
		int temp ;
		
		temp = a;
		a = b;
		b = temp;
	}
	
	
	bool LevelComplete()
	{
		for(int i=0; i<4; i++)
		{
			if(LeftPos[i] != RightPos[i])
				return false;
		}
		return true;
	}
	
	void Scaling()
	{
		float scale = (float)Screen.height / StaticController.myScreenHeight;
		// Centres the reference-width area horizontally, in the same way as the vertical scale
		// factor.
		x = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + x * scale;
		incy = incy* scale;
		y = y*scale;
		height = height*scale;
		incx = incx*scale;
		width = width*scale;
		
		comX = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + comX*scale;
		comY = comY*scale;
		comH = comH*scale;
		comW = comW*scale;
		comInc = comInc*scale;					
		
		tutorialBtX = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + tutorialBtX*scale;	
		tutorialBtH = tutorialBtH*scale;
		tutorialBtW = tutorialBtW*scale;		
		
		backX = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + (StaticController.backX * scale);		
		backY = StaticController.backY * scale;		
		backWidth = StaticController.backWidth * scale;		
		backHeight = StaticController.backHeight * scale;
		
	}
	
	void AddScore(int value)
	{
		score += value;
		if (score <= 0)
		{		
			score = 0;
		}
		UpdateScore();
	}
	
	void UpdateScore()
	{
		scoreText.text = "Score : "  + score;
	}	
}
