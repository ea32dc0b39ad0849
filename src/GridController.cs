/*
 * Runs a matching round: nine pictures fill a three-by-three grid and three French words appear as
 * buttons below it, and the player selects a picture and then a word. Start loads the lesson,
 * scales the layout to the screen, and calls LoadGridImages. LoadGridImages uses GetTheID to
 * shuffle word indices and to pick three answers from the nine words pictured. OnGUI draws the
 * round and handles every click while IsPlay is true, and ButtonClick switches the tutorial and
 * pause state. After three answers the score is saved to PlayerPrefs and the scene reloads, and
 * the next Start adds that saved score back.
 */
using UnityEngine;
using System.Collections;

public class GridController : MonoBehaviour
{
	public AudioSource BackMusic;
	/// <summary>
	/// Grid origin, cell size and cell spacing in reference pixels; Scaling converts them to screen
	/// pixels before any rectangle is built.
	/// </summary>
	public float x = 25f;
	public float y = 43f;
	public float width = 48f;
	public float height = 48f;
	public float incx = 53.5f;
	public float incy = 53.5f;
	
	public float widthBubble = 0;
	public float heightBubble = 0;
	/// <summary>
	/// Layout of the three word buttons, stacked incY apart, also converted by Scaling.
	/// </summary>
	float bubbleX = 8;
	float bubbleY = 220;
	float bubbleWidth = 188;
	float bubbleHeight = 28;
	float incY = 35f;
	
	float comX = 20f;
	float comY = 205f;
	float comH = 25f;
	float comW = 65f;
	float comInc = 95f;
	
	public GUIStyle[] styleGrid = new GUIStyle[9];
	public GUIStyle[] styleBubble = new GUIStyle[3];
	
	public GUIStyle stl = new GUIStyle();
	
	private Rect[] rectGrid;
	private Rect[] rectBubble;
	private int[] gridPos;
	private int[] bubblePos;
	/// <summary>
	/// Maps each grid cell to a position in rand; GetTheID sets it to the identity order.
	/// </summary>
	private int[] imagePos;
	
	private int[] imageID;
	
	/// <summary>
	/// rand is a shuffled permutation of word indices whose first nine entries are the pictured
	/// words; answer holds the three word indices shown as buttons.
	/// </summary>
	int[] rand;
	int[] answer;
	
	string[] french ;
	
	/// <summary>
	/// State of each word button: 0 unanswered, 1 correct, 2 incorrect.
	/// </summary>
	int[] completeTask ;
	
	bool gridButtonPress = false;
	bool bubbleButtonPress = false;
	
	int gridValue = 0;
	int bubbleValue = 0;
	int bubbleButtonNo = 0;
	
	public TextMesh scoreText;
	public GUIText congrats;
	public GUIText levelComplete;
	int score= 0;
	
	public Texture[] textures;
	public Texture gridTexture = null;
	public Texture bubbleTexture = null;
	
	float tutorialBtX = 53;
	float tutorialBtY;
	float tutorialBtW = 20;
	float tutorialBtH = 24;
	bool tutorialChack = false;
	public GameObject tutorial;
	
	public float backX = 0;
	public float backY = 0;
	public float backWidth = 0;
	public float backHeight = 0;
	
	/// <summary>
	/// Colour for a correct answer; r keeps its default of 0, giving a green tint.
	/// </summary>
	float g = (float)130/255;
	float b = (float)50/255;
	float r;
	
	/// <summary>
	/// Marks the selected grid cell; OnGUI keeps at most one entry true.
	/// </summary>
	bool[] flag ;
	
	/// <summary>
	/// OnGUI draws nothing while this is false.
	/// </summary>
	bool IsPlay = true;
	
	public GameObject textBorderObject;
	public GameObject bubbleObject;
		
	public AudioClip CorrectSound ;
	public AudioClip InCorrectSound ;
	private string LesNum ;
	string Word = string.Empty;
	int AnsCounter ;
	
	void Start()
	{
		LesNum = PlayerPrefs.GetString("LessonNum","1");
		if(Common.Music == "y")
		{
			BackMusic.Play();
		}
		
		// Must run before LoadGridImages, which indexes Common.XMLData.
		Common.ReadXML(LesNum);
		congrats.text = string.Empty;
		levelComplete.text = string.Empty;
		// Must precede the rectangle loop below, which uses the scaled sizes.
		Scaling();
		
		flag = new bool[9];
		rectGrid =new Rect[9];
		rectBubble =new Rect[3];
		gridPos = new int[9];
		bubblePos = new int[3];
		imagePos = new int[9];
		
		textures = new Texture[9];
		completeTask = new int[3];
		
		IsPlay = true;
		
		// WaitForFinish stores GridScore before reloading, so the running score carries into the
		// new round.
		score += PlayerPrefs.GetInt("GridScore",0);
		tutorial.SetActive(tutorialChack);
		
		gridTexture = Resources.Load("GridBorder") as Texture;
		bubbleTexture = Resources.Load("TextBorder") as Texture;		
		CorrectSound = (AudioClip)Resources.Load("audios/Hot_right", typeof(AudioClip));
		InCorrectSound = (AudioClip)Resources.Load("audios/Hot_wrong", typeof(AudioClip));
		
		for(int i=0; i<flag.Length ;i++)
		{
			flag[i] = false;
		}
		
		for(int i=0;i<3;i++)
		{
			for(int j=0;j<3;j++)
			{
				// Row-major index: row 1, column 2 is cell 5, placed at x+2*incx, y+incy.
				rectGrid[j+i*3]=new Rect(x+incx*j, y+incy*i, width, height);
				gridPos[j+i*3] = (j+i*3) ;
			}
			
			rectBubble[i] = new Rect(bubbleX, bubbleY+incY*i, bubbleWidth, bubbleHeight);
			bubblePos[i] = i;
		}
		
		textBorderObject.SetActive(false);			
		// Shows the current score without changing it.
		AddScore(0);		
		
		// The tutorial, and with it the pause, opens on its own only when this key is absent;
		// setting the key marks the tutorial as seen.
		if(!PlayerPrefs.HasKey("GridTutorial"))
		{
			PlayerPrefs.SetInt("GridTutorial",1);
			ButtonClick("Help");
		}
		
		LoadGridImages(LesNum);		
		
	}
	
	IEnumerator StartGame()
	{
		// Opens the tutorial, disables its collider so it can't be clicked for two seconds, then
		// closes it again.
		ButtonClick("Help");
		tutorial.collider.enabled = false;
		yield return new WaitForSeconds(2);
		tutorial.collider.enabled = true;
		ButtonClick("Help");
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
	}

	
	void LoadGridImages(string LesNum)
	{		
		GetTheID(LesNum);
		for(int i=0;i<9;i++)
		{
			// Subtracting the first entry's ID turns an image ID into a zero-based index into
			// Common.XMLData: with a first ID of 100, ID 103 gives 3.
			int MyID = imageID[rand[imagePos[i]]] - int.Parse(Common.XMLData[0].ID);
			print(MyID);
			textures [i] = Common.XMLData[MyID].Image;
			styleGrid [i].normal.background = textures [i] as Texture2D;
			// The picture is the normal background; gridTexture draws a border while the cell is
			// pressed.
			styleGrid[i].onActive.background = gridTexture as Texture2D;
		}
	}
	
	void GetTheID(string LesNum)
	{	
		imageID = Common.ImageIDInt();	
		french = Common.FrenchText();
		
		// One index per French word; the nine-cell loops need at least nine words.
		rand = new int[french.Length];
		answer = new int[3];
		
		for(int i=0;i<rand.Length; i++)
		{
			rand[i] = i;
		}
		
		rand = shuffle(rand);
		
		for(int i=0;i<9;i++)
		{
			imagePos[i] = i;
		}
		
		System.Collections.Generic.List<int> tempAnswer =  new System.Collections.Generic.List<int>();
		
		for(int i=0;i<9;i++)
		{
			tempAnswer.Add(rand[i]);
		}
		
		// A word that Common.IsCompleted reports as done is redrawn unless Random.value falls
		// below 0.3, so it survives each draw with a 30% chance; removing each pick keeps the
		// three answers distinct.
		for(int i=0;i<3;i++)
		{
			do
			{
				answer[i] = tempAnswer[Random.Range(0, tempAnswer.Count)];
			}		
			while(Common.IsCompleted(Common.XMLData[answer[i]].English) && Random.value >= 0.3f);			
			tempAnswer.Remove(answer[i]);
		}
	}
	
	int[] shuffle(int[] rand)
	{
		for(int i=0; i < rand.Length; i++)
		{
			// Random.Range with floats can return its upper bound, so that bound is kept below
			// Length and truncation yields i through Length-1: with Length 9 and i 0, a value up
			// to 8.9 gives at most 8.
			int pos = (int) Random.Range(i, rand.Length-0.1f );
			Swap(ref rand[i], ref rand[pos]);
		}
		return rand;
	}
	
	void Swap(ref int x, ref int y)
	{
		int temp ;
		
		temp = x;
		x = y;
		y = temp;
	}
	
	void ButtonClick(string ButtonName)
	{
		print(ButtonName);
		if(ButtonName == "Help")
		{			
			tutorialChack = !tutorialChack;
			tutorial.SetActive(tutorialChack);

			// Opening the tutorial leads to "Play", which pauses the round, and closing it leads
			// to "Pause", which resumes it.
			string btnName = tutorialChack == true ? "Play" : "Pause";
			
			// The control button's ID is updated before SetID is sent, so the button refreshes
			// from the new value.
			GameObject.Find("ControlPlay").GetComponent<Button>().ID = btnName == "Play" ? "Play" : "Pause";
			GameObject.Find("ControlPlay").SendMessage("SetID");
			ButtonClick(btnName);
		}
		else if(ButtonName == "Play") 
		{
			IsPlay = false; 
			iGUI.iGUICountdown countdown = FindObjectOfType(typeof(iGUI.iGUICountdown)) as iGUI.iGUICountdown;
			// Pausing also stops the countdown timer.
			countdown.enabled = IsPlay;
		}
		else if(ButtonName == "Pause") 
		{
			IsPlay = true; 
			iGUI.iGUICountdown countdown = FindObjectOfType(typeof(iGUI.iGUICountdown)) as iGUI.iGUICountdown;
			countdown.enabled = IsPlay;			
			
			// Closes the tutorial if it is still showing when play resumes from elsewhere.
			if(tutorial.activeSelf)
			{
				tutorialChack = !tutorialChack;
				tutorial.SetActive(tutorialChack);
			}
		}
		else if(ButtonName == "MusicOn")
		{
			// MusicOn sets the global volume to 0 and MusicOff sets it to 1.
			AudioListener.volume = 0;
		}
		else if(ButtonName == "MusicOff")
		{
			AudioListener.volume = 1;
		}
	}
	
	void OnGUI(){
		if(!IsPlay)
			return;
		
		for(int i=0;i<3;i++)
		{
			for(int j=0;j<3;j++)
			{
				rectGrid[j+i*3]=new Rect(x+incx*j, y+incy*i, width, height);
			}
		}
		if(!tutorialChack)
		{
			for(int i=0; i<9; i++)
			{
				Rect rect = rectGrid[i];
				
				if(flag[i])
				{
					// A selected cell grows by 9 pixels on each side: a 48x48 cell at (25,43) is
					// drawn 66x66 at (16,34).
					rect.x -= 9;
					rect.y -= 9;
					rect.height = rect.height + 18;
					rect.width = rect.width + 18;
				}
				
				if(GUI.Button(rect, "", styleGrid[i]))
				{
					// Keeps the word index behind this cell so it can be compared with the chosen
					// word.
					gridValue = rand[imagePos[i]];
					gridButtonPress = true;					
					// A second click on the same cell deselects it, and selecting a cell clears
					// all the others.
					flag[i] = !flag[i];
					
					for(int j=0;j<9;j++)
					{
						if(i!=j)
							flag[j] = false;
					}
				}
			}		
			
			for(int i=0; i<3; i++)
			{
				// Answered buttons only show their result, and clicks on them are ignored.
				if(completeTask[i] == 1)
				{
					styleBubble[i].normal.textColor = new Color(r, g, b, 1);
					GUI.Button(rectBubble[i], "CORRECT!", styleBubble[i]);
				}
				else if(completeTask[i] == 2)
				{
					styleBubble[i].normal.textColor = new Color(1, 0, 0, 1);
					GUI.Button(rectBubble[i], "INCORRECT!", styleBubble[i]);
				}		
				else
				{
					styleBubble[i].normal.textColor = new Color(0, 0, 0, 1);
					if(GUI.Button(rectBubble[i], french[answer[i]], styleBubble[i]))
					{
						Word = french[answer[i]];
						
						// GetComponentsInChildren also returns bubbleObject's own transform at
						// index 0, so button i uses entry i+1.
						Transform[] TextPosition = bubbleObject.transform.GetComponentsInChildren<Transform>();
						textBorderObject.transform.position = TextPosition[i+1].position;
						// A word click counts only while a grid cell is selected, so the player
						// must pick the picture first.
						for(int j=0;j<9;j++)
						{
							if(flag[j])
							{
								bubbleButtonPress = true;
							}
						}						
						
						textBorderObject.SetActive(true);
				
						bubbleValue = answer[i];
						bubbleButtonNo = i;
					}	
				}	
			}
			
			if(completeTask[bubbleButtonNo] == 0 && gridButtonPress && bubbleButtonPress)
			{
				if(gridValue ==  bubbleValue)
				{
					Common.CorrectAns(Word);
					print("Correct!");
					if(Common.Sound == "y")
					{
						audio.PlayOneShot(CorrectSound);
					}
					completeTask[bubbleButtonNo] = 1;
					AddScore(10);
				}
				else
				{
					Common.IncorrectAns(Word);
					iGUI.iGUICountdown countdown = FindObjectOfType(typeof(iGUI.iGUICountdown)) as iGUI.iGUICountdown;

					// Takes 10 from the timer without going below zero: 25 becomes 15, and 7
					// becomes 0.
					countdown.value -= countdown.value < 10 ? countdown.value : 10;
					print("Wrong");
					if(Common.Sound == "y")
					{
						audio.PlayOneShot(InCorrectSound);
					}
					completeTask[bubbleButtonNo] = 2;
				}
				
				IncCounter();
				// Clearing the selection means each pairing is judged only once.
				gridButtonPress = bubbleButtonPress = false;
				flag = new bool[9];
			}
		}
	}
	
	public void FinishthisGame()
	{
		StaticController.LoadScoreScene(true, "Grid", "Perception", score,Common.GameName.Grid);
	}
	
	void IncCounter()
	{
		AnsCounter ++;
		// Three answers, right or wrong, end the round.
		if(AnsCounter == 3)
		{
			StartCoroutine(WaitForFinish());
		}
	}
	
	IEnumerator WaitForFinish()
	{
		// After a one-second pause, keeps the remaining time and the score, then reloads this
		// scene for a new round.
		yield return new WaitForSeconds(1);
		Common.GridTime = iGUICode_Grid.getInstance().countdown1.value;
		PlayerPrefs.SetInt("GridScore",score);
		Application.LoadLevel(Application.loadedLevelName);
	}
	bool GameFinish()
	{
		// True once no word button is still unanswered.
		for(int i=0; i<3; i++)
		{
			if(completeTask[i] == 0)
				return false;
		}
		return true;
	}
	
	void SetResult()
	{		
	}
	
	void Scaling()
	{
		print(Screen.height + " " + Screen.width);
		
		// The layout follows screen height: with a reference height of 480 and a 960-pixel screen,
		// scale is 2.
		float scale = (float)Screen.height / StaticController.myScreenHeight;
		// Centres the reference-width area horizontally: with scale 2, a 1000-pixel screen and a
		// reference width of 400, the offset is 500 - 400 = 100, so x 25 becomes 150.
		x = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + x * scale;
		incy = incy*scale;
		y = y*scale;
		height = height*scale;
		incx = incx*scale;
		width = width*scale;
		
		bubbleX = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + bubbleX*scale;
		bubbleY = bubbleY*scale;				
		bubbleWidth = bubbleWidth*scale;
		bubbleHeight = bubbleHeight*scale;
		incY = incY*scale;
		
		tutorialBtX = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + tutorialBtX*scale;	
		tutorialBtH = tutorialBtH*scale;
		tutorialBtW = tutorialBtW*scale;		
		
		backX = (float)Screen.width / 2 - StaticController.myScreenWidth * scale / 2 + (StaticController.backX * scale);		
		backY = StaticController.backY * scale;		
		backWidth = StaticController.backWidth * scale;		
		backHeight = StaticController.backHeight * scale;
		
	}
	
	public void AddScore(int value)
	{
		// A negative change is ignored once the score is at or below zero, but a score of 5 with
		// -10 still becomes -5.
		if (score <= 0 && value < 0) 
			return;
		
		score += value;		
		UpdateScore();
	}
	void UpdateScore()
	{
		scoreText.text = "" + score;
	}
}
