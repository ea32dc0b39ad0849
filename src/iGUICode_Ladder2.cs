/*
 * Handles the Ladder scene's iGUI controls. When countdown1 ends, it turns the manager's
 * SolvedPuzzles into a score at 40 per puzzle. It stores that score in PlayerPrefs and in
 * StaticController, then loads ScoreScene. button1 toggles pause on both the countdown and the
 * LadderSceneManager. button2 toggles this object's AudioSource and the sound icon.
 */
using UnityEngine;
  
using iGUI;
using iGUI.Tween; 
  
public class iGUICode_Ladder2 : MonoBehaviour
{

    [HideInInspector] public iGUIButton button4;
    [HideInInspector] public iGUIButton button3;
    [HideInInspector] public iGUIButton button2;
    [HideInInspector] public iGUIButton button1;
    [HideInInspector] public iGUICountdown countdown1;
    /*variable_declaration_category_1_////////////////////////*/

    //////////////////////////////////////////////////////////
    
    [HideInInspector] public iGUIRoot root1;

    /*variable_declaration_category_2_////////////////////////*/

    public LadderSceneManager manager;
    private bool GamePaused = false;
    private bool MusicOn = true;
    public Texture PlayButton;
    public Texture PauseButton;
    public Texture SoundOff;
    public Texture SoundOn;
    public Texture Help;
    public GameObject Button_play;
    public GameObject Button_Sound;
    public GameObject Button_Light;
    public GameObject Button_Help;
    //////////////////////////////////////////////////////////



    void Awake() 
    {
    	instance=this;
    }
    

    /*property_list_1_///////////////////////////////////////*/

    //////////////////////////////////////////////////////////
	private static iGUICode_Ladder2 instance;
	public static iGUICode_Ladder2 getInstance()
	{
		return instance;
	}

    /*2_property_////////////////////////////////////////////*/



    /*3_iGUIProperty_////////////////////////////////////////*/

    //////////////////////////////////////////////////////////

    /*4_Accessing_property_//////////////////////////////////*/


    //////////////////////////////////////////////////////////

    /*method_list_1_/////////////////////////////////////////*/
    
    //////////////////////////////////////////////////////////
    public void countdown1_Complete(iGUICountdown caller)
    {
        int TotalScore = manager.SolvedPuzzles * 40;
        // Stored under the WizardScore key as written; e.g. five puzzles give 200.
        PlayerPrefs.SetInt("WizardScore", TotalScore);
        Common.CurrentGame = Common.GameName.Ladder;
        StaticController.score = TotalScore;
        StaticController.category = "WordRecall";
        Application.LoadLevel("ScoreScene");
    }

    public void button1_Click(iGUIButton caller)
    {
        // The button shows PauseButton while running and PlayButton while paused.
        // manager.GamePaused is then copied from this flag.
        if (GamePaused)
        {
            GamePaused = false;
            countdown1.enabled = true;
            Button_play.renderer.material.mainTexture = PauseButton;
        }
        else
        {
            countdown1.enabled = false;
            GamePaused = true;
            Button_play.renderer.material.mainTexture = PlayButton;
        }
        manager.GamePaused = GamePaused;
    }

    public void button2_Click(iGUIButton caller)
    {
        if (MusicOn)
        {
            MusicOn = false;
            Button_Sound.renderer.material.mainTexture = SoundOff;
            // Disabling the AudioSource component stops its music; re-enabling it restores the
            // source.
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            MusicOn = true;
            Button_Sound.renderer.material.mainTexture = SoundOn;
            GetComponent<AudioSource>().enabled = true;
        }
    }
    //////////////////////////////////////////////////////////
}
