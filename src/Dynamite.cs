/*
 * Runs a word quiz. Each round spawns several word buttons, chooses one hidden word and plays its
 * sound, then lights the Coil fuse. Clicking the matching button scores and starts a new round
 * after a second. A wrong click or a burned-out fuse marks the answer, shortens the countdown and
 * waits for the continue message to be clicked. The hit and trial counters are parsed from and
 * written back to GUI texts. A Help toggle pauses the game by setting time scale to zero, and
 * FinishthisGame hands the score to a score scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using iGUI;

public class Dynamite : MonoBehaviour {
    public int lives = 5;
    public AudioSource BackMusic;
    public int playLevel;
    public float playTime;
    public float questCount;
    public TextMesh txtmeshScore;
    public GUIText txtScore;
    public GUIText txtTile;
    public GUIText txtTrail;
    public GUITexture[] lifeStars;
    public AudioStore audStore;

    public int score;
    
    public int nCur;
    
    public float levelUpTime = 10;
    public int levelUpCount = 6;
    public float totalTime = 150;
    public GameObject ticker;
    public bool bAnswered;
    public bool canClick;
    public List<int> questOrder = new List<int>();
    public WordStore wordStore;
    public QuestWord qAnswer;
    public Coil coil;
    public GameObject wordPrefab;
    public int wordCnt = 5;
    public float wordDelay = 3f;
    public List<GameObject> words = new List<GameObject>();
    public TextMesh curWord;
    public GameObject msgWord;
    /// <summary>
    /// Cleared by FinishthisGame so that further clicks on words are ignored.
    /// </summary>
    bool gameRunning = true;
    public Ray ray;
    public RaycastHit hit;
    public LayerMask hitLayer;
	
	private bool HelpShown = false;
	public GameObject HelpQuad;
	
	string LevelNum = "";
	
    // Use this for initialization
    IEnumerator Start()
    {
		// The lesson number defaults to "1" and is passed to Common.ReadXML to load the lesson's
		// data.
		LevelNum = PlayerPrefs.GetString("LessonNum", "1");
		
		if(Common.Music=="y")
			BackMusic.Play();
		
		Common.ReadXML(LevelNum);
        
        audStore = FindObjectOfType(typeof(AudioStore)) as AudioStore;
        wordStore = FindObjectOfType(typeof(WordStore)) as WordStore;
        coil = FindObjectOfType(typeof(Coil)) as Coil;

        // Waits one frame after finding the scene objects, before the tutorial check and the first
        // problem.
        yield return null;
		
		// Help is shown automatically only on the first run, because the key is stored at once.
		if(!PlayerPrefs.HasKey("DynamiteTutorial"))
		{
			PlayerPrefs.SetInt("DynamiteTutorial", 1);
			
			ButtonClick("Help");
		}
		
        StartCoroutine(CreateNewProb());
    }
	
	IEnumerator StartGame()
	{
		ButtonClick("Help");
		HelpQuad.collider.enabled = false;
		
		// The wait is so short that it only lets a frame pass between hiding and reshowing Help
		// while the Help collider is disabled.
		yield return new WaitForSeconds(0.000002f);
		HelpQuad.collider.enabled = true;
		ButtonClick("Help");
		
		StartCoroutine(CreateNewProb());
	}
	
    // Update is called once per frame
    void Update()
    {
        // Clicks count only when `canClick` is true, which CreateNewProb sets after the new round
        // is ready.
        if (Input.GetMouseButtonDown(0) && canClick)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer))
            {

                // Clicking the continue message starts the next round and hides the ticker. It is
                // the only way forward after a wrong answer.
                if (hit.collider == msgWord.collider)
                {
                    StartCoroutine(CreateNewProb());
                    msgWord.animation.Play("continue_disappear");
                    
					ticker.renderer.enabled = false;
                    if (Common.Music == "y")
                        BackMusic.Play();
                }
                else
                {
                    if (bAnswered)
                        return;

                    // gameRunning goes false once FinishthisGame runs, blocking answers while the score
                    // scene loads.
                    if (!gameRunning)
                        return;
					
					// The button's first child shows its colour, so it is the child that is
					// retinted.
					Transform child = hit.collider.transform.GetChild(0);
                    bAnswered = true;

                    // Each button's object name holds the word whose text `curWord` shows, so a
                    // match means the correct button was clicked.
                    if (hit.collider.name == curWord.text)
                    {
                        Common.CorrectAns(curWord.text);
						child.renderer.material.mainTexture = Resources.Load("btn_yellow") as Texture2D;
                        StartCoroutine(ShootMoon(true));
                    }
                    else
                    {
                        Common.IncorrectAns(curWord.text);
                        child.renderer.material.mainTexture = Resources.Load("btn_red") as Texture2D;
                        StartCoroutine(ShootMoon(false));
                    }
                }
            }
        }
    }
	
	void ButtonClick(string ButtonName)
	{
		if(ButtonName =="Help")
		{
			// Showing Help passes "Play" (paused, time scale 0), and hiding it passes "Pause"
			// (running), so the control button shows the opposite action.
			HelpShown = !HelpShown;
			HelpQuad.SetActive(HelpShown);
			string buttonID = HelpShown?"Play":"Pause";
			GameObject.Find("ControlPlay").GetComponent<Button>().ID = buttonID;
			GameObject.Find("ControlPlay").SendMessage("SetID");
			ButtonClick(buttonID);
		}
		else if(ButtonName =="Play" || ButtonName=="Pause")
		{
			// "Play" pauses the game and "Pause" resumes it. Pausing hides and disables every
			// object tagged "word", hides the current word and stops the countdown.
			bool unpaused = ButtonName=="Play"?false:true;
			Time.timeScale=ButtonName=="Play"?0:1;
			
			iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
			countdown.enabled = unpaused;
			curWord.gameObject.SetActive(unpaused);
			
			GameObject[] gos;
			gos = GameObject.FindGameObjectsWithTag("word");
			foreach(GameObject go in gos)
			{
				go.GetComponent<BoxCollider>().enabled=unpaused;
				go.GetComponent<MeshRenderer>().enabled=unpaused;;
			}
			
			// Resuming while Help is still open also closes Help, so the Help state stays in step.
			if(unpaused && HelpQuad.activeSelf)
			{
				HelpShown = !HelpShown;
				HelpQuad.SetActive(HelpShown);
			}
		}
		else if (ButtonName=="MusicOn")
		{
			// "MusicOn" mutes all audio and "MusicOff" restores full volume.
			AudioListener.volume=0;
		}
		else if (ButtonName=="MusicOff")
		{
			AudioListener.volume=1;
		}
	}
	
    public void ShowUpScore(int upScore)
    {
        score += upScore;
        txtScore.text = score + "";
		txtmeshScore.text = score + "";
    }

    public void FinishthisGame()
    {
        gameRunning = false;
        coil.StopFire();
        StartCoroutine(Wait());
    }

    /// <summary>
    /// After one real second, stores the score and category for the score scene and loads it.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        Common.CurrentGame = Common.GameName.Dynamite;
        StaticController.score = score;
        StaticController.category = "Speed";

        Application.LoadLevel("ScoreScene");
        yield return null;
    }

    IEnumerator CreateNewProb()
    {
        canClick = false;
		
        // If the fuse is still burning, it is stopped and one frame passes so FireCoil can see the
        // flag.
        if (coil.coilFire.animation.isPlaying)
        {
            coil.StopFire();
            yield return null;
        }

        // These yields only delay by one frame; the round is still built afterwards.
        if (!gameRunning)
            yield return null;
		
		iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
		
		if(!countdown.enabled)
			yield return null;
		
		// Works on a copy, so removing chosen words does not change the word store. Each round
		// needs at least `wordCnt` words.
		List<QuestWord> dict = new List<QuestWord>();
		dict.AddRange(wordStore.dict);
			
        // remove previous objects
        if (words.Count > 0)
        {
            foreach (GameObject go in words)
            {
                Destroy(go);
            }
            words.Clear();
        }
        for (int i = 0; i < wordCnt; i++)
        {                        
            // Buttons are stacked 0.4 apart: i = 0 sits at y = 1 and i = 4 at y = -0.4.
            GameObject go = Instantiate(wordPrefab, new Vector3(0, 1 - i * 0.4f, 3), Quaternion.identity) as GameObject;
            TextMesh txtMesh = go.GetComponent(typeof(TextMesh)) as TextMesh;
            
			QuestWord qWord;
			
			do{
				// A completed word is kept only on the 30 percent chance; otherwise another word
				// is drawn. A pool of only completed words can take several draws.
				qWord = dict[Random.Range(0, dict.Count)];
			}while(Common.IsCompleted(qWord.engWord) && Random.value >= 0.3f);
			
            go.name = qWord.spanWord;
            txtMesh.text = qWord.engWord;

            words.Add(go);
			
			dict.Remove(qWord);
        }

        // The integer Random.Range excludes 3, so the target is always one of the first three
        // buttons.
        curWord.text = words[Random.Range(0, 3)].name;
        yield return new WaitForSeconds(0.5f);

        audStore.playSound(curWord.text);
        // The fuse gets `wordDelay` seconds, which ShootMoon shortens over time.
        coil.StartFire(wordDelay);

        canClick = true;
        bAnswered = false;
        nCur++;
    }
	
    public float GetMinDist(List<Vector3> vecList, Vector3 vecVal)
    {
        // Returns Infinity for an empty list.
        float dist = Mathf.Infinity;

        for (int j = 0; j < vecList.Count; j++)
        {
            if (dist > (vecList[j] - vecVal).magnitude)
                dist = (vecList[j] - vecVal).magnitude;
        }
        return dist;
    }

	IEnumerator ScaleUpBalloon()
	{
		GameObject ballGO = GameObject.Find("_Balloon");
		GameObject ballChild = GameObject.Find("_ball");
		
		ballGO.animation.Play("scaleup_balloon");
		
		yield return new WaitForSeconds(0.5f);
		
		// The ball is detached before the scale is reset so that it is not resized, then
		// reattached.
		ballChild.transform.parent = null;
		yield return null;
		
		ballGO.transform.localScale = new Vector3(0.2f, 0.4f, 0.4f);

		ballChild.transform.parent = ballGO.transform;
	}
	
	IEnumerator MoveToPos(Transform tr, Vector3 tarPos, float delay)
	{
		float t = 0;
		
		while( (tr.position - tarPos).sqrMagnitude > Time.deltaTime || t < delay)
		{
			tr.position = Vector3.Lerp(tr.position, tarPos, Time.deltaTime * 3);
			t += Time.deltaTime;
			
			yield return null;
		}
		tr.position = tarPos;
		
		if(t < delay)
			yield return new WaitForSeconds(delay - t);
	}
	
	IEnumerator MoveLetter(Transform tr, Vector3 tarPos, float delay)
	{
		float t = 0;
	
		// The letter drops 0.04 units per frame for the first half of `delay`, then eases to the
		// target.
		while(t < delay/2f)
		{
			t += Time.deltaTime;
			
			tr.position = new Vector3(tr.position.x, 
										tr.position.y - 0.04f,
										tr.position.z);
			yield return null;
		}
										
		while( (tr.position - tarPos).sqrMagnitude > Time.deltaTime || t < delay)
		{
			tr.position = Vector3.Lerp(tr.position, tarPos, Time.deltaTime * 5);
			t += Time.deltaTime;
			
			yield return null;
		}
		tr.position = tarPos;
		
		if(t < delay)
			yield return new WaitForSeconds(delay - t);
			
		yield return null;
	}
	
    public void ShootAnswer(bool result)
    {
        // Records the current word as incorrect whatever `result` is. Coil passes false when the
        // fuse burns out.
        Common.IncorrectAns(curWord.text);
        StartCoroutine(ShootMoon(result));
    }

    IEnumerator ShootMoon(bool bSucc)
    {
        // `txtTrail` holds the trial count and `txtTile` the hit count. Both must contain integer
        // text.
        int total = int.Parse(txtTrail.text);
        int hits = int.Parse(txtTile.text);
        total++;
        txtTrail.text = total + "";
        // Every fifth trial cuts the fuse by one second until it reaches 1: 3 becomes 2, then 1.
        if (total % 5 == 0)
        {
            if (wordDelay > 1)
                wordDelay -= 1;
        }
        // The ticker appears only for a click. When the fuse burns out, `bAnswered` is false and
        // it stays hidden.
        if (bAnswered)
			ticker.renderer.enabled = true;

        // The ticker is placed at the last raycast hit, even when no click triggered this call.
        ticker.transform.position = hit.point;
        if (bSucc)
        {
            hits++;
            txtTile.text = hits + "";

            // The score gain is the integer hit rate: 3 hits in 4 trials adds 75.
            ShowUpScore(100 * hits / total);
            ticker.renderer.material.mainTexture = Resources.Load("right") as Texture2D;
            audStore.OddClip("right");
            coil.StopFire();

            yield return new WaitForSeconds(1);

            StartCoroutine(CreateNewProb());
            ticker.renderer.enabled = false;
        }
        else
        {
			ticker.renderer.material.mainTexture = Resources.Load("wrong") as Texture2D;
            audStore.OddClip("wrong");
            coil.StopFire();

            iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
            // Takes 10 off the countdown, stopping at 0: 25 becomes 15 and 7 becomes 0.
            countdown.value -= countdown.value < 10 ? countdown.value : 10;

            // Highlights the correct button so the player sees the answer.
            foreach (GameObject go in words)
            {
                if (curWord.text == go.name)
                {
					Transform trChild = go.transform.GetChild(0);
					trChild.renderer.material.mainTexture = Resources.Load("btn_yellow") as Texture2D;
					go.animation.Play("correct_word");
					break;
                }
            }
            yield return new WaitForSeconds(0.5f);

			BackMusic.Pause();
			msgWord.animation.Play("continue_appear");
        }
        yield return null;
        // Keeps further word clicks blocked until CreateNewProb clears the flag.
        bAnswered = true;
    }

    IEnumerator PlayAt(int nKey, Vector3 hitPoint)
    {
        yield return null;
    }


    public void SetNewProb()
    {

        StartCoroutine(CreateTiles());
    }


    IEnumerator CreateTiles()
    {

        yield return null;
    }


    public void RemoveTiles()
    {

    }

    public void AnimateTiles(string animStr)
    {

    }

    public bool isAnimating()
    {
        // Reports whether any Animation in the scene is playing.
        Animation[] objs = FindObjectsOfType(typeof(Animation)) as Animation[];

        foreach (Animation obj in objs)
        {
            if (obj.isPlaying)
                return true;
        }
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
}
