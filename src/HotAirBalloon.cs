/*
 * Runs a picture quiz: each round lays out several lesson images, shows one word as a prompt and
 * plays its sound, and the player clicks the matching image. Start loads the lesson chosen in
 * PlayerPrefs through Common.ReadXML, finds the AudioStore and WordStore, shows help on first
 * launch and starts CreateNewProb. Update raycasts clicks: the prompt replays its sound, while an
 * image is judged against qAnswer and handed to ShootMoon, which scores the pick, removes that
 * image and then either asks for another image or starts the next round. Pausing through
 * ButtonClick disables the countdown, and CreateNewProb waits until it is enabled again.
 * FinishthisGame clears gameRunning and a second later passes the score to StaticController and
 * loads ScoreScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using System.Xml.Linq;
using System.Linq;
using iGUI;

public class HotAirBalloon : MonoBehaviour
{
	
	public AudioSource BackMusic;
	public int playLevel=0;
	public float playTime=0;
	public float questCount=0;
	public TextMesh txtmeshScore;
	public GUIText txtScore;
	/// <summary>
	/// Holds the correct picks of the current round as text; ShootMoon parses and increments it,
	/// and CreateNewProb resets it to 0.
	/// </summary>
	public GUIText txtTile;
	/// <summary>
	/// Holds all picks of the current round as text; it is the divisor when scoring, and
	/// CreateNewProb resets it to 0.
	/// </summary>
	public GUIText txtTrail;
	public GUITexture[] lifeStars;
	AudioStore audStore;
	public int lives = 5;
	
	public float levelUpTime = 10;
	public int levelUpCount = 6;
	public float totalTime = 150;
	
	public int score =0;
	public int nCur=0;
	public GameObject ticker;
	
	public bool canClick=false;
	public bool testCheck=false;
	
	public List<QuestWord> dict = new List<QuestWord>();
	/// <summary>
	/// Image count for each round, indexed by nCur; once nCur passes the end the last entry is
	/// reused, so the list needs at least one entry.
	/// </summary>
	public List<int> questOrder= new List<int>();
	public WordStore wordStore;
	public QuestWord qAnswer;
	public GameObject wordPrefab;
	public TextMesh curWord;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	
	public int wordCnt=5;
	
	public List<GameObject> words = new List<GameObject>();
	
	/// <summary>
	/// The AudioStore and WordStore are looked up before CreateNewProb starts, since it reads
	/// wordStore.dict and plays the prompt through audStore.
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
		
		// The key is written before help opens, so the tutorial appears only on the first launch;
		// opening help pauses play, and CreateNewProb waits until it resumes.
		if(!PlayerPrefs.HasKey("HotBalloonTutorial"))
		{
			PlayerPrefs.SetInt("HotBalloonTutorial", 1);
			ButtonClick("Help");
		}
		
		StartCoroutine(CreateNewProb());
	}
	
	/// <summary>
	/// Toggles help twice, so HelpShown ends as it began, with the help quad's collider off across
	/// the wait in between, then starts a round.
	/// </summary>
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
		if(testCheck)
		{
			StartCoroutine(CreateNewProb());
			testCheck=false;
		}
		
		if(Input.GetMouseButtonDown(0) && canClick)
		{	
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit,Mathf.Infinity,hitLayer.value)) 
			{
				Debug.Log("hit : " + hit.collider.name+":::"+hit.collider+":"+curWord.collider);
				// Clicking the prompt replays its sound, found from the shown word through
				// Common.EngFromFrench; this still works after the game has ended.
				if(hit.collider == curWord.collider)
				{
					audStore.playSound(Common.EngFromFrench(curWord.text));
				}
				else
				{
					// Once FinishthisGame has cleared gameRunning, picture clicks are ignored.
					if(!gameRunning) return;
					// check answer
					if(hit.collider.name == qAnswer.engWord)
					{
						Common.CorrectAns( qAnswer.engWord);
						StartCoroutine(ShootMoon(true));
					}
					else
					{
						Common.IncorrectAns( qAnswer.engWord);
						StartCoroutine(ShootMoon(false));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// IDs name the label shown, not the state: showing help sets the ID to Play and calls
	/// ButtonClick("Play"), which pauses, while Pause resumes. Pausing sets timeScale to 0, turns
	/// off the countdown, hides the prompt and disables the collider and renderer of every object
	/// tagged word. Resuming also closes help if it is still open.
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
			curWord.gameObject.SetActive(unpaused);
			foreach(GameObject go in  GameObject.FindGameObjectsWithTag("word"))
			{
				go.GetComponent<BoxCollider>().enabled = unpaused;
				go.GetComponent<MeshRenderer>().enabled = unpaused;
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
		txtmeshScore.text=score+"";
	}
	
	public void FinishthisGame()
	{
		gameRunning = false;
		StartCoroutine(Wait());
	}
	/// <summary>
	/// After one second the balloon is handed to physics, then the score and the category
	/// Perception go to StaticController before ScoreScene loads.
	/// </summary>
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(1.0f);
		Balloon bl = FindObjectOfType(typeof(Balloon)) as Balloon;
		bl.rigidbody.isKinematic = false;
		bl.massCrate = 0.2f;
		
		Common.CurrentGame = Common.GameName.HotAirBalloon;
        StaticController.score = score;
        StaticController.category = "Perception";
        Application.LoadLevel("ScoreScene");
		yield return null;
	}
	
	IEnumerator CreateNewProb()
	{
		canClick = false;
		if(!gameRunning)
			yield break;
		iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
		while(!countdown.enabled)
		{
			yield return null;
		}

		Balloon balloon = FindObjectOfType(typeof(Balloon)) as Balloon;
		// A round ends when one image remains, so wordCnt-1 correct picks means every pick was
		// right; with 5 images and txtTile at 4 the balloon floats for 3 s first.
		if(int.Parse(txtTile.text)==wordCnt-1)
		{
			balloon.rigidbody.isKinematic = false;
			balloon.massCrate = 0.2f;
			yield return new WaitForSeconds(3f);
		}

		// Puts the balloon back to kinematic at its start pose and base scale, undoing any growth
		// from ScaleUpBalloon.
		balloon.rigidbody.isKinematic = true;
		balloon.massCrate = 0f;
		balloon.transform.position = new Vector3(-0.7f,-1.5f,3.5f);
		balloon.transform.localScale = new Vector3(0.2f,0.4f,0.4f);
		balloon.transform.GetChild(0).localScale = new Vector3(1,1.5f,1);
		balloon.transform.GetChild(0).localPosition = new Vector3(0,0.75f,0);
		balloon.massCrate = 0f;
		
		if(nCur >= questOrder.Count) nCur = questOrder.Count-1;
		wordCnt = questOrder[nCur];
		List<QuestWord> dictTemp= new List<QuestWord>();
		List<Vector3> wordPoses = new List<Vector3>();
		dictTemp.AddRange(wordStore.dict);
		if(words.Count>0) 
		{
			
			foreach(GameObject go in words) {
				Destroy(go);
			}
			dict.Clear();
			
		}
		words.Clear();
		GameObject.Find("Message").renderer.enabled = true;
		yield return new WaitForSeconds(1f);
		GameObject.Find("Message").renderer.enabled = false;
		for(int i=0;i<wordCnt;i++)
		{
			GameObject go;
			// From the third round (nCur above 1) images spread over y from -0.8 to 1.2 instead of
			// 0 to 1; x spans -1 to 1 in both cases.
			if(nCur > 1)
			{
				go = Instantiate(wordPrefab, new Vector3(Random.value*2-1,Random.value*2-0.8f,3), Quaternion.Euler(0,90,0)) as GameObject;
			}else 
				go = Instantiate(wordPrefab, new Vector3(Random.value*2-1,Random.value*1,3), Quaternion.Euler(0,90,0)) as GameObject;
			words.Add(go);
			// Positions are redrawn until the image is at least 0.5 from every earlier one; the
			// first image is kept at once because GetMinDist of an empty list is infinity.
			while(GetMinDist(wordPoses,words[i].transform.position)<0.5f)
			{
				if(nCur > 1)
				words[i].transform.position = new Vector3(Random.value*2-1,Random.value*2-0.8f,3);
				else 
					words[i].transform.position = new Vector3(Random.value*2-1,Random.value*1,3);
			}
			wordPoses.Add(words[i].transform.position);
			// A completed word is redrawn with 70% chance per draw, so it still appears but less
			// often; removing each pick from dictTemp keeps a round's entries distinct, and
			// wordStore.dict needs at least wordCnt entries.
			QuestWord qWord = dictTemp[Random.Range(0,dictTemp.Count)];
			while(Common.IsCompleted(qWord.engWord) && Random.value>=0.3f)
				qWord = dictTemp[Random.Range(0,dictTemp.Count)];
			dict.Add(qWord);
			words[i].renderer.material.mainTexture = ES2.LoadImage(Application.persistentDataPath+"/lesson"+Common.CurrentLesson+"/images/"+Common.IDByName( qWord.engWord)+".png");
			words[i].name = qWord.engWord;
			dictTemp.Remove(qWord);
		}
		yield return new WaitForSeconds(1f);
		// The answer is drawn from this round's words only.
		qAnswer =  dict[Random.Range(0,dict.Count)];
		
		curWord.text = qAnswer.spanWord;
		
		audStore.playSound(qAnswer.engWord);
		ticker.renderer.enabled = false;
		txtTrail.text ="0";
		txtTile.text ="0";
		nCur ++;
		canClick = true;
	}
	
	/// <summary>
	/// Shortest distance from vecVal to any point in vecList; for (0,0,3) and (1,0,3) against
	/// (0.3,0,3) it returns 0.3.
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
	
	/// <summary>
	/// Plays the grow animation, then resets _Balloon's scale while _ball is detached; setting
	/// parent keeps world scale, so _ball keeps its grown size.
	/// </summary>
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
	/// Eases tr toward tarPos by a deltaTime*3 fraction per frame and snaps once the squared
	/// distance is at most deltaTime and delay seconds have passed.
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
	
	public bool CheckIfRight()
	{
		
		return false;
	}
	
	IEnumerator ShootMoon(bool bSucc)
	{
		// Clicks wait until the answered picture is gone.
		canClick = false;
		int total = int.Parse(txtTrail.text);
		int hits = int.Parse(txtTile.text);
		total ++;
		txtTrail.text = total+"";
		ticker.renderer.enabled =true;
		ticker.transform.position = hit.point;
		if(bSucc)
		{
			hits ++;
			txtTile.text = hits+"";
			// Adds the round's accuracy as a percent with integer division: the third hit on the
			// fourth pick adds 100*3/4 = 75.
			ShowUpScore(100 *hits/total);
			ticker.renderer.material.mainTexture = Resources.Load("right") as Texture2D;
			StartCoroutine(ScaleUpBalloon());
			audStore.OddClip("right");
		}
		else
		{
			ticker.renderer.material.mainTexture = Resources.Load("wrong") as Texture2D;
			audStore.OddClip("wrong");
			iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
			// A miss takes 10 from the countdown value, or all of it when less than 10 remains, so
			// this step never makes it negative.
			countdown.value -= (countdown.value<10)?countdown.value:10f;
		}
			
		
		
		yield return new WaitForSeconds(1f);
		
		ticker.renderer.enabled = false;
		// The answered image is removed whether the pick was right or wrong; break follows the
		// removal, so the foreach never advances over the changed list.
		foreach(GameObject go in words)
		{
			if(qAnswer.engWord != go.collider.name) continue;
			words.Remove(go);
			Destroy(go);
			// While two or more images remain, a new answer is drawn from them; with one left the
			// round ends, so five images give four picks.
			if(words.Count>1)
			{
				dict.Remove(qAnswer);
				
				qAnswer =  dict[Random.Range(0,dict.Count)];
				audStore.playSound(qAnswer.engWord);
				curWord.text = qAnswer.spanWord;
				canClick = true;
			}
			else
			{
				StartCoroutine(CreateNewProb());
			}
			break;
		}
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
	/// Cleared by FinishthisGame; it stops picture clicks in Update and new rounds in
	/// CreateNewProb.
	/// </summary>
	private bool gameRunning = true;
	private bool HelpShown=false;
	public GameObject HelpQuad;
	string LevelNum;
}
