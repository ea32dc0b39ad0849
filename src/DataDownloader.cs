/*
 * Downloads lesson data into persistentDataPath. Download first starts fetching lesson4–6.xml,
 * waits a fixed five seconds, and then reads each XML's id elements. For every id it starts a
 * separate download, saving .mp3 files into audios/N and .png files into images/N. A file is
 * skipped when it already exists on the device or when its path resolves outside the target
 * folder. Results are saved either one frame after the request starts or by a polling coroutine
 * that checks every half second.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;

public class DataDownloader : MonoBehaviour {

	LoadingMenu loadMenu;

	public TextMesh aaa;
	void Start () {
		StartCoroutine(Download());
	}

	/// <summary>
	/// Checks progress every half second by starting a new copy of itself, adds each reading to the
	/// aaa text, and writes the finished bytes to audios/4/3.mp3.
	/// </summary>
	IEnumerator TestDownload(WWW www){
		if(www.progress==1){
			string directory1 = Application.persistentDataPath+"/audios/4";
			CreateDirectory(directory1);
			Debug.Log(www.progress);
			aaa.text = aaa.text+www.progress.ToString()+" ";
			File.WriteAllBytes(directory1+"/3.mp3", www.bytes);
			yield return 0;
		}
		else if(www.progress<1){
			Debug.Log(www.progress);
			aaa.text = aaa.text+www.progress.ToString()+" ";
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("TestDownload",www);
		}
	}

	IEnumerator Download(){
		DownloadXMLFile();
		// Nothing waits for the XML downloads themselves; a lesson whose XML has not fully arrived
		// by then yields no names, so none of its media is requested in this run.
		yield return new WaitForSeconds(5);
		DownloadAudioFile();
		print("Audio File!");
		DownloadImageFile();
		print("Image File!");
		yield return new WaitForSeconds(2);
	}

	/// <summary>
	/// The XMLs are saved directly under persistentDataPath as lessonN.xml, which are the paths
	/// DownloadAudioFile and DownloadImageFile read.
	/// </summary>
	void DownloadXMLFile(){
		string lessonServerURL_4="http://lessons.example/imgsvr/lang/audio/4";
		string lessonServerURL_5="http://lessons.example/imgsvr/lang/audio/5";
		string lessonServerURL_6="http://lessons.example/imgsvr/lang/audio/6";
		StartCoroutine (DownloadFileByName ("lesson4.xml", lessonServerURL_4, Application.persistentDataPath));
		StartCoroutine (DownloadFileByName ("lesson5.xml", lessonServerURL_5, Application.persistentDataPath));
		StartCoroutine (DownloadFileByName ("lesson6.xml", lessonServerURL_6, Application.persistentDataPath));
	}

	void DownloadAudioFile(){
		string fileServerURL_4="http://lessons.example/imgsvr/lang/audio/4";
		string fileServerURL_5="http://lessons.example/imgsvr/lang/audio/5";
		string fileServerURL_6="http://lessons.example/imgsvr/lang/audio/6";
		
		string xmlFileName = Application.persistentDataPath+"/lesson4.xml";
		string directory = Application.persistentDataPath+"/audios/4";
		CreateDirectory(directory);
		GetAllFile (GetFileName(xmlFileName), fileServerURL_4, directory, ".mp3");
		
		xmlFileName = Application.persistentDataPath+"/lesson5.xml";
		directory = Application.persistentDataPath+"/audios/5";
		CreateDirectory(directory);
		GetAllFile (GetFileName(xmlFileName), fileServerURL_5, directory, ".mp3");
		
		xmlFileName = Application.persistentDataPath+"/lesson6.xml";
		directory = Application.persistentDataPath+"/audios/6";
		CreateDirectory(directory);
		GetAllFile (GetFileName(xmlFileName), fileServerURL_6, directory, ".mp3");
	}

	void DownloadImageFile(){
		string imageServerURL_4="http://lessons.example/imgsvr/lang/images/4";
		string imageServerURL_5="http://lessons.example/imgsvr/lang/images/5";
		string imageServerURL_6="http://lessons.example/imgsvr/lang/images/6";
		
		string xmlFileName = Application.persistentDataPath+"/lesson4.xml";
		string directory = Application.persistentDataPath+"/images/4";
		CreateDirectory(directory);
		GetAllFile (GetFileName(xmlFileName),imageServerURL_4, directory, ".png");
		
		xmlFileName = Application.persistentDataPath+"/lesson5.xml";
		directory = Application.persistentDataPath+"/images/5";
		CreateDirectory(directory);
		GetAllFile (GetFileName(xmlFileName),imageServerURL_5, directory, ".png");
		
		xmlFileName = Application.persistentDataPath+"/lesson6.xml";
		directory = Application.persistentDataPath+"/images/6";
		CreateDirectory(directory);
		GetAllFile (GetFileName(xmlFileName),imageServerURL_6, directory, ".png");
	}

	/// <summary>
	/// Every name starts its own coroutine right away, so all of a lesson's files download at the
	/// same time.
	/// </summary>
	void GetAllFile(string[] fileName, string serverURL, string directory, string extension){
		for (int i=0; i<fileName.Length; i++) {
			string f = fileName [i] + extension;
			print(f);
			StartCoroutine(DownloadFileByName(f, serverURL, directory));
		}
	}
	
	/// <summary>
	/// Makes two passes over the id elements, one to count and one to fill; ids "a", "b", "c" give
	/// {"a","b","c"}, and a load failure gives an empty array.
	/// </summary>
	string[] GetFileName(string xmlFileName){
		XDocument xml;
		try {
			xml = XDocument.Load(xmlFileName);
		}
		catch (System.Exception) {
			// A lesson file that is missing or saved incomplete gives no names.
			return new string[0];
		}
		IEnumerable<XElement> result = xml.Descendants("id");
		int count=0;
		foreach (XElement elem in result) {
			count++;
		}
		string[] returnStr = new string[count];
		int index=0;
		foreach (XElement elem in result) {
			returnStr[index++]=(string)elem;
		}
		return returnStr;
	}

	IEnumerator DownloadFileByName(string fileName, string url, string deviceDirectory) {
		string fileServerURL = url + "/" + fileName;
		string fileDeviceSavePath = deviceDirectory + "/" + fileName;
		// Names containing ".." or a rooted path could escape deviceDirectory, so these are
		// rejected before any request is made.
		if (!IsInsideDirectory(fileDeviceSavePath, deviceDirectory)) {
			Debug.Log("Skipping file outside of " + deviceDirectory + ": " + fileName);
			yield break;
		}
		//File Exists?
		if (File.Exists (fileDeviceSavePath)) {
			yield break;
		}
		
		WWW www = new WWW(fileServerURL);
		StartCoroutine(ProgressCompletion(www, fileDeviceSavePath));
		Debug.Log(fileName+" "+url+" "+deviceDirectory);
		// After one frame the bytes are saved only if the request has already finished without
		// error; otherwise the ProgressCompletion coroutine saves them once progress reaches 1.
		yield return 0;
		//Save File
		if (www.isDone && www.error == null)
			File.WriteAllBytes(fileDeviceSavePath, www.bytes);
	}
	
	IEnumerator ProgressCompletion(WWW Packet, string fileDeviceSavePath)
	{
		// Progress is compared exactly with 1; below that, a fresh copy of this coroutine is
		// started every half second until completion.
		if (Packet.progress==1){
			Debug.Log(Packet.progress);
			if (Packet.error == null)
				File.WriteAllBytes(fileDeviceSavePath, Packet.bytes);
			yield return 0;
		}
		else if(Packet.progress<1) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(ProgressCompletion(Packet,fileDeviceSavePath));
		}
	}
	
	/// <summary>
	/// The trailing separator stops "/d/audios/40/x" from matching the root "/d/audios/4/";
	/// "../x.mp3" resolves to "/d/audios/x.mp3" and fails, and any path error returns false.
	/// </summary>
	private static bool IsInsideDirectory(string path, string directory){
		try {
			string root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path);
			return full.StartsWith(root, System.StringComparison.Ordinal);
		}
		catch (System.Exception) {
			return false;
		}
	}

	//function makes the directory, if it doesn't already exist
	void CreateDirectory(string directory){
		if (!Directory.Exists(directory)){
			Directory.CreateDirectory(directory);
		}
	}
}
