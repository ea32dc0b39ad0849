/*
 * Drives the lesson-download screen. A button click stores the first ticked checkbox as the lesson
 * to play, with checkbox i meaning lesson i+4. Ticked lessons whose folder under
 * persistentDataPath is missing are queued, but only when the network is reachable. A non-empty
 * queue goes to MyDownloader through SendMessage; otherwise the Menu scene loads directly. Awake
 * stores the component in a static field for getInstance.
 */
using UnityEngine;
using System.Collections.Generic;
  
using iGUI;
using iGUI.Tween; 

public class iGUICode_DataDownloader : MonoBehaviour
{

    [HideInInspector] public iGUIProgressBar progressBar1;
    [HideInInspector] public iGUIButton button1;
    [HideInInspector] public iGUICheckboxGroup checkboxGroup1;
    /*variable_declaration_category_1_////////////////////////*/
    
    //////////////////////////////////////////////////////////
    
    [HideInInspector] public iGUIRoot root1;

    /*variable_declaration_category_2_////////////////////////*/

    public DataDownLoader1 MyDownloader;
    //////////////////////////////////////////////////////////



    void Awake() 
    {
    	instance=this;
    }
    

    /*property_list_1_///////////////////////////////////////*/

    //////////////////////////////////////////////////////////
	private static iGUICode_DataDownloader instance;
	/// <summary>
	/// Returns the component whose Awake ran last; null before any Awake.
	/// </summary>
	public static iGUICode_DataDownloader getInstance()
	{
		return instance;
	}

    /*2_property_////////////////////////////////////////////*/



    /*3_iGUIProperty_////////////////////////////////////////*/

    //////////////////////////////////////////////////////////

    /*4_Accessing_property_//////////////////////////////////*/
    float DownloadSize;
    //////////////////////////////////////////////////////////
    // Update is called once per frame
    void Update () 
    {
    
    }
    
    /*method_list_1_/////////////////////////////////////////*/
    
    //////////////////////////////////////////////////////////
    public void button1_Click(iGUIButton caller)
    {
        // Only the first ticked box sets LessonNum; the break stops later boxes overwriting it.
        for (int i = 0; i < checkboxGroup1.values.Count; i++)
        {
            if (checkboxGroup1.values[i])
            {
                PlayerPrefs.SetString("LessonNum", (i + 4).ToString());
                break;
            }
        }
        List<string> NeedDownload = new List<string>();
        for (int i = 0; i < checkboxGroup1.values.Count; i++)
        {
            if (checkboxGroup1.values[i])
            {
                // An existing lesson folder counts as already downloaded, so it is not queued
                // again.
                if (!System.IO.Directory.Exists(Application.persistentDataPath + "/lesson" + (i + 4) + "/"))
                {
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        // Each queued lesson adds 33 to DownloadSize and disables the button so
                        // the click cannot be repeated during the download.
                        DownloadSize += 33;
                        NeedDownload.Add((i + 4).ToString());
                        button1.enabled = false;
                    }
                }
            }
        }
        if (NeedDownload.Count > 0)
        {
            MyDownloader.SendMessage("DownloadLesson", NeedDownload);
        }
        else
        {
            // Also reached when missing lessons were skipped for lack of network.
            Application.LoadLevel("Menu");
        }
    }

    public void checkboxGroup1_ValueChange(iGUICheckboxGroup caller)
    {
    }

    public void progressBar1_MouseOver(iGUIProgressBar caller)
    {
    }
    //////////////////////////////////////////////////////////
}
