/*
 * Shared iGUI handler for several game scenes, keyed by the loaded scene name. Start sets the
 * countdown from Common.GridTime, but only in the Grid scene. When countdown1 ends, FinishthisGame
 * is sent to whichever controller belongs to the current scene. OnLevelWasLoaded saves the
 * remaining time as LastTime. Awake keeps the last awakened instance for getInstance.
 */
using UnityEngine;
  
using iGUI;
using iGUI.Tween; 

public class iGUICode_Grid : MonoBehaviour
{

    [HideInInspector] public iGUICountdown countdown2;
    [HideInInspector] public iGUILoadingIndicator loadingIndicator1;
    [HideInInspector] public iGUILabel label1;
    [HideInInspector] public iGUISlideShow slideShow1;
    [HideInInspector] public iGUICountdown countdown1;
    /*variable_declaration_category_1_////////////////////////*/
    
    //////////////////////////////////////////////////////////
    
    [HideInInspector] public iGUIRoot root1;

    /*variable_declaration_category_2_////////////////////////*/

    public GridController Controller;
    public BallonController BController;
    public Dynamite Dyn;
    public GameManager GameMan;
    public Kite NewKite;
    public HotAirBalloon AirBallooon;
    //////////////////////////////////////////////////////////



    void Awake() 
    {
    	instance=this;
    }
    

    /*property_list_1_///////////////////////////////////////*/

    //////////////////////////////////////////////////////////
	private static iGUICode_Grid instance;
	/// <summary>
	/// Returns the instance set by the most recent Awake; null before any Awake.
	/// </summary>
	public static iGUICode_Grid getInstance()
	{
		return instance;
	}

    /*2_property_////////////////////////////////////////////*/



    /*3_iGUIProperty_////////////////////////////////////////*/

    //////////////////////////////////////////////////////////

    /*4_Accessing_property_//////////////////////////////////*/


    //////////////////////////////////////////////////////////
    // Start is called before the first frame update
    void Start () 
    {
        if (Application.loadedLevelName == "Grid")
            countdown1.value = Common.GridTime;
    
    }
    

    /*method_list_1_/////////////////////////////////////////*/
    
    //////////////////////////////////////////////////////////
    public void countdown1_Complete(iGUICountdown caller)
    {
		// The scene name picks the receiver: Ballon, Grid, Dynamite, Kite, HotAirBalloon or
		// Lemming. DontRequireReceiver suppresses the error if the target has no FinishthisGame.
		if(Application.loadedLevelName=="Ballon")
		{
			BController.SendMessage("FinishthisGame", SendMessageOptions.DontRequireReceiver);
		}
		if(Application.loadedLevelName=="Grid")
		{
			Controller.SendMessage("FinishthisGame", SendMessageOptions.DontRequireReceiver);
		}
        if (Application.loadedLevelName == "Dynamite")
        {
            Dyn.SendMessage("FinishthisGame", SendMessageOptions.DontRequireReceiver);
        }
        if (Application.loadedLevelName == "Kite")
        {
            NewKite.SendMessage("FinishthisGame", SendMessageOptions.DontRequireReceiver);
        }if (Application.loadedLevelName == "HotAirBalloon")
        {
            AirBallooon.SendMessage("FinishthisGame", SendMessageOptions.DontRequireReceiver);
        }if (Application.loadedLevelName == "Lemming")
        {
            GameMan.SendMessage("FinishthisGame", SendMessageOptions.DontRequireReceiver);
        }
    }

    //////////////////////////////////////////////////////////
	private void OnLevelWasLoaded(int level)
	{
        // Only a positive remaining time is saved; at zero or below, the earlier LastTime stays.
        if (countdown1.value > 0)
            PlayerPrefs.SetFloat("LastTime", countdown1.value);
	}

	public void _waitingAssignment__Complete (iGUISlideShow caller)
	{

	}

    public void label1_MouseOver(iGUILabel caller)
    {
    }
    
    public void loadingIndicator1_MouseOver(iGUILoadingIndicator caller)
    {
    }
    
    public void countdown2_Complete(iGUICountdown caller)
    {
        
    }
}
