/*
 * Runs a timed matching game: word tiles spawn one at a time, each showing a word in one language
 * and named after its counterpart in the other, and the player clicks two tiles that form a pair.
 * Start loads the lesson from PlayerPrefs, finds the AudioStore and WordStore, shows help on first
 * launch and starts CreateNewProb. That coroutine keeps spawning tiles with a shrinking gap until
 * wordCnt are on screen, then loads ScoreScene. Update records two clicked tiles in wordSel and
 * passes the comparison to ShootMoon, which scores a match and removes both tiles, or cuts the
 * countdown, and then empties wordSel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using System.Xml.Linq;
using System.Linq;
using iGUI;

public class Kite : MonoBehaviour
{
	public AudioSource BackMusic;
	public int playLevel=0;
	public float playTime=0;
	public float questCount=0;
	public TextMesh txtmeshScore;
	public GUIText txtScore;
	/// <summary>
	/// Holds the count of correct matches as text; ShootMoon parses and increments it.
	/// </summary>
	public GUIText txtTile;
	/// <summary>
	/// Holds the count of all pair attempts as text, the divisor in the score.
	/// </summary>
	public GUIText txtTrail;
	public GUITexture[] lifeStars;
	public AudioStore audStore;
	public int lives = 5;
	
	public float levelUpTime = 10;
	public int levelUpCount = 6;
	public float totalTime = 150;
	
	public int score =0;
	public int nCur=0;
	public GameObject ticker;
	
	public bool bAnswered=false;
	public bool canClick=false;
	
	public List<int> questOrder= new List<int>();
	public WordStore wordStore;
	public QuestWord qAnswer;
	public GameObject wordPrefab;
	public GameObject msgWord;
	/// <summary>
	/// Reassigned to each tile's parts while Update searches for the clicked tile.
	/// </summary>
	public Transform trCol;
	public Transform trBack;
	public TextMesh curWord;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	
	/// <summary>
	/// CreateNewProb ends the game once this many tiles are on screen.
	/// </summary>
	public int wordCnt=20;
	public float wordDelay=2f;
	
	public List<GameObject> words = new List<GameObject>();
	public GameObject[] wordSel = new GameObject[2];
	/// <summary>
	/// Back textures: index 0 for tiles named after an engWord, 1 otherwise.
	/// </summary>
	public Texture2D[] wordTexs = new Texture2D[3];
	
	/// <summary>
	/// Grows by 0.1 per spawned tile and shortens the spawn gap.
	/// </summary>
	float TimeInc = 0;
	
	/// <summary>
	/// The stores are found before CreateNewProb draws from wordStore.dict; help on first launch
	/// pauses play, and spawning waits until it resumes.
	/// </summary>
	IEnumerator Start () 
	{
		LevelNum = PlayerPrefs.GetString("LessonNum", "1");
		if(Common.Music == "y")
		{
			BackMusic.Play();
		}
		
		Common.ReadXML(LevelNum);
		
		audStore = FindObjectOfType(typeof(AudioStore)) as AudioStore;
		wordStore = FindObjectOfType(typeof(WordStore)) as WordStore;
		yield return null;
		
		if(!PlayerPrefs.HasKey("KiteTutorial"))
		{
			PlayerPrefs.SetInt("KiteTutorial", 1);
			ButtonClick("Help");
		}
		
		StartCoroutine(CreateNewProb());
	}
	
	IEnumerator StartGame()
	{
		ButtonClick("Help");
		HelpQuad.collider.enabled = false;
		yield return new WaitForSeconds(0.000002f);
		HelpQuad.collider.enabled = true;
		ButtonClick("Help");
		StartCoroutine(CreateNewProb());
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0) && canClick)
		{	
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit,Mathf.Infinity,hitLayer.value)) 
			{
				{
					// The clicked collider is matched to a tile through its _word-col child.
					foreach(GameObject go in words)
					{	
						trCol = go.transform.Find("_word-col");
						trBack = go.transform.Find("_word-back");
						if(hit.collider != trCol.collider) continue;
						if(!gameRunning) return;
						trBack.animation.Play("word_sel");
						// The first click fills slot 0 and the second, on another word, fills slot 1.
						// Further clicks are ignored until ShootMoon clears both slots.
						if(wordSel[0] == null)
						{
							wordSel[0] = go;
						}
						else
						{
							if(wordSel[1] == null && go != wordSel[0])
							{
								wordSel[1] = go;
								// The first tile's shown text is compared with the second tile's
								// name, which holds its counterpart, after line breaks become
								// spaces; a tile showing cat named gato and one showing gato named
								// cat match in either click order.
								curWord = wordSel[0].GetComponent(typeof(TextMesh)) as TextMesh; 
								string str1 = wordSel[1].name.Replace("\n"," ");
								string str2 = curWord.text.Replace("\n"," ");
								// check answer
								if(str1 == str2)
								{
									Common.CorrectAns( str1);
									StartCoroutine(ShootMoon(true));
								}
								else
								{
									Common.IncorrectAns( str1);
									StartCoroutine(ShootMoon(false));
								}
								
								break;
							}
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Showing help sets the ID to Play and calls Play, which pauses: timeScale 0, countdown off
	/// and every tile deactivated. Pause reverses this and closes help if it is still open.
	/// </summary>
	private void ButtonClick(string ButtonName) 
	{
		if (ButtonName == "Help")
		{
			HelpShown = !HelpShown;
			HelpQuad.SetActive(HelpShown);
			
			string NewPlayID = HelpShown ? "Play" : "Pause";
			GameObject.Find("ControlPlay").GetComponent<Button>().ID = NewPlayID;
			GameObject.Find("ControlPlay").SendMessage("SetID");
			ButtonClick(NewPlayID);
		}
		else if ( ButtonName == "Play" || ButtonName == "Pause" )
		{
			bool unpaused = ButtonName == "Play" ? false : true;
			Time.timeScale = ButtonName == "Play" ? 0 : 1; 
			iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
			countdown.enabled = unpaused;
			foreach(GameObject go in  words)
			{
				go.SetActive(unpaused);
			}
			if(unpaused && HelpQuad.activeSelf)
			{
				HelpShown =! HelpShown;
				HelpQuad.SetActive(HelpShown);	
			}
		}
		else if ( ButtonName == "MusicOn" )
		{
			AudioListener.volume = 0;
		}
		else if ( ButtonName == "MusicOff" )
		{
			AudioListener.volume = 1;
		}
	}
	
	
	public void ShowUpScore( int upScore)
	{
		
		score+= upScore;
		txtmeshScore.text = score +"";
	}
	
	public void FinishthisGame()
	{
		gameRunning = false;
		StartCoroutine(Wait());
	}
	/// <summary>
	/// Sends the score and the category Speed to StaticController, then loads ScoreScene.
	/// </summary>
	IEnumerator Wait()
	{
		canClick = false;
		Debug.Log("Game end");
		
		yield return new WaitForSeconds(1f);
		Common.CurrentGame = Common.GameName.Kite;
        StaticController.score = score;
        StaticController.category = "Speed";
        Application.LoadLevel("ScoreScene");
	}
	
	/// <summary>
	/// Spawns one tile per step until wordCnt are on screen, then ends the game with the same steps
	/// as Wait. Each tile is named after the side it does not show, so two tiles match when one
	/// shows what the other is named.
	/// </summary>
	private IEnumerator  CreateNewProb()
	{
		bool bSet = false;
		float delay = 2f;
		canClick = false;
		if(!gameRunning)
			yield return null;
		iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
		while(!countdown.enabled)
		{
			yield return null;
		}
		
		// Matches remove two tiles, so each success lengthens the game, while misses do not.
		while(words.Count<wordCnt)
		{
		// New tiles start at y -1.8 with x between -0.8 and 0.8.
		GameObject newWord = Instantiate(wordPrefab, new Vector3((Random.value-0.5f)*1.6f,-1.8f,3), Quaternion.identity) as GameObject;
		
		TextMesh qText = newWord.GetComponent(typeof(TextMesh)) as TextMesh; 
		
		QuestWord qWord = wordStore.dict[Random.Range(0,wordStore.dict.Count)];
		// A completed word is redrawn with 70% chance per draw, so it shows up less often.
		while(Common.IsCompleted(qWord.engWord) && Random.value>=0.3f)
			qWord = wordStore.dict[Random.Range(0,wordStore.dict.Count)];
		{
			bSet = false;
			// If a tile on screen is already named after one side of the drawn word, the new tile
			// shows that side and is named after the other, completing a pair.
			for(int i=0;i<words.Count;i++)
			{
				if(words[i].name == qWord.engWord)
				{
					
					Common.WrapWord(ref qText,qWord.engWord);
					newWord.name = qWord.spanWord;
					bSet = true;
					break;
				}
				else
				if(words[i].name == qWord.spanWord)
				{
					Common.WrapWord(ref qText,qWord.spanWord);
					newWord.name = qWord.engWord;
					bSet = true;
					break;
				}
			}
			
			if(!bSet)
			{
				// Otherwise, with three or four tiles on screen, a 40% chance pairs the new tile
				// with a random existing one by swapping its shown text and name; else the drawn
				// word shows in a language picked 50/50.
				if(words.Count<5 && words.Count>2 && Random.value > 0.6f)
				{
					GameObject oldWord = words[Random.Range(0,words.Count)];
					TextMesh oldText = oldWord.GetComponent(typeof(TextMesh)) as TextMesh; 
					newWord.name = oldText.text.Replace("\n"," ");
					Common.WrapWord(ref qText,oldWord.name);
				}
				else
				if(Random.value > 0.5f)
				{
					newWord.name = qWord.engWord;
					Common.WrapWord(ref qText,qWord.spanWord);
				}
				else
				{
					newWord.name = qWord.spanWord;
					Common.WrapWord(ref qText,qWord.engWord);
				}
			}
		}
		newWord.transform.Find("_word-back").renderer.material.mainTexture = wordTexs[isEnglish(newWord.name)?0:1];
		newWord.transform.parent = GameObject.Find("Word").transform;
		words.Add(newWord);
		
		// The spawn gap stays at wordDelay (2 s) until 3 minus 0.1 per word spawned falls below it,
		// then follows that down to a floor of 1 s. The 11th spawn gets 2.0 s.
		if(3-TimeInc<wordDelay) delay = 3-TimeInc;
		if(delay<1) delay = 1;
		TimeInc+=0.1f;
		yield return new WaitForSeconds(delay);
		// Clicks open after the first spawn gap and stay open through later spawns.
		canClick = true;
		
		}
		
		canClick = false;
		Debug.Log("Game end");
		
		yield return new WaitForSeconds(1f);
		Common.CurrentGame = Common.GameName.Kite;
        StaticController.score = score;
        StaticController.category = "Speed";
        Application.LoadLevel("ScoreScene");
	}
	
	/// <summary>
	/// Linear search: true only if strWord equals some engWord in wordStore.dict.
	/// </summary>
	public bool isEnglish(string strWord)
	{
		foreach(QuestWord word in wordStore.dict)
		{
			if(word.engWord == strWord)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shortest distance from vecVal to any point in vecList; infinity when the list is empty.
	/// </summary>
	public float GetMinDist(List<Vector3> vecList,Vector3 vecVal)
	{
		float minVal = Mathf.Infinity;
		for(int i=0;i<vecList.Count;i++)
		{
			if(minVal > (vecList[i]-vecVal).magnitude)
				minVal = (vecList[i]-vecVal).magnitude;
		}
		return minVal;
	}
	
	IEnumerator ScaleUpBalloon()
	{
		GameObject ballGO = GameObject.Find("_Balloon");
		GameObject ballChild = GameObject.Find("_ball");
		ballGO.animation.Play("scaleup_balloon");
		yield return new WaitForSeconds(0.5f);
		ballChild.transform.parent =null;
		yield return null;
		ballGO.transform.localScale = new Vector3(0.2f,0.4f,0.4f);
		ballChild.transform.parent = ballGO.transform;
	}
	
	/// <summary>
	/// Eases toward tarPos and snaps once within the square root of deltaTime and delay seconds
	/// have passed.
	/// </summary>
	IEnumerator MoveToPos(Transform tr, Vector3 tarPos,float delay)
	{
		float t = 0;
		while((tr.position - tarPos).sqrMagnitude > Time.deltaTime || t < delay)
		{
			tr.position = Vector3.Lerp(tr.position, tarPos, Time.deltaTime*3);
			t+=Time.deltaTime;
			yield return null;
		}
		tr.position = tarPos;
		if(t < delay)
			yield return new WaitForSeconds(delay-t);
	}
	
	/// <summary>
	/// Sinks by 0.04 per frame for half of delay, then eases to tarPos with factor 5.
	/// </summary>
	IEnumerator MoveLetter(Transform tr, Vector3 tarPos,float delay)
	{
		float t = 0;
	
		while(t < delay/2)
		{
			t+=Time.deltaTime;
			tr.position = new Vector3(tr.position.x,tr.position.y-0.04f,tr.position.z);
			yield return null;
		}
		while((tr.position - tarPos).sqrMagnitude > Time.deltaTime || t < delay)
		{
			tr.position = Vector3.Lerp(tr.position, tarPos, Time.deltaTime*5);
			t+=Time.deltaTime;
			yield return null;
		}
		tr.position = tarPos;
		if(t < delay)
			yield return new WaitForSeconds(delay-t);
		yield return null;
	}
	
		
	public void ShootAnswer(bool result)
	{
		StartCoroutine(ShootMoon(result));
		
	}
	/// <summary>
	/// Until both wordSel slots are emptied at the end, further clicks only replay the selection
	/// animation.
	/// </summary>
	IEnumerator ShootMoon(bool bSucc)
	{
		int total = int.Parse(txtTrail.text);
		int hits = int.Parse(txtTile.text);
		
		total ++;
		txtTrail.text = total+"";
		
		if(bSucc)
		{
			audStore.OddClip("right");
			hits ++;
			txtTile.text = hits+"";
			// Adds accuracy as a percent with integer division: 2 hits in 3 attempts add 66.
			ShowUpScore(100 *hits/total);
			
			
			// Matched tiles lose their colliders and Balloon components and leave words at once,
			// so they can't be clicked or counted; each is destroyed five seconds after the
			// half-second wait.
			wordSel[0].transform.Find("_word-col").collider.enabled = false;
			wordSel[1].transform.Find("_word-col").collider.enabled = false;
			Destroy(wordSel[0].GetComponent(typeof(Balloon)));
			Destroy(wordSel[1].GetComponent(typeof(Balloon)));
			words.Remove(wordSel[0]);
			words.Remove(wordSel[1]);
			yield return new WaitForSeconds(0.5f);
			Destroy(wordSel[0],5);
			Destroy(wordSel[1],5);
			
		}
		else
		{
			audStore.OddClip("wrong");
			iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
			// A miss takes 10 from the countdown value, or all of it if below 10.
			countdown.value -= (countdown.value<10)?countdown.value:10f;

			yield return new WaitForSeconds(0.5f);
		}
		wordSel[0] = null;
		wordSel[1] = null;
		yield return null;
	}
	
	
	
	IEnumerator PlayAt(int nKey,Vector3 hitPoint)
	{
		yield return null;
	}
	
	public void  SetNewProb() {
			StartCoroutine(CreateTiles());
	}	
	
	IEnumerator CreateTiles()
	{
		yield return null;
		
	}
	
	
	public void RemoveTiles()
	{ }
	
	public void AnimateTiles( string animStr) {
	}
	
	public bool isAnimating() {
		
	// check to see if any animations are playing
	Animation[] tileAnims= FindObjectsOfType(typeof(Animation)) as Animation[];
	foreach( Animation anim in tileAnims)
		if (anim.isPlaying)
			return true;

	return false;
	
	}
	
	public void ShowScore()
	{
	}
	
	public void SuggestProblem() 
	{
	}
	
	
	public bool EnterAnswer(bool answer) 
	{
		return true;
	}
	
	public void loseLife()
	{
	}
	
	
	
	/// <summary>
	/// Cleared by FinishthisGame to stop clicks on tiles.
	/// </summary>
	private bool gameRunning = true;
	private bool HelpShown=false;
	public GameObject HelpQuad;
	/// <summary>
	/// Lesson number from PlayerPrefs, default "1", passed to Common.ReadXML.
	/// </summary>
	string LevelNum;
}
