/*
 * Fetches lesson XML files into per-lesson folders under the persistent data path, counts each
 * file's word elements and queues one image download per word, then fetches the queue and moves to
 * the menu when done. UrlList and FileSaveList are parallel queues that both XML coroutines append
 * to in step, and MyTestDownloader walks them by index. DownloadedFiles is the shared counter: the
 * downloader raises it and Update turns it into the progress bar value. Start must create both
 * lists before any DownloadLesson call, since the coroutines append to them without null checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using iGUI;
using System.Xml;

public class DataDownLoader1 : MonoBehaviour {

	public iGUICheckboxGroup Checkbox;
	List<bool> CheckBoxValues;
		
	public iGUIProgressBar progressBar1;
	/// <summary>
	/// Index N in UrlList pairs with index N in FileSaveList, so both lists must always grow
	/// together.
	/// </summary>
	public List<string> UrlList;
	public List<string> FileSaveList;
	
	public TextMesh debugText;

	private int Index; 
	/// <summary>
	/// Counts finished requests, not saved files.
	/// </summary>
	public int DownloadedFiles;
	private int NumberOfFiles=12;

	string lessonURL_audio = "http://lessons.example/imgsvr/lang/audio/";	
	string lessonURL_images = "http://lessons.example/imgsvr/lang/images/";
	
	IEnumerator TestDL()
	{
		for(int i=0;i<=20;i++)
		{
			yield return new WaitForSeconds(.5f);			
			Debug.Log(i.ToString());
		}
	}
	
	void Start () {
		UrlList = new List<string>();
		FileSaveList = new List<string>();
	}
	
	void Update () {
		if(UrlList.Count>0)
		{
			// Progress is DownloadedFiles / UrlList.Count * 100; for example, 6 of 12 gives 50.
			// The menu loads once the downloaded count reaches the list size.
			float value = DownloadedFiles*1.0f;
			float percentage= (value/UrlList.Count)*100;
			progressBar1.value=percentage;
			if(progressBar1.value>=100)
			{
				Application.LoadLevel("Menu");
			}
		}
	}
	
	void CreateDirectory(string FilePath)
	{
		// Creating only when absent lets every lesson and image loop call this repeatedly for the
		// same folder.
		if(!Directory.Exists(FilePath))
		{
			Directory.CreateDirectory(FilePath); 
		}else{
			return;	
		}
	}
	
	void DownloadLesson(List<string> LessonList)
	{
		StartCoroutine(DownloadTheXML(LessonList));
	}
	
	void DownloadLesson(string LessonName)
	{		
		// For LessonName "5" this gives the folder persistentDataPath/lesson5 and the XML URL
		// audio base + "5/lesson5.xml", saved as lesson5/lesson5.xml.
		string FilePath = Application.persistentDataPath+"/lesson"+LessonName;	
		CreateDirectory(FilePath);
		string XMLURL = lessonURL_audio+LessonName+"/lesson"+LessonName+".xml";
		string SaveAt = FilePath+"/lesson"+LessonName+".xml";	
		
		StartCoroutine(DownloadTheXML(XMLURL,SaveAt,LessonName));
					
	}
	
	IEnumerator DownloadTheXML(List<string> LessonList)
	{
		// Lessons are fetched one at a time, since each request is awaited before the next is
		// built.
		for(int i=0;i<LessonList.Count;i++)
		{
			string FilePath = Application.persistentDataPath+"/lesson"+LessonList[i];	
			CreateDirectory(FilePath);
			string XMLURL = lessonURL_audio+LessonList[i]+"/lesson"+LessonList[i]+".xml";
			string SaveAt = FilePath+"/lesson"+LessonList[i]+".xml";
			WWW XmlDataPack = new WWW(XMLURL);
			yield return XmlDataPack;
			// When the request fails nothing is written, and the read below uses whatever copy of
			// the file is already at SaveAt.
			if(XmlDataPack.error==null)
				File.WriteAllBytes(SaveAt,XmlDataPack.bytes);

			StreamReader Xmlfiles = new StreamReader(SaveAt);
			string Xmlstrfile = Xmlfiles.ReadToEnd(); 
			Xmlfiles.Close();
	
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs or entities the XML refers to are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml (Xmlstrfile);
			
			System.Xml.XPath.XPathNavigator navigator = doc.CreateNavigator();
			System.Xml.XPath.XPathNodeIterator DataIterator = navigator.Select("//word");
			int NoOfWords=0;
			while(DataIterator.MoveNext())
			{
				NoOfWords++;
			}
			// Images are numbered from 3, so with 4 words NoOfWords becomes 6 and j runs 3 to 6,
			// queuing 3.png to 6.png: one image per word.
			NoOfWords=NoOfWords+2;
			for(int j=3;j<=NoOfWords;j++)
			{
				string DlUrl_Images = lessonURL_images+LessonList[i]+"/"+j.ToString()+".png";
				string Saveat2_DIR = FilePath+"/images/";
				CreateDirectory(Saveat2_DIR);
				string Saveat2 = Saveat2_DIR+j.ToString()+".png"; 
				
				UrlList.Add(DlUrl_Images);
				FileSaveList.Add(Saveat2);
			}
		}

		// Runs once, after every lesson in the list has been queued, so one pass downloads all
		// their images.
		StartCoroutine(MyTestDownloader("",""));
	}
	
	IEnumerator DownloadTheXML(string XMLURL,string SaveAt,string LesNum)
	{
		WWW XmlDataPack = new WWW(XMLURL);
		yield return XmlDataPack;
		if(XmlDataPack.error==null)
			File.WriteAllBytes(SaveAt,XmlDataPack.bytes);
		// A two-second pause comes between saving the XML and reading it back.
		yield return new WaitForSeconds(2f);
		
			StreamReader Xmlfiles = new StreamReader(Application.persistentDataPath+"/lesson"+LesNum+"/lesson"+LesNum+".xml");
			string Xmlstrfile = Xmlfiles.ReadToEnd(); 
			Xmlfiles.Close();

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml (Xmlstrfile);
			
			System.Xml.XPath.XPathNavigator navigator = doc.CreateNavigator();
			System.Xml.XPath.XPathNodeIterator DataIterator = navigator.Select("//word");
			int NoOfWords=0;
			while(DataIterator.MoveNext())
			{
				NoOfWords++;
			}
			NoOfWords=NoOfWords+2;
			print(NoOfWords);
		
			string FilePath = Application.persistentDataPath+"/lesson"+LesNum;
				
			for(int i=3;i<=NoOfWords;i++)
			{
				string DlUrl_Images = lessonURL_images+LesNum+"/"+i.ToString()+".png";
				string Saveat2_DIR = FilePath+"/images/";
				CreateDirectory(Saveat2_DIR);
				string Saveat2 = Saveat2_DIR+i.ToString()+".png"; 
				UrlList.Add(DlUrl_Images);
				FileSaveList.Add(Saveat2);
			}
			Debug.Log(UrlList.Count+"   aaa");
			
			// Only images are queued here; the XML itself was already saved above.
			StartCoroutine(DownLoadFile());
	}
	
	IEnumerator DownLoadFile()
	{
		// One downloader walks the whole queued list, as for a list of lessons.
		StartCoroutine(MyTestDownloader("",""));
		yield return 0;
	}
	 
	IEnumerator MyTestDownloader(string URL, string SaveAtAddress) {
    
		int N = 0;
		// The count is read on every pass, so entries appended while this runs are downloaded too.
		while (N < UrlList.Count)
		{
			URL = UrlList[N];
			SaveAtAddress = FileSaveList[N];
				
			WWW pack = new WWW(URL);
			yield return pack;
			if (pack.error == null)
				File.WriteAllBytes(SaveAtAddress, pack.bytes); 

			// Each finished request moves the progress bar that Update computes; a failed one saves nothing.
			DownloadedFiles++;
			debugText.text += "\nDownload Complete: "+SaveAtAddress;
			N=N+1;
		}
		yield return new WaitForSeconds(1f);
		
	}

    /// <summary>
    /// Polls a request every three seconds by starting a fresh copy of itself until the request is
    /// done, then saves it and counts it once.
    /// </summary>
    IEnumerator Downloader(WWW MyPack, string SaveTo)
    {
        if (MyPack.isDone)
        {
			if (MyPack.error == null)
				File.WriteAllBytes(SaveTo, MyPack.bytes); 
			yield return new WaitForSeconds(1f);
			debugText.text+="\nDownload Complete: "+SaveTo;
			DownloadedFiles++;
			Debug.Log("Downloaded:"+DownloadedFiles);
        }
        else if (!MyPack.isDone)
        {
            yield return new WaitForSeconds(3f);
            StartCoroutine(Downloader(MyPack, SaveTo));
        }
    }
}
