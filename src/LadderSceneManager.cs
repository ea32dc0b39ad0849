/*
 * Runs a word-matching ladder puzzle in which four tiles in MyDataset1 and four in MyDataset2 show
 * the English and French fields of lesson entries. A player drags a tile onto another with the
 * same tag to swap their places. Start loads a lesson through SetData, which fills both rows and
 * shuffles the second row until it no longer matches. Update turns touches into a chosen
 * PrimaryObject and SecondaryObject and starts MovePrimary and MoveSecondary, whose second call to
 * FinishMoving resets the drag state and runs CheckData. When all pairs line up in height, the
 * score rises and NewPuzzle refills the tiles.
 */
using System;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LadderSceneManager : MonoBehaviour
{

public bool MusicOn = true;
public AudioSource BackMusic;

public GameObject[] MyDataset1;
public GameObject[] MyDataset2;
public GameObject[] AllSets;

public GameObject PrimaryObject;
public GameObject SecondaryObject;

public Vector3 PrimaryObjectPosition = Vector3.zero;
public Vector3 SecondaryObjectPosition = Vector3.zero;

public Transform Point1_2;
public Transform Point2_3;
public Transform Point3_4;

/// <summary>
/// Set when a touch ends with a tile held; all touch handling is skipped until FinishMoving clears
/// it after both moves finish.
/// </summary>
private bool InTransition = false;

/// <summary>
/// B is true while the two move coroutines run, so Update starts them only once per swap; S holds a
/// status text of "Moving", "Draging" or empty.
/// </summary>
public string S = string.Empty;
public bool B = false;
private List<Vector3> MyRealDataList;
private List<Vector3> MyCurrentDataList;
[HideInInspector]
public int SolvedPuzzles;


public Texture PlayButton;
public Texture PauseButton;
public Texture SoundOff;
public Texture SoundOn;
public Texture Help;
public GameObject Button_play;
public GameObject Button_Sound;
public GameObject Button_Light;
public GameObject Button_Help;


public iGUI.iGUICountdown countdown1;
public bool GamePaused = false;
private bool HelpShown = false;
public GameObject HelpQuad;

public TextMesh ScoreBoard;

private List<DataClass> TempDataList;
/// <summary>
/// Counts finished move coroutines; reaching 2 means both tiles have arrived.
/// </summary>
int MoveCounter=0;

// Use this for initialization
void Start ()
{
	if(Common.Music == "y")
	{
		BackMusic.Play();
	}
	
	MyRealDataList = new List<Vector3>();
	MyCurrentDataList = new List<Vector3>();
	
	// Falls back to lesson "1" when no lesson number is stored.
	string LessonNum = PlayerPrefs.GetString("LessonNum","1");
	SetData(LessonNum);
	
	if(AudioListener.volume == 0)
	{
		Button_Sound.renderer.material.mainTexture = SoundOff;
	}
	else
	{
		Button_Sound.renderer.material.mainTexture = SoundOn;
	}
	
	// On first run only, the key is stored and the help overlay is opened, which also pauses play.
	if (!PlayerPrefs.HasKey("LadderTutorial")) 
	{
		PlayerPrefs.SetInt("LadderTutorial", 1);
		ButtonClick("Help");
	}
}

/// <summary>
/// Pauses through "Play" with the help quad shown but its collider off for two seconds, then
/// resumes through "Pause" and hides the quad.
/// </summary>
IEnumerator StartGame()
{
	GamePaused = false;
	countdown1.enabled = GamePaused;
	ButtonClick("Play");
	
	HelpQuad.SetActive(GamePaused);
	HelpQuad.collider.enabled = false;
	yield return new WaitForSeconds(2);
	
	HelpQuad.collider.enabled = true;
	countdown1.enabled = GamePaused;
	ButtonClick("Pause");
	HelpQuad.SetActive(GamePaused);
}

/// <summary>
/// The IDs name the button's face, not the action: "Play" pauses and "Pause" resumes.
/// </summary>
void ButtonClick(string ButtonName)
{
	if(ButtonName == "Help")
	{
		HelpShown = !HelpShown;
		HelpQuad.SetActive(HelpShown);
		// Showing help sets the control button to "Play", and the recursive call then pauses;
		// hiding it sets "Pause", which resumes.
		string NewID = HelpShown ? "Play" : "Pause";
		GameObject.Find("ControlPlay").GetComponent<Button>().ID = NewID;
		GameObject.Find("ControlPlay").SendMessage("SetID");
		ButtonClick(NewID);
	}
	else if(ButtonName == "Play" || ButtonName == "Pause")
	{
		GamePaused = ButtonName == "Play";
		countdown1.enabled = !GamePaused;
		
		// While paused, every TextMesh except the one named "Score" is hidden and the tile
		// colliders of rows 1 and 2 are switched off so no tile can be picked.
		TextMesh[] AllTexts = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
		foreach(TextMesh T in AllTexts)
		{
			if(T.name != "Score")
			{
				T.GetComponent<MeshRenderer>().enabled = !GamePaused;
			}
		}
		for(int i=1; i<=2; i++)
		{
			GameObject[] Tiles = GameObject.FindGameObjectsWithTag("WizardRow"+i);
			foreach(GameObject D in Tiles)
			{
				D.GetComponent<BoxCollider>().enabled = !GamePaused;
			}
		}
		
		// On resume, an open help overlay is closed and HelpShown kept in step.
		if(!GamePaused)
		{
			if(HelpQuad.activeSelf)
			{
				HelpShown = !HelpShown;
				HelpQuad.SetActive(HelpShown);
			}
		}
	}
	else if(ButtonName == "MusicOn")
	{
		// "MusicOn" mutes and "MusicOff" unmutes, through the global listener volume.
		AudioListener.volume = 0;
	}
	else if(ButtonName == "MusicOff")
	{
		AudioListener.volume = 1;
	}
}

/// <summary>
/// Takes the target's x and z at once, then steps y by 0.1 toward SecondaryObjectPosition until the
/// gap is at most 0.1, and snaps. When a tile is dropped on no match, the target is its own start,
/// so one step moves it 0.1 away, the check passes and it snaps back.
/// </summary>
IEnumerator MovePrimary()
{
	print("Prim");
	int Direction = SecondaryObjectPosition.y > PrimaryObject.transform.position.y ? +1 : -1;
	Vector3 V = SecondaryObjectPosition;
	V.y = PrimaryObject.transform.position.y;
	while(true)
	{
		V.y += Direction*0.1f;
		PrimaryObject.transform.position = V;
		// One step is roughly one frame.
		yield return new WaitForSeconds(Time.deltaTime);
		
		if(Direction * (SecondaryObjectPosition.y - V.y) <= 0.1f)
			break;
	}
	PrimaryObject.transform.position = SecondaryObjectPosition;
	FinishMoving();
}

/// <summary>
/// Mirror of MovePrimary, moving the secondary object toward the primary's start.
/// </summary>
IEnumerator MoveSecondary()
{
	print("Seco");
	int Direction = PrimaryObjectPosition.y > SecondaryObject.transform.position.y ? +1 : -1;
	Vector3 V = PrimaryObjectPosition;
	V.y = SecondaryObject.transform.position.y;
	while(true)
	{
		V.y += Direction*0.1f;
		SecondaryObject.transform.position = V;
		yield return new WaitForSeconds(Time.deltaTime);
		
		if(Direction * (PrimaryObjectPosition.y - V.y) <= 0.1f)
			break;
	}
	SecondaryObject.transform.position = PrimaryObjectPosition;
	FinishMoving();
}

/// <summary>
/// Runs once per move coroutine; only the second call clears the selection and lets touches through
/// again.
/// </summary>
void FinishMoving()
{
	MoveCounter++;
	if(MoveCounter == 2)
	{
		B=false;
		MoveCounter=0;
		S=string.Empty;
		PrimaryObject = null;
		SecondaryObject = null;
		InTransition = false;
		
		CheckData();	
	}
}

// Update is called once per frame
void Update ()
{
	// Each solved puzzle is worth 40 points.
	ScoreBoard.text = (SolvedPuzzles*40).ToString();
	
	if(!GamePaused)
	{
		// Both tiles go back to the Default layer before moving, since the drag put them on Ignore
		// Raycast.
		if(PrimaryObject != null && SecondaryObject != null && !B)
		{
			if(PrimaryObject.layer != LayerMask.NameToLayer("Default"))
			{
				PrimaryObject.layer = LayerMask.NameToLayer("Default");
			}
			if(SecondaryObject.layer != LayerMask.NameToLayer("Default"))
			{
				SecondaryObject.layer = LayerMask.NameToLayer("Default");
			}
			B = true;
			S = "Moving";
			StartCoroutine(MovePrimary());
			StartCoroutine(MoveSecondary());
		}
			
		foreach(Touch T in Input.touches)
		{
			if(!InTransition)
			{
					// A tile whose tag starts with "WizardRow" becomes the primary; putting it on
					// Ignore Raycast lets the drop ray hit the tile beneath it.
					if (T.phase == TouchPhase.Began && PrimaryObject == null) 
					{
						Ray ray = Camera.main.ScreenPointToRay(T.position);
						RaycastHit hit;
						
						if (Physics.Raycast(ray, out hit,200)) 
						{
							if(hit.collider.gameObject.tag.StartsWith("WizardRow"))
							{
								PrimaryObjectPosition = hit.collider.gameObject.transform.position;
								PrimaryObject = hit.collider.gameObject;
								PrimaryObject.layer = LayerMask.NameToLayer("Ignore Raycast");
							}
						}
					}
					if(T.phase == TouchPhase.Moved || T.phase == TouchPhase.Stationary)
					{
						if(PrimaryObject != null)
						{
							S = "Draging";
							Vector3 V = Camera.main.ScreenToWorldPoint(T.position);
							// Follows the touch in x and y but keeps the tile's depth.
							PrimaryObject.transform.position = new Vector3(V.x,V.y,PrimaryObject.transform.position.z);
						}
					}

					if(T.phase == TouchPhase.Ended)
					{
						Ray ray = Camera.main.ScreenPointToRay(T.position);
						RaycastHit hit;
						
						if (Physics.Raycast(ray, out hit, 200)) 
						{
							if(PrimaryObject != null)
							{
								// A tile in the same row becomes the swap partner; a different
								// tag, or hitting nothing, makes the primary its own partner so it
								// slides back.
								if(PrimaryObject.tag == hit.collider.gameObject.tag)
								{
									SecondaryObjectPosition = hit.collider.gameObject.transform.position;
									SecondaryObject = hit.collider.gameObject;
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
						else if(PrimaryObject != null)
						{
							SecondaryObject = PrimaryObject;
							SecondaryObjectPosition = PrimaryObjectPosition;
							InTransition = true;
						}
					}
			}
		}
	}
	
}

/// <summary>
/// Heights are scaled by 100 and must agree within 10, so y 1.00 and 1.08 match. The loop stops at
/// the first mismatch, so the count covers only the leading matched pairs.
/// </summary>
void CheckData()
{
	int AllCorrect = 0;
	int n=0;
	for(n=0; n<4; n++)
	{
		float f1 = MyDataset1[n].transform.position.y * 100;
		float f2 = MyDataset2[n].transform.position.y * 100;
		if(f2 <= f1+10 && f2 >= f1-10)
		{
			AllCorrect++;
		}
		else
		{
			break;	
		}
	}
	print("Ladder: " + AllCorrect);
	if(AllCorrect == 4)
	{
		SolvedPuzzles++;
		if(Common.Sound == "y")
		{
			GameObject.Find("GameCompleteSound").audio.Play();
		}
		for(int i=0; i<4; i++)
		{
			// Removes the line breaks added by StringFormat before reporting each solved word.
			Common.CorrectAns(MyDataset1[i].GetComponentInChildren<TextMesh>().text.Replace("\n", ""));
		}
		NewPuzzle();
	}
	else
	{
		Debug.Log("Wrong: " + AllCorrect);
	}
}

/// <summary>
/// Pair n shares an index in both rows, so shuffling only row 1's positions separates them;
/// TempDataList needs at least four entries.
/// </summary>
void NewPuzzle()
{
	RandomizeList(TempDataList);
	RandomizeList(TempDataList);
	for(int n=0; n<4; n++)
	{
		MyDataset1[n].transform.FindChild("Text").GetComponent<TextMesh>().text=StringFormat(TempDataList[n].English);
		MyDataset2[n].transform.FindChild("Text").GetComponent<TextMesh>().text=StringFormat(TempDataList[n].French);
	}
	RandomizeObjects(MyDataset1);
}

/// <summary>
/// Picks four distinct entries; an entry already completed is kept only when Random.value is below
/// 0.3, otherwise redrawn. Needs at least four entries.
/// </summary>
void SetData(string LesNum)
{
	Common.ReadXML(LesNum);
	TempDataList = new List<DataClass>();
	
	for(int l=0; l<Common.XMLData.Count; l++)
	{
		TempDataList.Add(Common.XMLData[l]);
	}
	
	List<DataClass> chosenPack = new List<DataClass>();
	List<DataClass> wholePack = new List<DataClass>();
	
	for(int i=0; i<TempDataList.Count; i++)
	{
		wholePack.Add(TempDataList[i]);
	}
	for(int n=0; n<4; n++)
	{
		int r;
		do
		{
			r = UnityEngine.Random.Range(0,wholePack.Count);
		}
		while(Common.IsCompleted(wholePack[r].English) && UnityEngine.Random.value >= 0.3f);
		
		chosenPack.Add(wholePack[r]);
		wholePack.RemoveAt(r);
	}
	
	// Reshuffles row 2 until at least one pair is out of line, so no puzzle starts solved.
	do
	{
		for(int n=0; n<4; n++)
		{
			MyDataset1[n].transform.FindChild("Text").GetComponent<TextMesh>().text=StringFormat(chosenPack[n].English);
			MyDataset2[n].transform.FindChild("Text").GetComponent<TextMesh>().text=StringFormat(chosenPack[n].French);
		}
		RandomizeObjects(MyDataset2);
		
		int AllCorrect = 0;
		for(int n=0; n<4; n++)
		{
			float f1 = MyDataset1[n].transform.position.y * 100;
			float f2 = MyDataset2[n].transform.position.y * 100;
			if(f2 <= f1+10 && f2 >= f1-10)
			{
				AllCorrect++;
			}
			else
			{
				break;	
			}
		}
		
		if(AllCorrect!=4) break;
	}
	while(true);
}

/// <summary>
/// Random.Range with ints excludes i, so each element swaps with a strictly earlier index; two
/// items always trade places, and zero or one item are left as is.
/// </summary>
void RandomizeList(List<DataPack> mywholepack)
{
	for(int i=mywholepack.Count-1; i>0; --i)
	{
		int j = UnityEngine.Random.Range(0,i);
		var Temp = mywholepack[i];
		mywholepack[i] = mywholepack[j];
		mywholepack[j] = Temp;
	}
}

void RandomizeList(List<DataClass> mywholepack)
{
	for(int i=mywholepack.Count-1; i>0; --i)
	{
		int j = UnityEngine.Random.Range(0,i);
		var Temp = mywholepack[i];
		mywholepack[i] = mywholepack[j];
		mywholepack[j] = Temp;
	}
}

/// <summary>
/// Puts a newline after each whitespace character, keeping it, so "ab cd" becomes "ab \ncd".
/// </summary>
string StringFormat(string str)
{
	string s = string.Empty;
	for(int i=0; i<str.Length; i++)
	{
		s+=str[i];
		if(Char.IsWhiteSpace(str[i]))
		{
			s+="\n";
		}
	}
	return s;
}

/// <summary>
/// Swaps on-screen positions rather than array order, so each index keeps its text while its place
/// changes.
/// </summary>
void RandomizeObjects(GameObject[] mywholepack)
{
	for(int i=mywholepack.Length-1; i>0; --i)
	{
		int j = UnityEngine.Random.Range(0,i);
		Vector3 Temp = mywholepack[i].transform.position;
		mywholepack[i].transform.position = mywholepack[j].transform.position;
		mywholepack[j].transform.position = Temp;
	}
}
}
