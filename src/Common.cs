/*
 * Keeps the game's shared static state and the helpers that act on it. That state covers the
 * current lesson, language and game, the player profile, and one progress table per lesson, where
 * row i is a word, column 0 counts correct answers and column 1 incorrect ones. Downloader fetches
 * lesson XML files and queues image and audio URLs, which DownloadImages then saves under
 * persistentDataPath. ReadXML loads one lesson into XMLData for the lookup helpers. ParseAPI fills
 * the profile and tables from a server reply, CorrectAns and IncorrectAns update them during play,
 * and SubmitScore sends them back. A word counts as mastered once correct minus incorrect reaches
 * 10.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System;
using System.Collections.Generic;
using System.IO;


public class Common : MonoBehaviour
{
	#region Admin Panel Var
	/// <summary>
	/// Base URL for both the lesson XML files and, when Constants.AudioFromServer is set, the
	/// per-word mp3 files; Downloader appends the lower-cased language name.
	/// </summary>
	public static string URL_audio="http://www.langgame.example/imgsvr/lang/languages/";
	/// <summary>
	/// Base URL for word images; Downloader appends the lesson number and the word id, as in base +
	/// "3/12.png".
	/// </summary>
	public static string URL_images="http://www.langgame.example/imgsvr/lang/images/";

	/// <summary>
	/// Base64 text that Encrypt and Decrypt decode into the AES key; it must decode to at least 32
	/// bytes, because both copy exactly 32 bytes and Array.Copy throws on fewer.
	/// </summary>
	public static string keyStr="YOUR_BASE64_ENCODED_256_BIT_KEY_HERE";
	#endregion
	
	private static Common instance;	
	/// <summary>
	/// Creates a GameObject with this component on first access. DoIAP needs an instance for
	/// StartCoroutine, so callers reach it through here. Unity's overloaded == also treats a
	/// destroyed component as null, so a new one is built after destruction.
	/// </summary>
	public static Common Instance {
		get {
			if (instance == null) {
				GameObject container = new GameObject("Common");
				instance = container.AddComponent<Common>();
			}
			return instance;
		}
	}
	
	public enum GameColor: int
	{
		None=0,
		Blue=1,
		Brown=2,
		Green=3,
		Red=4
	}
	public static GameColor MyColor;

	public enum GameLang: int
	{
		None=0,
		French=1,
		Chinese=2,
		Dutch=3,
		Arabic=4
	}
	public static GameLang CurrentLang;
	
	
	/// <summary>
	/// The numeric value is what SubmitScore sends as gameid, and Dynamite selects separate XP
	/// steps in CorrectAns and IncorrectAns.
	/// </summary>
	public enum GameName: int
	{
		Wizzard=1,
		Balloon=2,
		Ladder=3,
		Kite=4,
		Dynamite=5,
		Grid=6,
		Lemming=7,
		HotAirBalloon=8
	}
	public static GameName CurrentGame;
	
	/// <summary>
	/// Words of the current lesson in XML order. Index i here must be row i of that lesson's
	/// progress table, because IndexByName feeds GetLesson rows and GetLessonString pairs
	/// XMLData[i].ID with row i.
	/// </summary>
	public static List<DataClass> XMLData;
	
	/// <summary>
	/// Reads lessonN/lessonN.xml, which Downloader saved, and rebuilds XMLData with one DataClass
	/// per word element. It sets CurrentLesson first, which the progress helpers parse with
	/// int.Parse. A missing file makes StreamReader throw, and a non-integer "correct" value makes
	/// int.Parse throw, leaving XMLData partly filled.
	/// </summary>
	public static void ReadXML(string LesNum)
	{
		CurrentLesson=LesNum;
		XMLData=new List<DataClass>();
		StreamReader SR=new StreamReader(Application.persistentDataPath+@"/lesson"+LesNum+"/lesson"+LesNum+".xml");
		string All=SR.ReadToEnd();
		SR.Close();
		print(All);
		XmlDocument doc=new XmlDocument();
		// With no resolver, LoadXml does not fetch external resources that the document refers to.
		doc.XmlResolver=null;
		doc.LoadXml(All);
		XPathNavigator navigator=doc.CreateNavigator();
		XPathNodeIterator DataIterator=navigator.Select("//word");
		while(DataIterator.MoveNext())
		{
			DataClass DC=new DataClass();
			// SelectChildren(All) also returns text and whitespace nodes; their Name is empty, so
			// they fall through every branch below.
			XPathNodeIterator ChildChunks=DataIterator.Current.SelectChildren(XPathNodeType.All);
			while(ChildChunks.MoveNext())
			{
				if(ChildChunks.Current.Name=="id")
				{
					// The id sets the file names of both media files, so the image is
					// lessonN/images/<id>.png.
					DC.ID=ChildChunks.Current.InnerXml;
					DC.Image=ES2.LoadImage(Application.persistentDataPath+@"/lesson"+LesNum+@"/images/"+ChildChunks.Current.InnerXml+".png");

					// Lesson 1 always takes its audio from Resources under
					// audios/<LangName>/1/<id>, so LangName must already be set; other lessons use
					// that path only when AudioFromServer is off.
					if(LesNum=="1")
						DC.Audio=Resources.Load(@"audios/"+LangName+"/"+LesNum+"/"+ChildChunks.Current.InnerXml,typeof(AudioClip)) as AudioClip;
					else
					{
						if(Constants.AudioFromServer)
							DC.Audio=ES2.LoadAudio(Application.persistentDataPath+@"/lesson"+LesNum+"/audio/"+ChildChunks.Current.InnerXml+".mp3");
						else
							DC.Audio=Resources.Load(@"audios/"+LangName+"/"+LesNum+"/"+ChildChunks.Current.InnerXml,typeof(AudioClip)) as AudioClip;
					}
				}
				if(ChildChunks.Current.Name=="englishtext")
				{
					DC.English=ChildChunks.Current.InnerXml;
				}
				if(ChildChunks.Current.Name=="frenchtext")
				{
					DC.French=ChildChunks.Current.InnerXml;
				}
				if(ChildChunks.Current.Name=="correct")
				{
					DC.NoofMaster=int.Parse(ChildChunks.Current.InnerXml);
				}
			}
			XMLData.Add(DC);
		}
	}
	
	/// <summary>
	/// Uses integer division plus one. With XPLevel 100, XP 250 gives 2 + 1 = 3 and XP 0 gives 1;
	/// XP -150 gives -1 + 1 = 0. An XPLevel of 0 throws DivideByZeroException.
	/// </summary>
	public static int CountLevel()
	{
		int XPLevel=XPPoint/Constants.XPLevel;
		XPLevel+=1;
		return XPLevel;
	}
	
	/// <summary>
	/// Finds the first word in the current lesson that is not yet mastered and sets its correct
	/// count to incorrect + 10, so its difference becomes exactly 10. GetLesson returns the stored
	/// array itself, so the edit persists.
	/// </summary>
	public static void MakeCorrect()
	{
		int[,] Arr=GetLesson(int.Parse(CurrentLesson));
		
		// The table has two columns, so Length / 2 is the row count.
		for(int counter=0;counter<Arr.Length/2;counter++)
		{
			if((Arr[counter,0]-Arr[counter,1])<10)
			{
				Arr[counter,0]=Arr[counter,1]+10;
				// Pushing counter past the end leaves the loop, so at most one word changes per
				// call.
				counter=Arr.Length;
			}
		}
	}
	
	/// <summary>
	/// Finds the first mastered word and sets incorrect to correct minus a value from 1 to 9,
	/// because the int Random.Range excludes its upper bound. Row (12,1) with a roll of 4 becomes
	/// (12,8), a difference of 4, which is no longer mastered.
	/// </summary>
	public static void MakeIncorrect()
	{
		int[,] Arr=GetLesson(int.Parse(CurrentLesson));
		
		for(int counter=0;counter<Arr.Length/2;counter++)
		{
			if((Arr[counter,0]-Arr[counter,1])>=10)
			{
				Arr[counter,1]=Arr[counter,0]-UnityEngine.Random.Range(1,10);
				counter=Arr.Length;
			}
		}
	}

	/// <summary>
	/// Starts a non-consumable purchase. On success, the callback posts either a 3-length premium
	/// for the app's language (when the ID equals GetInApp(1)) or a 12-length premium for "All",
	/// and sets IsPaid. The returned value is the local registred as it stands after
	/// purchaseNonconsumableProduct returns; only the callback writes true to it.
	/// </summary>
	public bool DoIAP(string IAPID)
	{
		var productId=IAPID;
		bool registred=false;
		IAP.purchaseNonconsumableProduct (productId, (didSucceed, error) => {
			
			Debug.Log("purchasing product " + productId + " result: " + didSucceed);
			if (didSucceed)
			{
				if(IAPID.Equals( GetInApp(1) ))
					StartCoroutine(Paid("3",LangName));
				else
					StartCoroutine(Paid("12","All"));
					
				registred=true;
				IsPaid=true;
			}
			else
			{
				Debug.Log("purchase error: " + error);
				registred=false;
			}
			
			
		});
		

		return registred;
	}

	/// <summary>
	/// Coroutine that posts the premium grant with the encrypted player id. The GUI is turned off
	/// while the request is pending and back on afterwards. Game.DoCloseIAP runs after every
	/// attempt, and the request repeats until one finishes with an empty error.
	/// </summary>
	IEnumerator Paid(string Length, string Language)
	{
		WWW W;
		do
		{
			string URL="http://www.langgame.example:8080/service/resources/langpremium?idenc="+Getidenc()+"&length="+Length+"&language="+Language;
			print (URL);
			W=new WWW(URL);

			Game.SetGui(false);

			yield return W;
			Game.SetGui(true);

			string URLText=W.text;
			
			print(URLText);

			Game.DoCloseIAP();
		}
		while(!string.IsNullOrEmpty(W.error));
	}
	
	/// <summary>
	/// Returns correct minus incorrect for row Index of the current lesson; row (7,2) gives 5. A
	/// lesson number outside 1..50 prints the number and returns 0, and an unset table or
	/// out-of-range Index throws.
	/// </summary>
	public static int CompleteCounter(int Index)
	{
		int LessArr=int.Parse(CurrentLesson);
		if(LessArr==1)
		{
			return Lesson1[Index,0]-Lesson1[Index,1];
		}
		if(LessArr==2)
		{
			return Lesson2[Index,0]-Lesson2[Index,1];
		}
		if(LessArr==3)
		{
			return Lesson3[Index,0]-Lesson3[Index,1];
		}
		if(LessArr==4)
		{
			return Lesson4[Index,0]-Lesson4[Index,1];
		}
		if(LessArr==5)
		{
			return Lesson5[Index,0]-Lesson5[Index,1];
		}
		if(LessArr==6)
		{
			return Lesson6[Index,0]-Lesson6[Index,1];
		}
		if(LessArr==7)
		{
			return Lesson7[Index,0]-Lesson7[Index,1];
		}
		if(LessArr==8)
		{
			return Lesson8[Index,0]-Lesson8[Index,1];
		}
		if(LessArr==9)
		{
			return Lesson9[Index,0]-Lesson9[Index,1];
		}
		if(LessArr==10)
		{
			return Lesson10[Index,0]-Lesson10[Index,1];
		}
		if(LessArr==11)
		{
			return Lesson11[Index,0]-Lesson11[Index,1];
		}
		if(LessArr==12)
		{
			return Lesson12[Index,0]-Lesson12[Index,1];
		}
		if(LessArr==13)
		{
			return Lesson13[Index,0]-Lesson13[Index,1];
		}
		if(LessArr==14)
		{
			return Lesson14[Index,0]-Lesson14[Index,1];
		}
		if(LessArr==15)
		{
			return Lesson15[Index,0]-Lesson15[Index,1];
		}
		if(LessArr==16)
		{
			return Lesson16[Index,0]-Lesson16[Index,1];
		}
		if(LessArr==17)
		{
			return Lesson17[Index,0]-Lesson17[Index,1];
		}
		if(LessArr==18)
		{
			return Lesson18[Index,0]-Lesson18[Index,1];
		}
		if(LessArr==19)
		{
			return Lesson19[Index,0]-Lesson19[Index,1];
		}
		if(LessArr==20)
		{
			return Lesson20[Index,0]-Lesson20[Index,1];
		}
		if(LessArr==21)
		{
			return Lesson21[Index,0]-Lesson21[Index,1];
		}
		if(LessArr==22)
		{
			return Lesson22[Index,0]-Lesson22[Index,1];
		}
		if(LessArr==23)
		{
			return Lesson23[Index,0]-Lesson23[Index,1];
		}
		if(LessArr==24)
		{
			return Lesson24[Index,0]-Lesson24[Index,1];
		}
		if(LessArr==25)
		{
			return Lesson25[Index,0]-Lesson25[Index,1];
		}
		if(LessArr==26)
		{
			return Lesson26[Index,0]-Lesson26[Index,1];
		}
		if(LessArr==27)
		{
			return Lesson27[Index,0]-Lesson27[Index,1];
		}
		if(LessArr==28)
		{
			return Lesson28[Index,0]-Lesson28[Index,1];
		}
		if(LessArr==29)
		{
			return Lesson29[Index,0]-Lesson29[Index,1];
		}
		if(LessArr==30)
		{
			return Lesson30[Index,0]-Lesson30[Index,1];
		}
		if(LessArr==31)
		{
			return Lesson31[Index,0]-Lesson31[Index,1];
		}
		if(LessArr==32)
		{
			return Lesson32[Index,0]-Lesson32[Index,1];
		}
		if(LessArr==33)
		{
			return Lesson33[Index,0]-Lesson33[Index,1];
		}
		if(LessArr==34)
		{
			return Lesson34[Index,0]-Lesson34[Index,1];
		}
		if(LessArr==35)
		{
			return Lesson35[Index,0]-Lesson35[Index,1];
		}
		if(LessArr==36)
		{
			return Lesson36[Index,0]-Lesson36[Index,1];
		}
		if(LessArr==37)
		{
			return Lesson37[Index,0]-Lesson37[Index,1];
		}
		if(LessArr==38)
		{
			return Lesson38[Index,0]-Lesson38[Index,1];
		}
		if(LessArr==39)
		{
			return Lesson39[Index,0]-Lesson39[Index,1];
		}
		if(LessArr==40)
		{
			return Lesson40[Index,0]-Lesson40[Index,1];
		}
		if(LessArr==41)
		{
			return Lesson41[Index,0]-Lesson41[Index,1];
		}
		if(LessArr==42)
		{
			return Lesson42[Index,0]-Lesson42[Index,1];
		}
		if(LessArr==43)
		{
			return Lesson43[Index,0]-Lesson43[Index,1];
		}
		if(LessArr==44)
		{
			return Lesson44[Index,0]-Lesson44[Index,1];
		}
		if(LessArr==45)
		{
			return Lesson45[Index,0]-Lesson45[Index,1];
		}
		if(LessArr==46)
		{
			return Lesson46[Index,0]-Lesson46[Index,1];
		}
		if(LessArr==47)
		{
			return Lesson47[Index,0]-Lesson47[Index,1];
		}
		if(LessArr==48)
		{
			return Lesson48[Index,0]-Lesson48[Index,1];
		}
		if(LessArr==49)
		{
			return Lesson49[Index,0]-Lesson49[Index,1];
		}
		if(LessArr==50)
		{
			return Lesson50[Index,0]-Lesson50[Index,1];
		}

		print(LessArr);
		return 0;
	}
	
	/// <summary>
	/// Matches Word against English or French text, then tests whether correct minus incorrect is
	/// at least 10. A word missing from XMLData gives Index -1, and indexing with it throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static bool IsCompleted(string Word)
	{
		int LessArr=int.Parse(CurrentLesson);
		int[,] Arr;
		Arr=GetLesson(LessArr);
		int Index=IndexByName(Word);
		bool Com=false;
		
		if(Arr[Index,0]-Arr[Index,1]>=10)
		{
			Com=true;
		}
		return Com;
	}
	
	/// <summary>
	/// Returns the English text of the first entry whose French text matches, or an empty string;
	/// an entry with no French text throws on Equals.
	/// </summary>
	public static string EngFromFrench(string FrenchName)
	{
		foreach(DataClass d in XMLData)
		{
			if(d.French.Equals(FrenchName))
			{
				return d.English;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Returns true when Name is not the French text of any loaded word and false on the first
	/// match.
	/// </summary>
	public static bool CheckWord(string Name)
	{
		foreach(DataClass d in XMLData)
		{
			if(d.French.Equals(Name))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Draws random words until one is unmastered, or until Random.value falls under 0.3. A
	/// mastered word is therefore kept about 30 percent of the time instead of always being
	/// redrawn. With an empty XMLData, Range(0,0) returns 0 and XMLData[0] throws.
	/// </summary>
	public static string getWord()
	{
		string Word;
		do
		{
			int i=UnityEngine.Random.Range (0,XMLData.Count);
			Word=XMLData[i].French;
		}
		while(IsCompleted(Word) && UnityEngine.Random.value>=0.3f);
		
		return Word;
	}
	
	public static bool dragFlag;
	// Sets Word to the object under the pointer; false when the pointer is over nothing.
	public static bool TouchWord(ref GameObject Word)
	{
		RaycastHit Hit;
		if(!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out Hit))
			return false;
		// On a miss Word is left as it was, so callers keep their previous reference.
		Word=Hit.collider.gameObject;
		return true;
	}
	
	/// <summary>
	/// Like the array getters below, it copies one field of XMLData in list order, so index i in
	/// any of them means the same word and row i of the lesson table.
	/// </summary>
	public static string[] ImageID()
	{
		string[] Str=new string[XMLData.Count];
		for(int i=0;i<Str.Length;i++)
			Str[i]=XMLData[i].ID;
		
		return Str;
	}

	/// <summary>
	/// Same order as ImageID, but int.Parse throws if any id is not a whole number.
	/// </summary>
	public static int [] ImageIDInt()
	{
		int[] IDs=new int[XMLData.Count];
		for(int i=0;i<IDs.Length;i++)
			IDs[i]=int.Parse(XMLData[i].ID);
		
		return IDs;
	}
	
	public static string[] FrenchText()
	{
		string[] Str=new string[XMLData.Count];
		for(int i=0;i<Str.Length;i++)
			Str[i]=XMLData[i].French;
		
		return Str;
	}
	
	public static string[] EnglishText()
	{
		string[] Str=new string[XMLData.Count];
		for(int i=0;i<Str.Length;i++)
			Str[i]=XMLData[i].English;
		
		return Str;
	}
	
	public static Texture2D[] Images()
	{
		Texture2D[] Textures=new Texture2D[XMLData.Count];
		for(int i=0;i<Textures.Length;i++)
			Textures[i]=XMLData[i].Image;
		
		return Textures;
	}
	
	public static AudioClip[] Clips()
	{
		AudioClip[] AudioClips=new AudioClip[XMLData.Count];
		for(int i=0;i<AudioClips.Length;i++)
			AudioClips[i]=XMLData[i].Audio;
		
		return AudioClips;
	}

	/// <summary>
	/// Returns the clip of the first entry with this exact id, or null.
	/// </summary>
	public static AudioClip ClipByID(string ID)
	{
		foreach (DataClass d in XMLData)
		{
			if(d.ID==ID)
			{
				return d.Audio;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Despite the parameter name, it also matches French text; it returns the first matching id,
	/// or null.
	/// </summary>
	public static string IDByName(string EngName)
	{
		foreach (DataClass d in XMLData)
		{
			if(d.English==EngName || d.French==EngName)
			{
				return d.ID;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns -1 when nothing matches. CorrectAns, IncorrectAns and IsCompleted index arrays with
	/// the result directly, so an unknown word throws there.
	/// </summary>
	public static int IndexByName(string EngName)
	{
		for(int i=0;i<XMLData.Count;i++)
		{
			if(XMLData[i].English==EngName || XMLData[i].French==EngName)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Matches on English or French text like IDByName and returns null when nothing matches.
	/// </summary>
	public static AudioClip ClipByEng(string EngWord)
	{
		foreach (DataClass d in XMLData)
		{
			if(d.English==EngWord || d.French==EngWord)
			{
				return d.Audio;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Turns screen fractions into pixels. On an 800x600 screen, (0.25, 0.1, 0.5, 0.2) becomes
	/// Rect(200, 60, 400, 120).
	/// </summary>
	public static Rect Rectangle(float Left,float Top,float Width,float Height)
	{
		float RectLeft=Left*Screen.width;
		float RectTop=Top*Screen.height;
		float RectWidth=Width*Screen.width;
		float RectHeight=Height*Screen.height;
		return new Rect(RectLeft,RectTop,RectWidth,RectHeight);
	}
	
	
	/// <summary>
	/// Coroutine that prepares each listed lesson. For each one it creates lessonN, images and
	/// audio folders, downloads the XML if it is not already saved, then reads the saved copy and
	/// queues one image and optionally one mp3 per word id. It sizes each lesson's table by the id
	/// count and finally messages Receiver on the main camera. DownloadImages must run after it to
	/// fetch the queue. An empty list throws on LessonNum[0].
	/// </summary>
	public static IEnumerator Downloader(List<string> LessonNum, string Receiver)
	{
		PlayerPrefs.SetString("LessonNum",LessonNum[0]);

		// Both queues are rebuilt on every call and stay index-aligned: URL i is saved to path i.
		UrlList=new List<string>();
		FileSaveList=new List<string>();
		
		for(int LessCounter=0;LessCounter<LessonNum.Count;LessCounter++)
		{
			string FilePath=Application.persistentDataPath+"/lesson"+LessonNum[LessCounter];
			
			if(!Directory.Exists(FilePath))
			{
				Directory.CreateDirectory(FilePath);
			}
			string Saveat2_DIR=FilePath+@"/images/";
			if(!Directory.Exists(Saveat2_DIR))
			{
				Directory.CreateDirectory(Saveat2_DIR);
			}


			if(!Directory.Exists(FilePath+@"/audio/"))
			{
				Directory.CreateDirectory(FilePath+@"/audio/");
			}

			string XMLURL=URL_audio+LangName.ToLower()+"/lesson"+LessonNum[LessCounter]+".xml";
			print (XMLURL);
			string SaveAt=FilePath+"/lesson"+LessonNum[LessCounter]+".xml";
			StreamReader XMLReader;
			string XMLText;

			if(!File.Exists(SaveAt))
			{
				WWW XMLFile=new WWW(XMLURL);
				yield return XMLFile;
				// The file is checked again after the yield, since it may have appeared during the
				// download. A failed download writes nothing, and the StreamReader below then
				// throws on the missing file.
				if(!File.Exists(SaveAt) && XMLFile.error==null)
				{
					File.WriteAllBytes(SaveAt,XMLFile.bytes);
				}
			}
			

			XMLReader=new StreamReader(SaveAt);
			XMLText=XMLReader.ReadToEnd();
			XMLReader.Close();
			
			XmlDocument doc=new XmlDocument();
			doc.XmlResolver=null;
			doc.LoadXml(XMLText);
			XPathNavigator navigator=doc.CreateNavigator();
			XPathNodeIterator DataIterator=navigator.Select("//word");
			int NodeCounter=0;
			while(DataIterator.MoveNext())
			{
				XPathNodeIterator ChildChunks=DataIterator.Current.SelectChildren(XPathNodeType.All);
				while(ChildChunks.MoveNext())
				{
					if(ChildChunks.Current.Name=="id")
					{
						string DlUrl_Images=URL_images+LessonNum[LessCounter]+"/"+ChildChunks.Current.InnerXml+".png";
						string Saveat2=Saveat2_DIR+ChildChunks.Current.InnerXml+".png";
						// An id that resolves outside the images folder, such as "../x", is left
						// out of the queue.
						if(IsInsideFolder(Saveat2_DIR,Saveat2))
						{
							UrlList.Add(DlUrl_Images);
							FileSaveList.Add(Saveat2);
						}
						
						if(Constants.AudioFromServer)
						{
							string DlUrl_Sound=URL_audio+LangName.ToLower()+"/audio/"+LessonNum[LessCounter]+"/"+ChildChunks.Current.InnerXml+".mp3";
							string SaveAudio=FilePath+@"/audio/"+ChildChunks.Current.InnerXml+".mp3";
							
							//Added to download the audio
							if(IsInsideFolder(FilePath+@"/audio/",SaveAudio))
							{
								UrlList.Add(DlUrl_Sound);
								FileSaveList.Add(SaveAudio);
							}
						}

						// Counts id elements, so the table gets one row per word that has an id.
						NodeCounter++;
					}
				}
			}
			
			// Allocates the table only if it is unset or empty, so progress already loaded by
			// ParseAPI survives.
			InItLessonArray(int.Parse(LessonNum[LessCounter]),NodeCounter);
		}
		Camera.main.SendMessage(Receiver);
		
		
	}
	
	/// <summary>
	/// Compares full paths with ordinal matching. The trailing separator stops "/d/images" from
	/// matching "/d/images2/a.png" as a prefix.
	/// </summary>
	private static bool IsInsideFolder(string Folder, string FilePath)
	{
		string Root=Path.GetFullPath(Folder);
		if(!Root.EndsWith(Path.DirectorySeparatorChar.ToString()))
			Root+=Path.DirectorySeparatorChar;
		return Path.GetFullPath(FilePath).StartsWith(Root,StringComparison.Ordinal);
	}
	
	/// <summary>
	/// Routes to the matching LessonN field by reference; numbers outside 1..50 change nothing.
	/// </summary>
	public static void InItLessonArray(int LessonNum, int LengthOfArray)
	{
		if (LessonNum==1)
		{
			InItLessonArray(ref Lesson1,LengthOfArray);
		}
		else if (LessonNum==2)
		{
			InItLessonArray(ref Lesson2,LengthOfArray);
		}
		else if (LessonNum==3)
		{
			InItLessonArray(ref Lesson3,LengthOfArray);
		}
		else if (LessonNum==4)
		{
			InItLessonArray(ref Lesson4,LengthOfArray);
		}
		else if (LessonNum==5)
		{
			InItLessonArray(ref Lesson5,LengthOfArray);
		}
		else if (LessonNum==6)
		{
			InItLessonArray(ref Lesson6,LengthOfArray);
		}
		else if (LessonNum==7)
		{
			InItLessonArray(ref Lesson7,LengthOfArray);
		}
		else if (LessonNum==8)
		{
			InItLessonArray(ref Lesson8,LengthOfArray);
		}
		else if (LessonNum==9)
		{
			InItLessonArray(ref Lesson9,LengthOfArray);
		}
		else if (LessonNum==10)
		{
			InItLessonArray(ref Lesson10,LengthOfArray);
		}
		else if (LessonNum==11)
		{
			InItLessonArray(ref Lesson11,LengthOfArray);
		}
		else if (LessonNum==12)
		{
			InItLessonArray(ref Lesson12,LengthOfArray);
		}
		else if (LessonNum==13)
		{
			InItLessonArray(ref Lesson13,LengthOfArray);
		}
		else if (LessonNum==14)
		{
			InItLessonArray(ref Lesson14,LengthOfArray);
		}
		else if (LessonNum==15)
		{
			InItLessonArray(ref Lesson15,LengthOfArray);
		}
		else if (LessonNum==16)
		{
			InItLessonArray(ref Lesson16,LengthOfArray);
		}
		else if (LessonNum==17)
		{
			InItLessonArray(ref Lesson17,LengthOfArray);
		}
		else if (LessonNum==18)
		{
			InItLessonArray(ref Lesson18,LengthOfArray);
		}
		else if (LessonNum==19)
		{
			InItLessonArray(ref Lesson19,LengthOfArray);
		}
		else if (LessonNum==20)
		{
			InItLessonArray(ref Lesson20,LengthOfArray);
		}
		else if (LessonNum==21)
		{
			InItLessonArray(ref Lesson21,LengthOfArray);
		}
		else if (LessonNum==22)
		{
			InItLessonArray(ref Lesson22,LengthOfArray);
		}
		else if (LessonNum==23)
		{
			InItLessonArray(ref Lesson23,LengthOfArray);
		}
		else if (LessonNum==24)
		{
			InItLessonArray(ref Lesson24,LengthOfArray);
		}
		else if (LessonNum==25)
		{
			InItLessonArray(ref Lesson25,LengthOfArray);
		}
		else if (LessonNum==26)
		{
			InItLessonArray(ref Lesson26,LengthOfArray);
		}
		else if (LessonNum==27)
		{
			InItLessonArray(ref Lesson27,LengthOfArray);
		}
		else if (LessonNum==28)
		{
			InItLessonArray(ref Lesson28,LengthOfArray);
		}
		else if (LessonNum==29)
		{
			InItLessonArray(ref Lesson29,LengthOfArray);
		}
		else if (LessonNum==30)
		{
			InItLessonArray(ref Lesson30,LengthOfArray);
		}
		else if (LessonNum==31)
		{
			InItLessonArray(ref Lesson31,LengthOfArray);
		}
		else if (LessonNum==32)
		{
			InItLessonArray(ref Lesson32,LengthOfArray);
		}
		else if (LessonNum==33)
		{
			InItLessonArray(ref Lesson33,LengthOfArray);
		}
		else if (LessonNum==34)
		{
			InItLessonArray(ref Lesson34,LengthOfArray);
		}
		else if (LessonNum==35)
		{
			InItLessonArray(ref Lesson35,LengthOfArray);
		}
		else if (LessonNum==36)
		{
			InItLessonArray(ref Lesson36,LengthOfArray);
		}
		else if (LessonNum==37)
		{
			InItLessonArray(ref Lesson37,LengthOfArray);
		}
		else if (LessonNum==38)
		{
			InItLessonArray(ref Lesson38,LengthOfArray);
		}
		else if (LessonNum==39)
		{
			InItLessonArray(ref Lesson39,LengthOfArray);
		}
		else if (LessonNum==40)
		{
			InItLessonArray(ref Lesson40,LengthOfArray);
		}
		else if (LessonNum==41)
		{
			InItLessonArray(ref Lesson41,LengthOfArray);
		}
		else if (LessonNum==42)
		{
			InItLessonArray(ref Lesson42,LengthOfArray);
		}
		else if (LessonNum==43)
		{
			InItLessonArray(ref Lesson43,LengthOfArray);
		}
		else if (LessonNum==44)
		{
			InItLessonArray(ref Lesson44,LengthOfArray);
		}
		else if (LessonNum==45)
		{
			InItLessonArray(ref Lesson45,LengthOfArray);
		}
		else if (LessonNum==46)
		{
			InItLessonArray(ref Lesson46,LengthOfArray);
		}
		else if (LessonNum==47)
		{
			InItLessonArray(ref Lesson47,LengthOfArray);
		}
		else if (LessonNum==48)
		{
			InItLessonArray(ref Lesson48,LengthOfArray);
		}
		else if (LessonNum==49)
		{
			InItLessonArray(ref Lesson49,LengthOfArray);
		}
		else if (LessonNum==50)
		{
			InItLessonArray(ref Lesson50,LengthOfArray);
		}
	}
	
	
	/// <summary>
	/// Creates a LengthOfArray-by-2 table only when Arr is null or has no elements, such as the 0x0
	/// table SetLessonData leaves for empty server data; a non-empty table is returned unchanged.
	/// </summary>
	public static void InItLessonArray(ref int[,] Arr, int LengthOfArray)
	{
		if(Arr==null || Arr.Length==0)
		{
			Arr=new int[LengthOfArray,2];
		}
		else
		{
			return;
		}
		
		for(int counter=0;counter<LengthOfArray;counter++)
		{
			Arr[counter,0]=0;
			Arr[counter,1]=0;
		}
		
	}
	
	/// <summary>
	/// Walks the queue Downloader built, in order, and fetches only files not already on disk. A
	/// failed request is skipped without writing, so the next call retries it. After a one-second
	/// wait it messages Receiver on the main camera. Calling it before Downloader throws, because
	/// UrlList is still null.
	/// </summary>
	public static IEnumerator DownloadImages(string Receiver)
	{
		int N=0;
		while(N<UrlList.Count)
		{
			string URL=UrlList[N];
			string SaveAtAddress=FileSaveList[N];

			if(!File.Exists(SaveAtAddress))
			{
				WWW pack=new WWW(URL);
				yield return pack;
				if(pack.error==null)
					File.WriteAllBytes(SaveAtAddress, pack.bytes);
				print (SaveAtAddress);
			}
			N++;
		}

		yield return new WaitForSeconds(1);
		Camera.main.SendMessage(Receiver);
	}
	
	/// <summary>
	/// Rewrites Base64 text for use in a URL. Letters and digits stay, '/' becomes '-', '+' becomes
	/// '_', '=' becomes '.', and anything else is dropped, so "ab+/c==" becomes "ab_-c..". Decrypt
	/// takes standard Base64, so these swaps must be undone before its input can be converted text.
	/// </summary>
	public static string ConvertFun(string Enc)
	{
		string Converted=string.Empty;
		
		foreach(char c in Enc.ToCharArray())
		{
			if(char.IsLetter(c) || char.IsDigit(c))
			{
				Converted+=c;
			}
			else if(c=='/')
			{
				Converted+="-";
			}
			else if(c=='+')
			{
				Converted+="_";
			}
			else if(c=='=')
			{
				Converted+=".";
			}
		}
		
		
		
		return Converted;
	}
	
	/// <summary>
	/// Encrypts with AES, using a 128-bit block, a 256-bit key, CBC and PKCS7 on the UTF-8 bytes,
	/// and returns Base64. A 5-byte input pads to one 16-byte block, which is 24 Base64 characters;
	/// a 16-byte input gains a full padding block, which is 32 bytes or 44 characters.
	/// </summary>
	public static string Encrypt(string PlainText)
	{
		RijndaelManaged cipher=new RijndaelManaged();
		cipher.BlockSize=128;
		cipher.KeySize=256;
		cipher.Mode=CipherMode.CBC;
		cipher.Padding=PaddingMode.PKCS7;
		
		byte[] keyBytes=System.Convert.FromBase64String(keyStr);
		byte[] key=new byte[32];
		// Only the first 32 decoded bytes are used; extra bytes are ignored.
		Array.Copy(keyBytes,key,32);
		// Decrypt builds the same array; CBC decryption only recovers the text when both sides use
		// an identical IV.
		byte[] ivBytes=new byte[]{1,2,3,4,5,6,6,5,4,3,2,1,7,7,7,7};
		byte[] iv=new byte[16];
		Array.Copy(ivBytes,iv,16);
		
		cipher.Key=key;
		cipher.IV=iv;
		
		ICryptoTransform crypto=cipher.CreateEncryptor();
		byte[] Data=System.Text.Encoding.UTF8.GetBytes(PlainText);
		byte[] ret=crypto.TransformFinalBlock(Data,0,Data.Length);
		return System.Convert.ToBase64String(ret);
	}
	
	/// <summary>
	/// Reverses Encrypt with the same key, IV, mode and padding. Input that is not standard Base64
	/// throws FormatException, and the wrong key or a damaged ciphertext usually fails the padding
	/// check with CryptographicException.
	/// </summary>
	public static string Decrypt(string CipherText)
	{
		RijndaelManaged cipher=new RijndaelManaged();
		cipher.BlockSize=128;
		cipher.KeySize=256;
		cipher.Mode=CipherMode.CBC;
		cipher.Padding=PaddingMode.PKCS7;
		
		byte[] keyBytes=System.Convert.FromBase64String(keyStr);
		byte[] key=new byte[32];
		Array.Copy(keyBytes,key,32);
		byte[] ivBytes=new byte[]{1,2,3,4,5,6,6,5,4,3,2,1,7,7,7,7};
		byte[] iv=new byte[16];
		Array.Copy(ivBytes,iv,16);
		
		cipher.Key=key;
		cipher.IV=iv;
		
		ICryptoTransform crypto=cipher.CreateDecryptor();
		byte[] Data=System.Convert.FromBase64CharArray(CipherText.ToCharArray(),0,CipherText.Length);
		byte[] ret=crypto.TransformFinalBlock(Data,0,Data.Length);
		return System.Text.Encoding.UTF8.GetString(ret);
	}
	
	/// <summary>
	/// Encrypts the stored PlayerUserID, which ParseAPI writes. PlayerPrefs.GetInt returns 0 when
	/// the key is absent, so an unset id is sent encrypted as "0".
	/// </summary>
	public static string Getidenc()
	{
		print (PlayerPrefs.GetInt("PlayerUserID"));
		return ConvertFun(Encrypt(PlayerPrefs.GetInt("PlayerUserID").ToString()));
	}

	public static string GetEncryped(string Data)
	{
		return ConvertFun(Encrypt(Data));
	}

	/// <summary>
	/// Coroutine that reports the current game, score, lesson, XP, language and per-word results.
	/// The results are GetLessonString of the current lesson, so CurrentLesson and XMLData must
	/// match the table. The response is only printed.
	/// </summary>
	public static IEnumerator SubmitScore()
	{
		
		string URL="http://www.langgame.example:8080/service/resources/langplay?idenc="+Getidenc()+"&category="+WWW.EscapeURL(StaticController.category)+"&gameid="+WWW.EscapeURL(((int)CurrentGame).ToString())+"&score="+WWW.EscapeURL(StaticController.score.ToString())+"&lesson="+WWW.EscapeURL(CurrentLesson)+"&xp="+XPPoint+"&language="+LangName+"&results="+GetLessonString();

		print(URL);
		WWW W=new WWW(URL);
		
		yield return W;

		string URLText=W.text;
		
		print(URLText);
	
	}
	
	/// <summary>
	/// Hand-parses a flat object reply. It drops the first and last characters, the braces, splits
	/// on commas and recognises each field by a quoted key substring. For "username":"abc",
	/// splitting on '"' gives ["", "username", ":", "abc", ""], so the value is element 3. The
	/// value must therefore be quoted, and a value containing a comma is cut at the comma.
	/// </summary>
	public static void ParseAPI(string str)
	{
		string URL=str;
		print(URL);
		URL=URL.Remove(0,1);
		URL=URL.Remove(URL.Length-1,1);
		
		// IsPaid is reset first and set again only by a paid or localpaid date that is not yet
		// past.
		IsPaid=false;

		string[] alias=URL.Split(new char[]{','});
		foreach(string s in alias)
		{
			// The surrounding quotes make "lesson1" miss "lesson10".."lesson19", and "name" miss
			// "username". SetLessonData reads IsPaid and XPPoint, so the paid and xp fields must
			// come before the lesson fields in the reply for empty lessons to be sized.
			if(s.Contains("\"id\""))
			{
				string[] split=s.Split(new char[]{'"'});
				PlayerPrefs.SetInt("PlayerUserID",int.Parse(split[3]));
				print(int.Parse(split[3]));
			}
			else if(s.Contains("\"username\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Username=split[3];
			}
			else if(s.Contains("\"name\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Name=split[3];
			}
			else if(s.Contains("\"email\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Email=split[3];
			}
			else if(s.Contains("\"memory\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Memory=string.IsNullOrEmpty(split[3])?0:int.Parse(split[3]);
			}
			else if(s.Contains("\"spelling\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Spelling=string.IsNullOrEmpty(split[3])?0:int.Parse(split[3]);
			}
			else if(s.Contains("\"verbal\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Verbal=string.IsNullOrEmpty(split[3])?0:int.Parse(split[3]);
			}
			else if(s.Contains("\"image\""))
			{
				string[] split=s.Split(new char[]{'"'});
				Image=string.IsNullOrEmpty(split[3])?0:int.Parse(split[3]);
			}
			else if(s.Contains("\"lpi\""))
			{
				string[] split=s.Split(new char[]{'"'});
				LPI=string.IsNullOrEmpty(split[3])?0:int.Parse(split[3]);
			}
			else if(s.Contains("\"xp\""))
			{
				string[] split=s.Split(new char[]{'"'});
				XPPoint=int.Parse(split[3]);
			}
			else if(s.Contains("isFB"))
			{
				string[] split=s.Split(new char[]{'"'});
				IsFBLogin=split[3]=="y";
			}
			else if(s.Contains("\"localpaid\""))
			{
				string[] split=s.Split(new char[]{'"'});
				// Convert.ToDateTime parses with the current culture, so the date format has to
				// suit the device's locale or it throws.
				DateTime currentDate = System.Convert.ToDateTime(split[3]);
				
				if(currentDate>=DateTime.Now)
				{
					IsPaid=true;
				}
			}
			else if(s.Contains("\"paid\""))
			{
				string[] split=s.Split(new char[]{'"'});
				DateTime currentDate = System.Convert.ToDateTime(split[3]);
				
				if(currentDate>=DateTime.Now)
				{
					IsPaid=true;
				}
			}
			else if(s.Contains("choices"))
			{
				string[] split=s.Split(new char[]{'"'});
				// The first character of the value sets Music and the second sets Sound; an empty
				// value sets both to "y", and a single character throws on index 1.
				Music=string.IsNullOrEmpty(split[3])?"y":split[3].ToCharArray()[0].ToString();
				Sound=string.IsNullOrEmpty(split[3])?"y":split[3].ToCharArray()[1].ToString();
			}
			else if(s.Contains("\"game1\""))
			{
				SetGameData(ref Game1,s);				
			}
			else if(s.Contains("\"game2\""))
			{
				SetGameData(ref Game2,s);				
			}
			else if(s.Contains("\"game3\""))
			{
				SetGameData(ref Game3,s);				
			}
			else if(s.Contains("\"game4\""))
			{
				SetGameData(ref Game4,s);				
			}
			else if(s.Contains("\"game5\""))
			{
				SetGameData(ref Game5,s);				
			}
			else if(s.Contains("\"game6\""))
			{
				SetGameData(ref Game6,s);				
			}
			else if(s.Contains("\"game7\""))
			{
				SetGameData(ref Game7,s);				
			}
			else if(s.Contains("\"game8\""))
			{
				SetGameData(ref Game8,s);				
			}
			
			else if(s.Contains("\"lesson1\""))
			{
				SetLessonData(ref Lesson1,s,1);
			}
			else if(s.Contains("\"lesson2\""))
			{
				SetLessonData(ref Lesson2,s,2);
			}
			else if(s.Contains("\"lesson3\""))
			{
				SetLessonData(ref Lesson3,s,3);
			}
			else if(s.Contains("\"lesson4\""))
			{
				SetLessonData(ref Lesson4,s,4);
			}
			else if(s.Contains("\"lesson5\""))
			{
				SetLessonData(ref Lesson5,s,5);
			}
			else if(s.Contains("\"lesson6\""))
			{
				SetLessonData(ref Lesson6,s,6);
			}
			else if(s.Contains("\"lesson7\""))
			{
				SetLessonData(ref Lesson7,s,7);
			}
			else if(s.Contains("\"lesson8\""))
			{
				SetLessonData(ref Lesson8,s,8);
			}
			else if(s.Contains("\"lesson9\""))
			{
				SetLessonData(ref Lesson9,s,9);
			}
			else if(s.Contains("\"lesson10\""))
			{
				SetLessonData(ref Lesson10,s,10);
			}
			
			else if(s.Contains("\"lesson11\""))
			{
				SetLessonData(ref Lesson11,s,11);
			}
			else if(s.Contains("\"lesson12\""))
			{
				SetLessonData(ref Lesson12,s,12);
			}
			else if(s.Contains("\"lesson13\""))
			{
				SetLessonData(ref Lesson13,s,13);
			}
			else if(s.Contains("\"lesson14\""))
			{
				SetLessonData(ref Lesson14,s,14);
			}
			else if(s.Contains("\"lesson15\""))
			{
				SetLessonData(ref Lesson15,s,15);
			}
			else if(s.Contains("\"lesson16\""))
			{
				SetLessonData(ref Lesson16,s,16);
			}
			else if(s.Contains("\"lesson17\""))
			{
				SetLessonData(ref Lesson17,s,17);
			}
			else if(s.Contains("\"lesson18\""))
			{
				SetLessonData(ref Lesson18,s,18);
			}
			else if(s.Contains("\"lesson19\""))
			{
				SetLessonData(ref Lesson19,s,19);
			}
			else if(s.Contains("\"lesson20\""))
			{
				SetLessonData(ref Lesson20,s,20);
			}
			
			else if(s.Contains("\"lesson21\""))
			{
				SetLessonData(ref Lesson21,s,21);
			}
			else if(s.Contains("\"lesson22\""))
			{
				SetLessonData(ref Lesson22,s,22);
			}
			else if(s.Contains("\"lesson23\""))
			{
				SetLessonData(ref Lesson23,s,23);
			}
			else if(s.Contains("\"lesson24\""))
			{
				SetLessonData(ref Lesson24,s,24);
			}
			else if(s.Contains("\"lesson25\""))
			{
				SetLessonData(ref Lesson25,s,25);
			}
			else if(s.Contains("\"lesson26\""))
			{
				SetLessonData(ref Lesson26,s,26);
			}
			else if(s.Contains("\"lesson27\""))
			{
				SetLessonData(ref Lesson27,s,27);
			}
			else if(s.Contains("\"lesson28\""))
			{
				SetLessonData(ref Lesson28,s,28);
			}
			else if(s.Contains("\"lesson29\""))
			{
				SetLessonData(ref Lesson29,s,29);
			}
			else if(s.Contains("\"lesson30\""))
			{
				SetLessonData(ref Lesson30,s,30);
			}
			
			else if(s.Contains("\"lesson31\""))
			{
				SetLessonData(ref Lesson31,s,31);
			}
			else if(s.Contains("\"lesson32\""))
			{
				SetLessonData(ref Lesson32,s,32);
			}
			else if(s.Contains("\"lesson33\""))
			{
				SetLessonData(ref Lesson33,s,33);
			}
			else if(s.Contains("\"lesson34\""))
			{
				SetLessonData(ref Lesson34,s,34);
			}
			else if(s.Contains("\"lesson35\""))
			{
				SetLessonData(ref Lesson35,s,35);
			}
			else if(s.Contains("\"lesson36\""))
			{
				SetLessonData(ref Lesson36,s,36);
			}
			else if(s.Contains("\"lesson37\""))
			{
				SetLessonData(ref Lesson37,s,37);
			}
			else if(s.Contains("\"lesson38\""))
			{
				SetLessonData(ref Lesson38,s,38);
			}
			else if(s.Contains("\"lesson39\""))
			{
				SetLessonData(ref Lesson39,s,39);
			}
			else if(s.Contains("\"lesson40\""))
			{
				SetLessonData(ref Lesson40,s,40);
			}
			
			else if(s.Contains("\"lesson41\""))
			{
				SetLessonData(ref Lesson41,s,41);
			}
			else if(s.Contains("\"lesson42\""))
			{
				SetLessonData(ref Lesson42,s,42);
			}
			else if(s.Contains("\"lesson43\""))
			{
				SetLessonData(ref Lesson43,s,43);
			}
			else if(s.Contains("\"lesson44\""))
			{
				SetLessonData(ref Lesson44,s,44);
			}
			else if(s.Contains("\"lesson45\""))
			{
				SetLessonData(ref Lesson45,s,45);
			}
			else if(s.Contains("\"lesson46\""))
			{
				SetLessonData(ref Lesson46,s,46);
			}
			else if(s.Contains("\"lesson47\""))
			{
				SetLessonData(ref Lesson47,s,47);
			}
			else if(s.Contains("\"lesson48\""))
			{
				SetLessonData(ref Lesson48,s,48);
			}
			else if(s.Contains("\"lesson49\""))
			{
				SetLessonData(ref Lesson49,s,49);
			}
			else if(s.Contains("\"lesson50\""))
			{
				SetLessonData(ref Lesson50,s,50);
			}	
		}

		// Mastery lists are taken once here and are not refreshed by later answers.
		MastLesson = GetMasterLessons ();
		MastWord = GetMasterWords ();

		PlayerPrefs.SetInt("LessonNum",Constants.LessionNum);
	}
	
	/// <summary>
	/// Reads "lessonN":"id-correct-incorrect_..." into the table. For example, "12-5-1_13-10-0"
	/// gives rows (5,1) and (10,0); the ids are dropped, so server row order must match XMLData
	/// order. An empty value leaves a 0x0 table unless the player is paid and unlocked far enough,
	/// in which case the table is one zeroed row per word element of the saved lesson XML.
	/// </summary>
	private static void SetLessonData(ref int[,] LessonArray, string S, int LessonNum)
	{
		string Test=S.Replace("\"",string.Empty);
		Test=Test.Split(new char[]{':'})[1];
		
		LessonArray=new int[0,0];	
		if(Test.Length<1)
		{
			if(IsPaid)
			{
				// Unlock count: 1, plus 1 above XPFirstLevel, plus remain / XPLevel when the
				// remainder exceeds XPLevel. With XPFirstLevel 100, XPLevel 50 and XP 260: the
				// count is 2, remain is 160, 160 / 50 = 3, so the count is 5 and lessons 1 to 5
				// qualify.
				int count=1;
				if(XPPoint>Constants.XPFirstLevel)
				{
					count++;
					int remain=XPPoint-Constants.XPFirstLevel;
					if(remain>Constants.XPLevel)
						count+=remain/Constants.XPLevel;
				}
				if(count>=LessonNum)
				{
					if(Directory.Exists(Application.persistentDataPath+@"/lesson"+LessonNum))
					{
						StreamReader SR=new StreamReader(Application.persistentDataPath+@"/lesson"+LessonNum+"/lesson"+LessonNum+".xml");
						string All=SR.ReadToEnd();
						SR.Close();
						XmlDocument doc=new XmlDocument();
						doc.XmlResolver=null;
						doc.LoadXml(All);
						XPathNavigator navigator=doc.CreateNavigator();
						XPathNodeIterator DataIterator=navigator.Select("//word");
						int DataCounter=DataIterator.Count;
						LessonArray=new int[DataCounter,2];
					}
				}
			}
			return;
		}
		
		string[] CurrLesson=Test.Split(new char[]{'_'});
		
		LessonArray=new int[CurrLesson.Length,2];
		for(int counter=0;counter<CurrLesson.Length;counter++)
		{
			string[] Pair=CurrLesson[counter].Split(new char[]{'-'});
			LessonArray[counter,0]=int.Parse(Pair[1]);
			LessonArray[counter,1]=int.Parse(Pair[2]);
		}
	}
	
	/// <summary>
	/// Takes the text after the first ':' with quotes removed; "4-7-2" becomes {4,7,2} and an empty
	/// value becomes an empty array.
	/// </summary>
	private static void SetGameData(ref int[] GameArray, string S)
	{
		string Test=S.Replace("\"",string.Empty);
		Test=Test.Split(new char[]{':'})[1];

		if(Test.Length>0)
		{
			GameArray=Gamenew(Test);		
		}
		else
		{
			GameArray=new int[0];
		}
	}

	/// <summary>
	/// Each '-'-separated part must be a whole number; an empty part, as from a trailing '-', makes
	/// int.Parse throw.
	/// </summary>
	private static int[] Gamenew(string G)
	{
		string[] Parts=G.Split(new char[]{'-'});

		int[] GameArray=new int[Parts.Length];
		
		for(int counter=0;counter<Parts.Length;counter++)
		{
			GameArray[counter]=int.Parse(Parts[counter]);
		}
		return GameArray;
	}
	
	/// <summary>
	/// Adds XP (a separate step for Dynamite), records the word index in
	/// StaticController.CorrectList and increments the word's correct count. XP and the list change
	/// before the table lookup, so an unknown word (index -1) throws only after they are updated.
	/// </summary>
	public static void CorrectAns(string Word)
	{
		int WordIndex=Common.IndexByName(Word);

		if (CurrentGame == GameName.Dynamite) {
			XPPoint += Constants.XPDynamitInc;
		} else {
		XPPoint+=Constants.XPInc;
		}

		StaticController.CorrectList.Add(WordIndex);
		print ("Correct    "+Word+"      "+WordIndex);

		int[,] Arr=Common.GetLesson(int.Parse(CurrentLesson));
		Arr[WordIndex,0]++;
	}
	
	/// <summary>
	/// Mirrors CorrectAns on the incorrect column; XP can drop below zero, which CountLevel then
	/// turns into level 0 or lower.
	/// </summary>
	public static void IncorrectAns(string Word)
	{
		int WordIndex=Common.IndexByName(Word);

		if (CurrentGame == GameName.Dynamite) {
			XPPoint-=Constants.XPDynamitDec;
		} else {
			XPPoint-=Constants.XPDec;
		}

		StaticController.IncorrectList.Add(WordIndex);
		print ("Incorrect    "+Word+"      "+WordIndex);

		int[,] Arr=Common.GetLesson(int.Parse(CurrentLesson));
		Arr[WordIndex,1]++;
	}
	
	/// <summary>
	/// Builds the same "id-correct-incorrect" pairs joined by '_' that SetLessonData reads. Rows
	/// (5,1) and (10,0) with ids 12 and 13 give "12-5-1_13-10-0". XMLData needs at least as many
	/// entries as the table has rows.
	/// </summary>
	public static string GetLessonString()
	{
		string LessonData=string.Empty;
		int[,] Arr=Common.GetLesson(int.Parse(CurrentLesson));
		for(int counter=0;counter<Arr.Length/2;counter++)
		{
			if(counter!=0)
			{
				LessonData+="_";
			}
			LessonData+=XMLData[counter].ID+"-";
			LessonData+=Arr[counter,0]+"-";
			LessonData+=Arr[counter,1];
		}
		return LessonData;
	}
	
	/// <summary>
	/// Returns the field's array itself, so callers' writes change stored progress. It returns null
	/// for numbers outside 1..50 and for tables never set.
	/// </summary>
	public static int[,] GetLesson(int Num)
	{
		if(Num==1)
		{
			return Lesson1;
		}
		if(Num==2)
		{
			return Lesson2;
		}
		if(Num==3)
		{
			return Lesson3;
		}
		if(Num==4)
		{
			return Lesson4;
		}
		if(Num==5)
		{
			return Lesson5;
		}
		if(Num==6)
		{
			return Lesson6;
		}
		if(Num==7)
		{
			return Lesson7;
		}
		if(Num==8)
		{
			return Lesson8;
		}
		if(Num==9)
		{
			return Lesson9;
		}
		if(Num==10)
		{
			return Lesson10;
		}
		if(Num==11)
		{
			return Lesson11;
		}
		if(Num==12)
		{
			return Lesson12;
		}
		if(Num==13)
		{
			return Lesson13;
		}
		if(Num==14)
		{
			return Lesson14;
		}
		if(Num==15)
		{
			return Lesson15;
		}
		if(Num==16)
		{
			return Lesson16;
		}
		if(Num==17)
		{
			return Lesson17;
		}
		if(Num==18)
		{
			return Lesson18;
		}
		if(Num==19)
		{
			return Lesson19;
		}
		if(Num==20)
		{
			return Lesson20;
		}
		if(Num==21)
		{
			return Lesson21;
		}
		if(Num==22)
		{
			return Lesson22;
		}
		if(Num==23)
		{
			return Lesson23;
		}
		if(Num==24)
		{
			return Lesson24;
		}
		if(Num==25)
		{
			return Lesson25;
		}
		if(Num==26)
		{
			return Lesson26;
		}
		if(Num==27)
		{
			return Lesson27;
		}
		if(Num==28)
		{
			return Lesson28;
		}
		if(Num==29)
		{
			return Lesson29;
		}
		if(Num==30)
		{
			return Lesson30;
		}
		if(Num==31)
		{
			return Lesson31;
		}
		if(Num==32)
		{
			return Lesson32;
		}
		if(Num==33)
		{
			return Lesson33;
		}
		if(Num==34)
		{
			return Lesson34;
		}
		if(Num==35)
		{
			return Lesson35;
		}
		if(Num==36)
		{
			return Lesson36;
		}
		if(Num==37)
		{
			return Lesson37;
		}
		if(Num==38)
		{
			return Lesson38;
		}
		if(Num==39)
		{
			return Lesson39;
		}
		if(Num==40)
		{
			return Lesson40;
		}
		if(Num==41)
		{
			return Lesson41;
		}
		if(Num==42)
		{
			return Lesson42;
		}
		if(Num==43)
		{
			return Lesson43;
		}
		if(Num==44)
		{
			return Lesson44;
		}
		if(Num==45)
		{
			return Lesson45;
		}
		if(Num==46)
		{
			return Lesson46;
		}
		if(Num==47)
		{
			return Lesson47;
		}
		if(Num==48)
		{
			return Lesson48;
		}
		if(Num==49)
		{
			return Lesson49;
		}
		if(Num==50)
		{
			return Lesson50;
		}
		return null;
	}
	
	/// <summary>
	/// Sets every word to (10,0), exactly the mastery threshold.
	/// </summary>
	public static void CompleteLesson()
	{
		int[,] Arr=GetLesson(int.Parse(CurrentLesson));
		for(int counter=0;counter<Arr.Length/2;counter++)
		{
			Arr[counter,0]=10;
			Arr[counter,1]=0;
		}
	}

	

	/// <summary>
	/// Among lessons that have a folder and a non-empty table, counts those whose every word is
	/// mastered. It returns true when fewer than three are unmastered; for example, 5 tables with 3
	/// mastered gives 2, which is true. A folder whose table was never set throws on Length.
	/// </summary>
	public static bool CalculateAvailbleLesson()
	{
		int counterLesson=0 ;
		int TotalLessions = 0;
		for(int counter=1;counter<=50;counter++)
		{
			
			if(Directory.Exists(Application.persistentDataPath+@"/lesson"+counter))
			{
				bool IsMaster=true;
				int[,] arrLesson=GetLesson(counter);
				
				if(arrLesson.Length<1)
				{
					continue;
				}
				TotalLessions++;
				for(int i=0; i<arrLesson.Length/2;i++)
				{
					if(arrLesson[i,0]-arrLesson[i,1]<10)
					{
						IsMaster=false;
					}
				}
				if(IsMaster)
				{
					counterLesson++;
				}
			}
		}

		if (TotalLessions - counterLesson < 3) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Lists lesson numbers from 1 whose every row has correct minus incorrect of at least 10;
	/// lessons without a folder or with empty tables are skipped.
	/// </summary>
	public static List<int> GetMasterLessons()
	{
		List<int> AL = new List<int> ();
		for(int counter=1;counter<=50;counter++)
		{
			if(Directory.Exists(Application.persistentDataPath+@"/lesson"+counter))
			{
				bool IsMaster=true;
				int[,] arrLesson=GetLesson(counter);
				
				if(arrLesson.Length<1)
				{
					continue;
				}
				for(int i=0; i<arrLesson.Length/2;i++)
				{
					if(arrLesson[i,0]-arrLesson[i,1]<10)
					{
						IsMaster=false;
					}
				}
				if(IsMaster)
				{
					AL.Add(counter);
				}
			}
		}
		return AL;
	}

	/// <summary>
	/// Lists a lesson and row entry for each mastered word, starting at Constants.LessonStartFrom
	/// rather than 1.
	/// </summary>
	public static List<WordClass> GetMasterWords()
	{
		List<WordClass> AL = new List<WordClass> ();
		for(int counter=Constants.LessonStartFrom; counter<=50; counter++)
		{
			if(Directory.Exists(Application.persistentDataPath+@"/lesson"+counter))
			{
				int[,] arrLesson=GetLesson(counter);
				
				if(arrLesson.Length<1)
				{
					continue;
				}
				for(int i=0; i<arrLesson.Length/2;i++)
				{
					if(arrLesson[i,0]-arrLesson[i,1] >= 10)
					{
						WordClass WC = new WordClass ();
						WC.Lesson = counter;
						WC.Word = i;
						AL.Add(WC);
					}
				}
			}
		}
		return AL;
	}

	/// <summary>
	/// Returns {mastered word count, fully mastered lesson count} from LessonStartFrom to 50.
	/// </summary>
	public static int[] MastersData()
	{
	
		int counter = Constants.LessonStartFrom;
		int MasterWord=0;
		int MasterLesson=0;
		while(counter<=50)
		{
			if(Directory.Exists(Application.persistentDataPath+@"/lesson"+counter))
			{
				bool IsMaster=true;
				int[,] arrLesson=GetLesson(counter);
				
				if(arrLesson.Length<1)
				{
					// With a while loop, continue skips the increment at the end, so counter must
					// be advanced here or the loop never ends.
					counter++;
					continue;
				}
				for(int i=0; i<arrLesson.Length/2;i++)
				{
					if(arrLesson[i,0]-arrLesson[i,1]<10)
					{
						IsMaster=false;
					}
					else
					{
						MasterWord++;
					}
				}
				if(IsMaster)
				{
					MasterLesson++;
				}
			}
			counter++;
		}
		return new int[]{MasterWord,MasterLesson};
	}


	/// <summary>
	/// Wraps greedily at Constants.WordWrapLength, counting each later word plus one space. With a
	/// limit of 10, "big red fox jumps" runs 3, then 7 ("big red"); "fox" would make 11, so a line
	/// break starts a new count of 3, and "jumps" makes 9. The result is "big red\nfox jumps".
	/// </summary>
	public static void WrapWord(ref TextMesh T, string Word)
	{
		int LCounter=0;
		string[] Words=Word.Split(new char[]{' '});
		string WordList=string.Empty;
		for(int counter=0;counter<Words.Length;counter++)
		{
			string S=Words[counter].Trim();
			
			if(counter==0)
			{
				WordList=Words[0];
				LCounter+=S.Length;
			}
			
			if(counter>0)
			{
				LCounter+=S.Length+1;
				
				if(LCounter<=Constants.WordWrapLength)
				{
					WordList=WordList+" "+S;
				}
				else
				{
					LCounter=S.Length;
					WordList=WordList+"\n"+S;
				}
			}
		}
		T.text=WordList;
	}
	
	public static void SetPaid()
	{
		IsPaid=true;
	}

	/// <summary>
	/// Uses the first line of the appsettings text asset as a key, finds the line of the IDs asset
	/// whose first comma field equals it, and returns field Index from that line. It returns an
	/// empty string when no line matches and throws when Index is past that line's fields.
	/// </summary>
	public static string GetStringValue(int Index)
	{
		string[] appsettings = Resources.Load<TextAsset>("appsettings").text.Split (Environment.NewLine.ToCharArray ());
		
		string[] tt=Resources.Load<TextAsset>("IDs").text.Split(Environment.NewLine.ToCharArray());
		
		foreach(string s in tt)
		{
			string[] split=s.Split(new char[]{','});
			if(split[0]==appsettings[0])
			{
				return split[Index];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns line one of appsettings; the local LangName hides the static field and does not set
	/// it.
	/// </summary>
	public static string GetLanguageName()
	{
		//The language of app is first line
		string[] appsettings = Resources.Load<TextAsset>("appsettings").text.Split (Environment.NewLine.ToCharArray ());
		
		string LangName=appsettings[0];


		return LangName;
	}

	public static string GetInApp(int i)
	{
		string PurchaseID = string.Empty;
		string CurrApp = GetLanguageName ().ToLower ();
		// Index 1 gives the product ID ending in "s" and any other value the one ending in "a";
		// DoIAP compares against GetInApp(1) to choose the premium it posts.
		PurchaseID = (i == 1) ? "com.orb." + CurrApp + "s" : "com.orb." + CurrApp + "a";
		return PurchaseID;
	}

	
	#region Variables
	/// <summary>
	/// Used in Resources paths and download URLs; Downloader calls ToLower on it, so it must be set
	/// before that runs.
	/// </summary>
	public static string LangName;
	public static float GridTime;
	
	public static bool IsFBLogin;
	
	public static bool IsPaid;

	public static string Username;
	public static string Email;
	public static string Name;

	public static string BPIReturn;

	public static string AchievementName;

	/// <summary>
	/// Progress tables for lessons 1 to 50. Row i is word i in XMLData order, [i,0] counts correct
	/// answers and [i,1] incorrect ones. A table stays null until ParseAPI or InItLessonArray sets
	/// it.
	/// </summary>
	public static int[,] Lesson1;
	public static int[,] Lesson2;
	public static int[,] Lesson3;
	public static int[,] Lesson4;
	public static int[,] Lesson5;
	
	public static int[,] Lesson6;
	public static int[,] Lesson7;
	public static int[,] Lesson8;
	public static int[,] Lesson9;
	public static int[,] Lesson10;
	
	public static int[,] Lesson11;
	public static int[,] Lesson12;
	public static int[,] Lesson13;
	public static int[,] Lesson14;
	public static int[,] Lesson15;
	
	public static int[,] Lesson16;
	public static int[,] Lesson17;
	public static int[,] Lesson18;
	public static int[,] Lesson19;
	public static int[,] Lesson20;
	
	
	public static int[,] Lesson21;
	public static int[,] Lesson22;
	public static int[,] Lesson23;
	public static int[,] Lesson24;
	public static int[,] Lesson25;
	
	public static int[,] Lesson26;
	public static int[,] Lesson27;
	public static int[,] Lesson28;
	public static int[,] Lesson29;
	public static int[,] Lesson30;
	
	public static int[,] Lesson31;
	public static int[,] Lesson32;
	public static int[,] Lesson33;
	public static int[,] Lesson34;
	public static int[,] Lesson35;
	
	public static int[,] Lesson36;
	public static int[,] Lesson37;
	public static int[,] Lesson38;
	public static int[,] Lesson39;
	public static int[,] Lesson40;
	
	public static int[,] Lesson41;
	public static int[,] Lesson42;
	public static int[,] Lesson43;
	public static int[,] Lesson44;
	public static int[,] Lesson45;
	
	public static int[,] Lesson46;
	public static int[,] Lesson47;
	public static int[,] Lesson48;
	public static int[,] Lesson49;
	public static int[,] Lesson50;

	/// <summary>
	/// Filled by SetGameData from the game1 to game8 fields of the ParseAPI reply.
	/// </summary>
	public static int[] Game1;
	public static int[] Game2;
	public static int[] Game3;
	public static int[] Game4;
	public static int[] Game5;
	public static int[] Game6;
	public static int[] Game7;
	public static int[] Game8;
	
	public static string[] LevelAchieve;
	public static List<int> MastLesson;
	public static List<WordClass> MastWord;
	public static string[] LessonName;
	public static int Memory;
	public static int Spelling;
	public static int Verbal;
	public static int Image;
	public static int LPI;
	/// <summary>
	/// Set from the reply's xp field and changed by each answer; CountLevel and SetLessonData
	/// derive levels from it.
	/// </summary>
	public static int XPPoint;

	public static int Level;
	
	/// <summary>
	/// Lesson number kept as text; ReadXML sets it, and the progress helpers parse it with
	/// int.Parse, which throws while it is still null.
	/// </summary>
	public static string CurrentLesson;
	public static string Music;
	public static string Sound;
	public static string ColorName;

	/// <summary>
	/// Parallel download queue shared by Downloader and DownloadImages; entry i of UrlList is saved
	/// to entry i of FileSaveList.
	/// </summary>
	private static List<string> UrlList;
	private static List<string> FileSaveList;
	#endregion Variables
	
}
