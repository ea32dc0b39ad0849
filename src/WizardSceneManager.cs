/*
 * Runs a tile-matching puzzle over sixteen tiles in AllSets, read as four groups of four. SetData
 * loads the lesson, picks four entries and fills each tile from entry i/4 according to its tag:
 * English text, French text, image or audio clip. It then shuffles tile positions. Update turns a
 * touch-down into PrimaryObject and makes it follow the finger. On release it sets
 * SecondaryObject; the next Update starts MovePrimary and MoveSecondary, whose two FinishMoving
 * calls end the swap and run CheckData. When all groups line up, SolvedPuzzles grows and NewPuzzle
 * refills the board; ButtonClick handles help, pause and volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WizardSceneManager : MonoBehaviour {
    public AudioSource BackMusic;
	public GameObject[] MyDataset1;
	public GameObject[] MyDataset2;
	public GameObject[] MyDataset3;
	public GameObject[] AllSets;
	public GameObject PrimaryObject;
	public GameObject SecondaryObject;
	public Vector3 PrimaryObjectPosition = Vector3.zero;
	public Vector3 SecondaryObjectPosition = Vector3.zero;
	public Transform Point1_2;
	public Transform Point2_3;
	public Transform Point3_4;
	/// <summary>
	/// True from touch release until FinishMoving; while set, Update ignores every touch.
	/// </summary>
	public bool InTransition;
	List<Vector3> MyRealDataList;
	List<Vector3> MyCurrentDataList;
	/// <summary>
	/// Update shows this times 40 on ScoreBoard, so three solved puzzles read as 120.
	/// </summary>
	[HideInInspector] public int SolvedPuzzles = 0;
	public Texture PlayButton;
	public Texture PauseButton;
    public Texture SoundOff;
    public Texture SoundOn;
	public Texture Help;
	public GameObject Button_play;
    public GameObject Button_Sound;
    public GameObject Button_Light;
	public GameObject Button_Help;
	public bool MusicOn = true;
	public iGUI.iGUICountdown countdown1; 
	public bool GamePaused = false;
	bool HelpShown = false;
	public GameObject HelpQuad;
	public TextMesh ScoreBoard;
	/// <summary>
	/// Guard that keeps Update from starting the two move coroutines again on later frames while a
	/// swap is under way.
	/// </summary>
	public bool B = false;

	void Start()
    {
            if (Common.Music == "y")
            {
                BackMusic.Play();
            }

		MyRealDataList = new List<Vector3>();
		MyCurrentDataList = new List<Vector3>();
        // Falls back to lesson "1" when no lesson number has been stored.
        string MyLesNum = PlayerPrefs.GetString("LessonNum", "1");
		SetData(MyLesNum);
        if (AudioListener.volume == 0)
        {
            Button_Sound.renderer.material.mainTexture = SoundOff;
        }
        else
        {
            Button_Sound.renderer.material.mainTexture = SoundOn;
        }

		// On the first run only, the key is written and the help overlay opens, which through
		// ButtonClick also pauses the game.
		if (!PlayerPrefs.HasKey("WizardTutorial"))
		{
			PlayerPrefs.SetInt("WizardTutorial", 1);
			ButtonClick("Help");
		}
	}

	/// <summary>
	/// Shows help with its collider off for two seconds, so a tap cannot close it early, then
	/// toggles help off again.
	/// </summary>
	IEnumerator StartGame()
	{
		ButtonClick("Help");
		HelpQuad.collider.enabled = false;
		yield return new WaitForSeconds(2);
		HelpQuad.collider.enabled = true;
		ButtonClick("Help");
	}

	/// <summary>
	/// "Play" means the game becomes paused, since the control then offers Play; "MusicOn" mutes
	/// because it names the state being left.
	/// </summary>
	void ButtonClick(string ButtonName)
	{
		if (ButtonName == "Help")
		{
			HelpShown = !HelpShown;
			HelpQuad.SetActive(HelpShown);

			// Opening help sends "Play", which pauses; closing it sends "Pause", which resumes,
			// and the recursive call applies that.
			string IDToSend = HelpShown ? "Play" : "Pause";
			GameObject.Find("ControlPlay").GetComponent<Button>().ID = IDToSend; 
			GameObject.Find("ControlPlay").SendMessage("SetID");

			ButtonClick(IDToSend);

		}
		else if (ButtonName == "Play" || ButtonName == "Pause")
		{
			// While paused, the countdown stops, texts other than the one named "Score" are
			// hidden, and tile colliders are off so no tile can be picked.
			GamePaused = ButtonName == "Play";
			countdown1.enabled = !GamePaused;
			TextMesh[] AllTexts = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
			foreach(TextMesh T in AllTexts)
			{
				if(T.name!="Score")
				{
					T.GetComponent<MeshRenderer>().enabled = !GamePaused;
				}
			}
			for(int i=1;i<=4;i++)
			{
				GameObject[] Tiles = GameObject.FindGameObjectsWithTag("WizardRow"+i);
				foreach(GameObject o in Tiles)
				{
					o.GetComponent<BoxCollider>().enabled = !GamePaused; 
				}
			}
			// Row-3 tiles carry images rather than text, so their renderers are hidden separately.
			GameObject[] PictureTiles = GameObject.FindGameObjectsWithTag("WizardRow3");
				foreach(GameObject o in PictureTiles)
				{
				o.GetComponent<MeshRenderer>().enabled = !GamePaused; 
				}
            // Resuming from the pause button while help is open also closes help; when help itself
            // resumed the game, the quad is already inactive.
            if (!GamePaused && HelpQuad.activeSelf)
            {
                HelpShown = !HelpShown;
                HelpQuad.SetActive(HelpShown);
            }
		}
		else if (ButtonName == "MusicOn")
		{
			AudioListener.volume = 0;
		}
		else if (ButtonName == "MusicOff")
		{
			AudioListener.volume = 1;
		}
	}

	/// <summary>
	/// Looks up the ID of the lesson entry at index Num in the data Common.ReadXML loaded.
	/// </summary>
	public string GetAudioID(int Num)
	{
		return Common.XMLData[Num].ID;
	}

	/// <summary>
	/// Slides the primary tile in 0.1-unit x steps about once per frame to the drop slot. y and z
	/// jump to the target at once. E.g. x 0 to 0.35 steps to 0.1, 0.2, 0.3, stops with 0.05 left,
	/// then snaps.
	/// </summary>
	IEnumerator MovePrimary()
	{
		print("Prim");
		int Direction = SecondaryObjectPosition.x > PrimaryObject.transform.position.x ? 1 : -1;
		Vector3 V = SecondaryObjectPosition;
		V.x = PrimaryObject.transform.position.x;
		do{
			V.x += Direction * 0.1f;
			PrimaryObject.transform.position = V;
			yield return new WaitForSeconds(Time.deltaTime);
		} while (Direction * (SecondaryObjectPosition.x - V.x) > 0.1f);
		PrimaryObject.transform.position = SecondaryObjectPosition;
		FinishMoving();
	}

	/// <summary>
	/// Mirror of MovePrimary, moving the secondary tile to where the primary was picked up; when
	/// both refer to the same tile, it is simply returned home.
	/// </summary>
	IEnumerator MoveSecondary()
	{
		print("Seco");
		int Direction = PrimaryObjectPosition.x > SecondaryObject.transform.position.x ? 1 : -1;
		Vector3 V = PrimaryObjectPosition;
		V.x = SecondaryObject.transform.position.x;
		do{
			V.x += Direction * 0.1f;
			SecondaryObject.transform.position = V;
			yield return new WaitForSeconds(Time.deltaTime);
		} while (Direction * (PrimaryObjectPosition.x - V.x) > 0.1f);
		SecondaryObject.transform.position = PrimaryObjectPosition;
		FinishMoving();
	}
	int MoveCounter = 0;
	/// <summary>
	/// Both coroutines call this; only the second call clears the swap state and checks the board.
	/// </summary>
	void FinishMoving()
	{
		MoveCounter++;
		if(MoveCounter!=2)
		{
			return;
		}
		B = false;
		MoveCounter = 0;
		PrimaryObject = null;
		SecondaryObject = null;
		InTransition = false;
		CheckData();
	}
	
	// Update is called once per frame
	void Update () 
	{
		ScoreBoard.text = (SolvedPuzzles * 40).ToString();
		if(GamePaused)
		{
			return;
		}

		// Both tiles go back to Default so they can be hit again; they were on Ignore Raycast so
		// the drop ray passed through the dragged tile.
		if(PrimaryObject!=null && SecondaryObject!=null && !B)
		{
			if (PrimaryObject.layer != LayerMask.NameToLayer("Default"))
				PrimaryObject.layer = LayerMask.NameToLayer("Default");
			if (SecondaryObject.layer != LayerMask.NameToLayer("Default"))
				SecondaryObject.layer = LayerMask.NameToLayer("Default");
			B = true;
			StartCoroutine(MovePrimary());
			StartCoroutine(MoveSecondary());
		}
		foreach (Touch touch in Input.touches)
		{
			if(!InTransition)
			{
				if(touch.phase == TouchPhase.Began)
				{
					if(PrimaryObject==null)
					{
						Ray myRay = Camera.main.ScreenPointToRay(touch.position);
						RaycastHit myHit;
						
						if (Physics.Raycast(myRay, out myHit, 200))
						{
							// Row-4 (audio) tiles cannot be picked up; they stay in place as the
							// column reference.
							if(myHit.collider.gameObject.tag.StartsWith("WizardRow") 
                               && myHit.collider.gameObject.tag != "WizardRow4") 
							{
								PrimaryObjectPosition = myHit.collider.gameObject.transform.position;
								PrimaryObject = myHit.collider.gameObject;
								// Off the default raycast layers, the dragged tile no longer
								// blocks the ray cast at release.
								PrimaryObject.layer = LayerMask.NameToLayer("Ignore Raycast");
							}
						}
					}
				}
				if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					if(PrimaryObject!=null)
					{
						// Only x and y follow the finger; z is kept so the tile stays at its
						// depth.
						Vector3 V = Camera.main.ScreenToWorldPoint(touch.position);
						PrimaryObject.transform.position = new Vector3(V.x, V.y, PrimaryObject.transform.position.z);
					}
				}

				if(touch.phase == TouchPhase.Ended)
				{
					Ray myRay = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit myHit;
					
					if (Physics.Raycast(myRay, out myHit, 200))
					{
						if(PrimaryObject!=null)
						{
							
							// A drop on a tile in the same row swaps the two; any other hit, or no
							// hit, sends the tile back to PrimaryObjectPosition.
							if(PrimaryObject.tag == myHit.collider.gameObject.tag)
							{
								SecondaryObjectPosition = myHit.collider.gameObject.transform.position;
								SecondaryObject = myHit.collider.gameObject;
								SecondaryObject.layer = LayerMask.NameToLayer("Ignore Raycast");
							}
							else
							{
								SecondaryObject = PrimaryObject;
								SecondaryObjectPosition = PrimaryObjectPosition;
							}
							InTransition = true;
						}
					}
					else if(PrimaryObject!=null)
					{
						SecondaryObject = PrimaryObject;
						SecondaryObjectPosition = PrimaryObjectPosition;
						InTransition = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts groups whose four tiles share a column: x values are scaled by 100 and truncated, and
	/// each must be within 10 of the first. E.g. 150 and 158 pass, 162 fails.
	/// </summary>
	void CheckData()
	{
		int Corr = 0;
		for (int i = 0; i < 16; i+=4)
		{
			int V1 = (int)(AllSets[i+0].transform.position.x*100);
			int V2 = (int)(AllSets[i+1].transform.position.x*100);
			int V3 = (int)(AllSets[i+2].transform.position.x*100);
			int V4 = (int)(AllSets[i+3].transform.position.x*100);
			
			print(V1 + "\t" + V2 + "\t" + V3 + "\t" + V4);

			if (
				V2 <= V1 + 10
				&&
				V2 >= V1 - 10
				&&
				V3 <= V1 + 10
				&&
				V3 >= V1 - 10
				&&
				V4 <= V1 + 10
				&&
				V4 >= V1 - 10
				)
			{
				Corr++;
			}

		}

		if(Corr == 4)
		{
			SolvedPuzzles++;
			if (Common.Sound == "y")
            {
                GameObject.Find("GameCompleteSound").audio.Play();
            }

			// Reports the text of the first four MyDataset1 tiles as correct answers.
			for(int i=0;i<4;i++)
			{
				Common.CorrectAns(MyDataset1[i].GetComponentInChildren<TextMesh>().text);
			}
			NewPuzzle();
		}
		else
		{
			Debug.Log("Wrong: " + Corr);
		}
	}
	List<DataClass> TempDataList;

	/// <summary>
	/// Shuffles the full lesson list and uses its first four entries. i/4 maps tiles 0–3 to entry 0
	/// and tiles 12–15 to entry 3.
	/// </summary>
	void NewPuzzle()
	{
		RandomizeList(TempDataList);

		for (int i = 0; i < 16; i++)
		{
			if(AllSets[i].tag == "WizardRow1")
			{
				AllSets[i].transform.FindChild("Text").GetComponent<TextMesh>().text = TempDataList[i / 4].English;
				MyRealDataList.Add(AllSets[i].transform.position);
			}
			else if(AllSets[i].tag == "WizardRow2")
			{
				AllSets[i].transform.FindChild("Text").GetComponent<TextMesh>().text = TempDataList[i / 4].French;
				MyRealDataList.Add(AllSets[i].transform.position);
			}
			else if(AllSets[i].tag == "WizardRow3")
			{
				AllSets[i].renderer.material.mainTexture = TempDataList[i / 4].Image;
				MyRealDataList.Add(AllSets[i].transform.position);
			}
			else if(AllSets[i].tag == "WizardRow4")
			{
                // Lesson 1 audio comes from Resources; other lessons read an mp3 from
                // persistentDataPath when Constants.AudioFromServer is set, and Resources
                // otherwise.
                AllSets[i].GetComponent<AudioSource>().clip = Common.CurrentLesson == "1"
                    ? Resources.Load("audios/" + Common.LangName + "/" + Common.CurrentLesson + "/" + TempDataList[i / 4].ID, typeof(AudioClip)) as AudioClip
                    : Constants.AudioFromServer 
                        ? ES2.LoadAudio(Application.persistentDataPath + "/lesson" + Common.CurrentLesson + "/audio/" + TempDataList[i / 4].ID + ".mp3")
                        : Resources.Load("audios/" + Common.LangName + "/" + Common.CurrentLesson + "/" + TempDataList[i / 4].ID, typeof(AudioClip)) as AudioClip;
			}
		}
        RandomizeObjects(MyDataset1);
        RandomizeObjects(MyDataset2);
        RandomizeObjects(MyDataset3);
  		RandomizeObjects(MyDataset1);
		RandomizeObjects(MyDataset2);
		RandomizeObjects(MyDataset3);

	}

	/// <summary>
	/// TempDataList keeps the whole lesson for NewPuzzle; wholePack is a copy that shrinks as
	/// entries are chosen, so the four picks are distinct.
	/// </summary>
	void SetData(string LesNum)
	{
        Common.ReadXML(LesNum);
        TempDataList = new List<DataClass>();
        foreach (DataClass D in Common.XMLData)
        {
            TempDataList.Add(D);
        }
        List<DataClass> chosenPack = new List<DataClass>();

        List<DataClass> wholePack = new List<DataClass>();
        foreach (DataClass D in TempDataList)
        {
            wholePack.Add(D);
        }


        // The lesson needs at least four entries, or the pick below indexes an empty list.
        for (int i = 0; i < 4; i++)
        {
            int index;
            do
            {
                // An entry whose English is marked completed is rerolled whenever Random.value is
                // at least 0.3. It is kept with 30% chance per draw, so unfinished words are
                // favoured.
                index = Random.Range(0, wholePack.Count);
            } while (Common.IsCompleted(wholePack[index].English) && Random.value >= 0.3);



            chosenPack.Add(wholePack[index]);
            wholePack.RemoveAt(index);
        }






		for (int i = 0; i < 16; i++)
		{
			if(AllSets[i].tag == "WizardRow1")
			{
				AllSets[i].transform.FindChild("Text").GetComponent<TextMesh>().text = chosenPack[i / 4].English;
				MyRealDataList.Add(AllSets[i].transform.position);
			}
			else if(AllSets[i].tag == "WizardRow2")
			{
				AllSets[i].transform.FindChild("Text").GetComponent<TextMesh>().text = chosenPack[i / 4].French;
				MyRealDataList.Add(AllSets[i].transform.position);
			}
			else if(AllSets[i].tag == "WizardRow3")
			{
				AllSets[i].renderer.material.mainTexture = chosenPack[i / 4].Image;
				MyRealDataList.Add(AllSets[i].transform.position);
			}
			else if(AllSets[i].tag == "WizardRow4")
			{
                AllSets[i].GetComponent<AudioSource>().clip = LesNum == "1"
                    ? Resources.Load("audios/" + Common.LangName + "/" + LesNum + "/" + chosenPack[i / 4].ID, typeof(AudioClip)) as AudioClip
                    : Constants.AudioFromServer ? ES2.LoadAudio(Application.persistentDataPath + "/lesson" + LesNum + "/audio/" + chosenPack[i / 4].ID + ".mp3") 
                    : Resources.Load("audios/" + Common.LangName + "/" + LesNum + "/" + chosenPack[i / 4].ID, typeof(AudioClip)) as AudioClip;
			}
		}

		
		RandomizeObjects(MyDataset1);
		RandomizeObjects(MyDataset2);
		RandomizeObjects(MyDataset3);
		
	}
	
	/// <summary>
	/// The integer Random.Range excludes i, so r is 0 to i−1 and element i always moves. E.g. Count
	/// 4: i=3 swaps with 0, 1 or 2.
	/// </summary>
	void RandomizeList(List<DataPack> mywholepack)
	{
		for (int i = mywholepack.Count-1; i > 0; i--)
		{
			int r = Random.Range(0, i);
			DataPack temp = mywholepack[i];
			mywholepack[i] = mywholepack[r];
			mywholepack[r] = temp;
		}
	}

	void RandomizeList(List<DataClass> mywholepack)
	{
		for (int i = mywholepack.Count-1; i > 0; i--)
		{
			int r = Random.Range(0, i);
			DataClass temp = mywholepack[i];
			mywholepack[i] = mywholepack[r];
			mywholepack[r] = temp;
		}
	}
	
	/// <summary>
	/// Shuffles by swapping transform positions rather than array slots, so the array order stays
	/// fixed while the tiles trade places on screen.
	/// </summary>
	void RandomizeObjects(GameObject[] mywholepack)
	{
		for (int i = mywholepack.Length-1; i > 0; i--)
		{
			int r = Random.Range(0, i);
			Vector3 temp = mywholepack[i].transform.position;
			mywholepack[i].transform.position = mywholepack[r].transform.position;
			mywholepack[r].transform.position = temp;
		}
	}
	
}
/// <summary>
/// Holds one vocabulary entry with the same fields read from DataClass here; the first
/// RandomizeList overload shuffles lists of it.
/// </summary>
class DataPack
{
	public string ID;
	public string French;
	public string English;
	public Texture2D Image;
	public AudioClip Audio;
}
