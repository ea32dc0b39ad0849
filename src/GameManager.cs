/*
 * Runs a word-building game. A random entry is taken from Common.XMLData, the text in one language
 * is shown, and the word or words in the other language are split into shuffled letter tiles, with
 * one row for each space-separated word. The player drags a tile onto another tile in the same
 * row. Update then moves the two tiles toward each other's start places, swaps them in
 * questLetters, and Check compares the joined tile text with answerWord. A right answer plays the
 * entry's audio, adds a cliff, adds 100 to the score and builds the next word. PrimaryObject,
 * SecondaryObject and InTransition hold the swap state shared by Update and CreateNewProb, and
 * Time.timeScale, set by the Help and Play/Pause buttons, controls whether Update handles any
 * input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using iGUI;
using UnityEngine;
using SmartLocalization;
public class GameManager : MonoBehaviour
{
	public AudioSource BackMusic;		
	public int playLevel;
	public float playTime = 0;
	public float questCount = 0;
	public TextMesh txtmeshScore;
	public GUIText txtScore;
	public GUIText txtTile;	
	public GUIText txtTrail;	
	public GUITexture[] lifeStars;
	AudioStore audStore;
	public int score = 0;
	
	public int nCur = 0;
	public int nPressed = 0;
	public int lives = 5;

	public GameObject blinkObj;
	public TextMesh meshMessage;
	public GUITexture texMessage;
	public bool canClick = false;
	public bool testCheck = false; 
	public TextMesh questText;
	public GameObject letterPrefab;
	public CliffRoute cliffRoute;
	public WordStore wordStore;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	public float levelUpTime = 10f;
	public int levelUpCount = 6;
	public float totalTime = 150f;
	bool HelpShown = false;
	public GameObject HelpQuad;	
	int ID;
	string answerWord;

	public List<int> QuestOrder = new List<int>();
	public QuestWord questWord = new QuestWord("spanish","english");
	/// <summary>
	/// The order of this list is the order the player has spelled; Update swaps its entries and
	/// CheckIfRight joins them.
	/// </summary>
	public List<QuestLetter> questLetters = new List<QuestLetter>();
	/// <summary>
	/// Start position of each tile by list index, filled by CreateNewProb and read by SwipLetters.
	/// </summary>
	public List<Vector3> letPoses = new List<Vector3>();
	/// <summary>
	/// Index into questLetters, with -1 meaning none; SwipLetters reads letOne and letTwo, then
	/// sets both back to -1.
	/// </summary>
	public int letOne = -1;
	public int letTwo = -1;

	public AudioClip C;
	public GameObject PrimaryObject;
	public GameObject SecondaryObject;
	/// <summary>
	/// True while a dragged tile and its target are moving to their new places; touches are ignored
	/// until the swap completes.
	/// </summary>
	public bool InTransition;
	public bool IsEnglish;
	/// <summary>
	/// Start place of the picked tile, saved before it is dragged so that a rejected drop can send
	/// it back.
	/// </summary>
	public Vector3 PrimaryObjectPosition = Vector3.zero;
	public Vector3 SecondaryObjectPosition = Vector3.zero;

	// Use this for initialization
	IEnumerator Start ()
	{	
		// The lesson defaults to "1"; its data must be loaded before CreateNewProb indexes
		// Common.XMLData.
		LevelNum = PlayerPrefs.GetString("LessonNum" , "1");
		if(Common.Music == "y")
		{
			BackMusic.Play();
		}	
		Common.ReadXML(LevelNum);
		yield return new WaitForSeconds(0);
		audStore = FindObjectOfType(typeof(AudioStore)) as AudioStore;
		cliffRoute = FindObjectOfType (typeof(CliffRoute)) as CliffRoute;
		// Only on the first run the key is missing, so help opens once and pauses time;
		// CreateNewProb's WaitForSeconds uses scaled time, so the tiles appear only after play
		// resumes.
		if(!PlayerPrefs.HasKey("LemmingTutorial"))
        {
            PlayerPrefs.SetInt("LemmingTutorial",1);
			ButtonClick("Help");
        }
		StartCoroutine(CreateNewProb(1));
	}

	IEnumerator StartGame()
	{
		ButtonClick("Help");		
		HelpQuad.collider.enabled = false;
        yield return new WaitForSeconds(0.000002f);
		HelpQuad.collider.enabled = true;
		ButtonClick("Help");		
		StartCoroutine(CreateNewProb(1));
	}

	void CheckData()
	{
		StartCoroutine(Check());
	}

	/// <summary>
	/// The 2-second wait lets the word's audio play, and StartCoroutine runs CreateNewProb up to
	/// its first yield, so the new tiles exist before the score text changes.
	/// </summary>
	IEnumerator Check()
	{
		// canClick stays false from a right answer until the next word is shown, so the word is
		// rewarded once.
		if(canClick && CheckIfRight())
		{
			canClick = false;
			Common.CorrectAns(answerWord);
			cliffRoute.AddCliff ();
			audio.clip = Common.XMLData[ID].Audio;
			audio.Play();
			yield return new WaitForSeconds(2);
			StartCoroutine (CreateNewProb(1));
			ShowUpScore(100);
		} 
	}

	
	
	/// <summary>
	/// Marks the current word as wrong and passes score and category through StaticController for
	/// ScoreScene.
	/// </summary>
	void GameOver()
	{
		Common.IncorrectAns(answerWord);
		Common.CurrentGame = Common.GameName.Lemming;
		StaticController.score = score;
		StaticController.category  = "Spelling";
		Application.LoadLevel("ScoreScene");
	}


	// Update is called once per frame
	void Update ()
	{
		// Lets a new word be forced from the Inspector; the flag is cleared so it fires once.
		if(testCheck)
		{
			StartCoroutine(CreateNewProb(1));
			testCheck = false;
		}
		if(Time.timeScale!=0)
		{
		if(PrimaryObject !=null && SecondaryObject != null)
		{
			// Both tiles were put on Ignore Raycast when picked, so rays reached the tile under
			// them; they go back to Default while they move.
			if(PrimaryObject.layer != LayerMask.NameToLayer("Default"))
			{
				PrimaryObject.layer = LayerMask.NameToLayer("Default");
			}
			if(SecondaryObject.layer != LayerMask.NameToLayer("Default"))
			{
				SecondaryObject.layer = LayerMask.NameToLayer("Default");
			}
			// MoveTowards moves each tile 0.08 units per frame and stops exactly on its target, so
			// the zero-distance test below is reached.
			PrimaryObject.transform.position = Vector3.MoveTowards(PrimaryObject.transform.position,SecondaryObjectPosition, 0.08f);
			SecondaryObject.transform.position = Vector3.MoveTowards(SecondaryObject.transform.position,PrimaryObjectPosition, 0.08f);
			if(Vector3.Distance(PrimaryObject.transform.position,SecondaryObjectPosition) == 0 && Vector3.Distance(SecondaryObject.transform.position,PrimaryObjectPosition) == 0)
			{
				// The list indices are found by matching colliders; when a tile was sent back to
				// itself both indices are the same and the swap changes nothing.
				int IndexOne = -1;
				int IndexTwo = -1;				
					for(int i=0;i<questLetters.Count;i++)
					{
						if(questLetters[i].qTr.collider==PrimaryObject.collider)
						{
							IndexOne = i;
						} 
						if(questLetters[i].qTr.collider == SecondaryObject.collider)
						{
							IndexTwo = i;
						}
					}
					QuestLetter qL = questLetters[IndexOne];
					questLetters[IndexOne] = questLetters[IndexTwo];
					questLetters[IndexTwo] = qL;
				PrimaryObject = null;
				SecondaryObject = null;
				InTransition = false;
				CheckData();
			}
		}
		// A touch's Began phase picks a tile, Moved/Stationary drags it, and Ended picks the drop
		// target.
		foreach( Touch t in Input.touches)
		{
			if(!InTransition)
			{
				if(t.phase == TouchPhase.Began)
				{
					if(PrimaryObject == null)
					{
						Ray R = Camera.main.ScreenPointToRay(t.position);
						RaycastHit Hit;
						if(Physics.Raycast(R,out Hit,200))
						{
							// Only letter tiles carry the "Line" tags set in CreateNewProb, so
							// other colliders cannot be picked.
							if(Hit.collider.gameObject.tag.StartsWith("Line"))
							{
								PrimaryObjectPosition = Hit.collider.gameObject.transform.position;
								PrimaryObject = Hit.collider.gameObject;
								PrimaryObject.layer = LayerMask.NameToLayer("Ignore Raycast");
							}
						}
					}
				}
				
				if(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
				{	
					if(PrimaryObject != null)
					{
						Vector3 vecTouch = Camera.main.ScreenToWorldPoint(t.position);
						// The tile follows the finger in x and y and keeps its own z.
						PrimaryObject.transform.position = new Vector3(vecTouch.x,vecTouch.y,PrimaryObject.transform.position.z);
					}
				}

				if(t.phase == TouchPhase.Ended)
				{
					Ray R = Camera.main.ScreenPointToRay(t.position);
					RaycastHit Hit;
					// The PrimaryObject test lets a drop finish even if the ray hits nothing, in
					// which case Hit.collider is null.
					if(Physics.Raycast(R,out Hit,200) || PrimaryObject != null)
					{
						if(PrimaryObject != null)
						{
							// Equal tags mean the same word row, so tiles swap only within one
							// row.
							if(Hit.collider != null && PrimaryObject.tag == Hit.collider.gameObject.tag)
							{
								SecondaryObjectPosition = Hit.collider.gameObject.transform.position;							
								SecondaryObject = Hit.collider.gameObject;
								SecondaryObject.layer = LayerMask.NameToLayer("Ignore Raycast");
							}
							else
							{								
								// A drop on a different tag, or where no collider is hit, sends the
								// tile back to its own start place.
								SecondaryObject = PrimaryObject;
								SecondaryObjectPosition = PrimaryObjectPosition;
							}
							InTransition = true;
						}
					}
				}
			}

		}
		}
	}

	/// <summary>
	/// Help flips the panel and sets the ControlPlay button to "Play" while help shows, then calls
	/// itself. "Play" sets timeScale to 0 and hides the countdown, the question and the tiles, and
	/// "Pause" sets it back to 1 and shows them.
	/// </summary>
	void ButtonClick(string ButtonName)
	{
		if(ButtonName == "Help")
		{
			HelpShown = !HelpShown;
			HelpQuad.SetActive(HelpShown);
			string tagVal = HelpShown ? "Play" : "Pause";
			GameObject.Find("ControlPlay").GetComponent<Button>().ID = tagVal;
			GameObject.Find("ControlPlay").SendMessage("SetID");
			ButtonClick(tagVal);
		}
		else if(ButtonName == "Play" || ButtonName == "Pause")
		{
			Time.timeScale = ButtonName == "Play" ? 0 : 1;
			bool ShowStatus = ButtonName == "Play" ? false : true;
        	iGUICountdown countTimer = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
        	countTimer.enabled = ShowStatus;
			questText.gameObject.SetActive(ShowStatus);
			foreach(QuestLetter qL in questLetters)
			{
				qL.qTr.gameObject.SetActive(ShowStatus);
			}
			// Resuming while help is still visible also hides help, which keeps HelpShown matching
			// the panel.
			if(ShowStatus && HelpQuad.activeSelf)
			{
				HelpShown = !HelpShown;
				HelpQuad.SetActive(HelpShown);
			}
		}
		else if(ButtonName == "MusicOn")		
		{
			AudioListener.volume = 0;
		}
		else if(ButtonName == "MusicOff")	
		{
			AudioListener.volume = 1;
		}
	}

	public void ShowUpScore (int upScore)
	{
		score += upScore;
		
		txtmeshScore.text = score + string.Empty;
	}

	public void FinishthisGame( ){
		GameOver ();
	}

	string LevelNum;
	
	
	/// <summary>
	/// canClick stays false while the old tiles are replaced, so Check cannot reward a word partway
	/// through the rebuild.
	/// </summary>
	IEnumerator CreateNewProb(float delay)
	{
		canClick = false;
		
		int RandQuest = 0;
		// A completed entry is drawn again while Random.value is at least 0.3, so each draw keeps
		// it with a 30% chance; if every entry is completed, the loop ends on the first value
		// under 0.3.
		do
		{
			RandQuest = UnityEngine.Random.Range(0,Common.XMLData.Count);
			Debug.Log(Common.XMLData[RandQuest].French + "ddddd");
		}
		while(Common.IsCompleted(Common.XMLData[RandQuest].English) && (UnityEngine.Random.value >= 0.3f));
		ID = RandQuest;
		// With IsEnglish the French text is shown and the tiles spell the English word; otherwise
		// it is the reverse.
		questText.text = IsEnglish ? Common.XMLData[RandQuest].French : Common.XMLData[RandQuest].English;
		answerWord = IsEnglish ? Common.XMLData[RandQuest].English : Common.XMLData[RandQuest].French;
		questText.renderer.enabled = false;
		#region Load Tiles
		List<char> charList = new List<char>();
		int indexC = 0;
		int joinVal = 0;
		string RandomWord = string.Empty;
		int Count = 0;
		// Old tiles are destroyed and the swap state is cleared, so Update holds no destroyed
		// objects.
		foreach(QuestLetter qL in questLetters)
		{
			Destroy(qL.qTr.gameObject);
		}
		PrimaryObject = null;
		SecondaryObject = null;
		InTransition = false;
		questLetters.Clear();
		letPoses.Clear();
		// xScale is one twelfth of the visible width and spaces the tiles, and camScale sizes
		// them; a width of 12 units gives 1 and 0.077.
		float WidthCam = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x - Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x;
		float xScale = (WidthCam)/(12f);
		print(xScale);
		float camScale = xScale * 0.077f;
		print(camScale);
		string[] Words = IsEnglish ? Common.XMLData[RandQuest].English.Split(' ') : Common.XMLData[RandQuest].French.Split(' ');
		for(int i=0;i<Words.Length;i++)
		{
			string spanWord = Words[i];
			// charAt holds each remaining letter's place in the word, and it is removed from in
			// step with charList, so adjacency can still be checked after letters are taken out.
			charList.AddRange(spanWord);
			List<int> charAt = new List<int>(); for(int c=0;c<spanWord.Length;c++) charAt.Add(c);
			int fc = questLetters.Count;
			for(int j=0;j<spanWord.Length;j++)
			{
				GameObject quadLetter = Instantiate(letterPrefab,Vector3.zero,Quaternion.identity) as GameObject;
				quadLetter.transform.localScale = new Vector3(camScale,camScale,0.5f);
				quadLetter.SetActive(false);
				quadLetter.tag = "Line" + (i+1);
				TextMesh txtMesh = quadLetter.GetComponent(typeof(TextMesh)) as TextMesh;				
				// Joining two letters is possible only when more than 4 letters remain and the
				// picked one is not last; a 4-letter word such as "gato" always gets single tiles.
				// In "perro", picking index 1 with joinVal 1 makes the tile "er", since charAt[2]
				// is charAt[1]+1.
				indexC = UnityEngine.Random.Range(0,charList.Count);
				if(charList.Count > 4 && indexC < charList.Count -1)
				{
					joinVal = UnityEngine.Random.Range(0,2);
				}
				else
				{
					joinVal = 0;
				}
				RandomWord = charList[indexC] + string.Empty;
				if(joinVal == 1)
				{
					// The merge is kept only when the next letter follows this one in spanWord;
					// otherwise the tile holds a single letter.
					if(charAt[indexC+1] == charAt[indexC]+1)
						RandomWord += charList[indexC+1];
					else
						joinVal = 0;
				}
				QuestLetter questLetter = new QuestLetter(RandomWord,quadLetter.transform);
				questLetters.Add(questLetter);
				charList.RemoveAt(indexC); charAt.RemoveAt(indexC);
				if(joinVal == 1)
				{
					charList.RemoveAt(indexC); charAt.RemoveAt(indexC);
					// A two-letter tile uses two letters, so j skips one and the row gets fewer
					// tiles than the word has letters.
					j++;
				}
				
				txtMesh.text = RandomWord;
				RandomWord = string.Empty;
			}
			charList = new List<char>();
			int k = 0;
			// Count carries over from earlier rows, so only this row's tiles are placed, centred
			// on x 0 with 0.4 less y per row; with 3 tiles and xScale 1 the x values are -1, 0 and
			// 1.
			for(;Count < questLetters.Count;Count++)
			{
				questLetters[Count].qTr.position = new Vector3(-(questLetters.Count-1-fc)/2f*xScale + k*xScale,1-i*0.4f,3);
				letPoses.Add(questLetters[Count].qTr.position);				
				Debug.Log(questLetters[Count].qTr.position + ":" + k +"/" + questLetters.Count);
				k++;
			}
		}
		#endregion
		yield return new WaitForSeconds(delay);
		canClick = true;
		// When the shuffle already spells the answer, a new word is drawn instead of showing a
		// solved row.
		if(CheckIfRight())
		{
	    	StartCoroutine(CreateNewProb(1));
		}
		else
		{
			for(int i=0;i<questLetters.Count;i++)
			{
				questLetters[i].qTr.gameObject.SetActive(true);
			}			
			questText.renderer.enabled = true;
		}
	}

	/// <summary>
	/// Moves tile letOne into slot letTwo and shifts the tiles between them. With A B C D, letOne 0
	/// and letTwo 2, inserting at 3 then removing at 0 gives B C A D; with letOne 3 and letTwo 1,
	/// inserting at 1 then removing at 4 gives A D B C.
	/// </summary>
	IEnumerator SwipLetters()
	{
		#region Change Position Order
		QuestLetter letterOne = questLetters[letOne];
		QuestLetter letterTwo = questLetters[letTwo];
		if(letOne > letTwo)
		{
			questLetters.Insert(letTwo,letterOne);
            questLetters.RemoveAt(letOne+1);
		}
        else
         {
            questLetters.Insert(letTwo+1,letterOne);
            questLetters.RemoveAt(letOne);
         }
		#endregion
		yield return null;
		for(int i=0;i<questLetters.Count;i++)
		{
			if(questLetters[i] == letterOne)
			{
				StartCoroutine(MoveLetter(questLetters[i].qTr, letPoses[i],0.2f));
			}
			else
			{
				StartCoroutine(MoveToPos(questLetters[i].qTr, letPoses[i],0.1f));
			}
		}
		yield return new WaitForSeconds(0.5f);
		canClick = true;
		letOne = -1;
		letTwo = -1;
		Debug.Log("result: " + CheckIfRight());
		if(CheckIfRight())
		{
			for(int i=0;i<questLetters.Count;i++)
			{
				// A solved word is gathered into one row at y 1 with 0.3 units between tiles.
				StartCoroutine(MoveToPos(questLetters[i].qTr, new Vector3(-(questLetters.Count-1)/2f*0.3f + i*0.3f,1,3), 0.2f));
			}
			cliffRoute.AddCliff();
			// Lesson "1" audio always comes from Resources; other lessons load the ID-named mp3
			// from persistentDataPath through ES2 when Constants.AudioFromServer is true, and
			// otherwise use Resources.
			audio.clip = Common.CurrentLesson == "1" ? (AudioClip)Resources.Load("audios/" + Common.LangName + "/" + Common.CurrentLesson + "/" + ID, typeof(AudioClip)) : (Constants.AudioFromServer == true ? ES2.LoadAudio(Application.persistentDataPath + "/lesson" + Common.CurrentLesson + "/audio/" + ID + ".mp3") : (AudioClip)Resources.Load("audios/" + Common.LangName + "/" + Common.CurrentLesson + "/" + ID, typeof(AudioClip))); 
			audio.Play();
			yield return new WaitForSeconds(1);
			StartCoroutine(CreateNewProb(1));
			ShowUpScore(100);
		}
	}

	/// <summary>
	/// Each frame the tile covers a deltaTime*3 fraction of the remaining gap, until its squared
	/// distance is within deltaTime and at least delay seconds have passed; then it snaps to the
	/// target.
	/// </summary>
	IEnumerator MoveToPos(Transform tr, Vector3 tarPos,float delay)
	{
		float t=0;
		while((tr.position - tarPos).sqrMagnitude > Time.deltaTime || t<delay)
		{
			tr.position = Vector3.Lerp(tr.position,tarPos,Time.deltaTime*3);
			t+=Time.deltaTime;
			yield return null;
		}
		tr.position = tarPos;
		if(t<delay) 
		{
			yield return new WaitForSeconds(delay-t);
		}
	}

	/// <summary>
	/// For the first half of delay the tile drops 0.04 units per frame, then it eases to its target
	/// at rate 5 and snaps there the same way as MoveToPos.
	/// </summary>
	IEnumerator MoveLetter(Transform tr, Vector3 tarPos, float delay)
	{
		float t=0;
		while(t<delay/2)
		{
			t+=Time.deltaTime;
			tr.position = new Vector3(tr.position.x,tr.position.y - 0.04f,tr.position.z);
			yield return null;
		}
		while((tr.position - tarPos).sqrMagnitude > Time.deltaTime || t<delay)
		{
			tr.position = Vector3.Lerp(tr.position,tarPos,Time.deltaTime*5);
			t+=Time.deltaTime;
			yield return null;
		}
		tr.position = tarPos;
		if(t<delay) 
		{
			yield return new WaitForSeconds(delay-t);
		}
		yield return null;
	}

	public bool CheckIfRight()
	{
		string checkAns = string.Empty;
		for(int i=0;i<questLetters.Count;i++)
		{
			// A tile can hold one or two letters, so the joined string has the answer's length
			// whatever the tile count.
			checkAns += questLetters[i].qChar;
		}
		print(checkAns +"      :       " + answerWord);
		// The order of the tiles alone decides the answer; tiles hold letters only, so the answer's spaces are dropped.
		if(checkAns == answerWord.Replace(" ",string.Empty))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void ShootMoon (bool bSucc)
	{
		
	}

	IEnumerator PlayAt (int nKey, Vector3 hitPoint)
	{
			yield return null;
	}

		
	public void SetNewProb ()
	{
		StartCoroutine (CreateTiles ());
	}
	
	IEnumerator CreateTiles ()
	{
		yield return null;
}

public void RemoveTiles ()
{
	
}

public void AnimateTiles (string animStr)
{

}
//
// returns true if something is animating
//

public bool isAnimating ()
{
	// Every Animation in the scene is checked, and the first one playing returns true.
	Animation[] anims = FindObjectsOfType (typeof(Animation)) as Animation[];
	foreach (Animation act in anims)
	{
		if (act.isPlaying) return true;
	}
	return false;
}


public void ShowScore ()
{
}

public void SuggestProblem ()
{
}

	public bool EnterAnswer(bool answer)
	{
		return true;
	} 
	
	public void loseLife ()
	{
		
	}
}
