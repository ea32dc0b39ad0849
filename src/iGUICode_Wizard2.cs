/*
 * Runs the wizard game screen: a countdown, a pause toggle and a sound toggle. When the countdown
 * completes, the score is 40 per puzzle the manager counts as solved; it is saved to PlayerPrefs
 * and static fields before the score scene loads. Pausing stops the countdown and is copied to the
 * manager. A static instance set in Awake exposes this component.
 */
using UnityEngine;
//uses iGUI
using iGUI;
public class iGUICode_Wizard2 : MonoBehaviour {
	
	[HideInInspector]
	public iGUIButton button4;
	[HideInInspector]
	public iGUINumberField numberField1;
	[HideInInspector]
	public iGUIButton button3;
	[HideInInspector]
	public iGUIButton button2;
	[HideInInspector]
	public iGUIButton button1;
	[HideInInspector]
	public iGUICountdown countdown1;
	public WizardSceneManager manager;
	[HideInInspector]
	public iGUIRoot root1;
	
	public void countdown1_Complete(iGUICountdown caller) {
		// For example, three solved puzzles give 120 points.
		int TotalScore=manager.SolvedPuzzles*40;
		PlayerPrefs.SetInt("WizardScore",TotalScore);
		Common.CurrentGame=Common.GameName.Wizzard;
		StaticController.score=TotalScore;
		StaticController.category="Perception";
		Application.LoadLevel("ScoreScene");
	}
	
	public void button1_Click(iGUIButton caller) {
		// While running, the button shows the pause image; while paused, it shows the play image.
		if(GamePaused)
		{
			GamePaused=false;
			countdown1.enabled=true;
			Button_play.renderer.material.mainTexture=PauseButton;
		}
		else
		{
			countdown1.enabled=false;
			GamePaused=true;
			Button_play.renderer.material.mainTexture=PlayButton;
		}
		manager.GamePaused=GamePaused;
	}
	
	private bool MusicOn=true;
	public void button2_Click(iGUIButton caller) {
		if(MusicOn)
		{
			MusicOn=false;
			Button_Sound.renderer.material.mainTexture=SoundOff;
			// Disabling this object's AudioSource silences its sound.
			GetComponent<AudioSource>().enabled=false;
		}
		else
		{
			MusicOn=true;
			Button_Sound.renderer.material.mainTexture=SoundOn;
			GetComponent<AudioSource>().enabled=true;
		}
	}
	
	
	private bool GamePaused;
	
	private static iGUICode_Wizard2 instance;
	
	private void Awake()
	{
		// A later Awake overwrites this reference, and getInstance returns null before any Awake.
		instance=this;
	}
	public static iGUICode_Wizard2 getInstance()
	{
		return instance;
	}
	
	public Texture PlayButton;
	public Texture PauseButton;
	
	public Texture SoundOff;
	public Texture SoundOn;
	public Texture Help;
	
	public GameObject Button_play;
	public GameObject Button_Sound;
	public GameObject Button_Light;
	public GameObject Button_Help;
}
