/*
 * On Start it reads the LessonNum preference (default "1"), loads lessonN/lessonN.xml from
 * persistentDataPath, and keeps the text of every frenchtext element; getWord picks one of these
 * at random.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.XPath;


public class DatabaseController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string lesNum = PlayerPrefs.GetString("LessonNum","1");
		LoadXMlFile(lesNum);
	}

	private string[] french;
	private int counter;

	private void LoadXMlFile(string LesNum){
		StreamReader reader = new StreamReader(Application.persistentDataPath+"/lesson"+LesNum+"/lesson"+LesNum+".xml");
		string txtStream = reader.ReadToEnd();
		reader.Close();
		XmlDocument doc = new XmlDocument();
		// With no resolver, external references in the document are not fetched while it is
		// parsed.
		doc.XmlResolver = null;
		
		doc.LoadXml(txtStream);
		
		XPathNavigator nav = doc.CreateNavigator();
		counter=0;
		foreach (XPathNavigator a in nav.Select("//frenchtext")) {
			counter++;
		}
		french = new string[counter];
		counter=0;
		foreach (XPathNavigator a in nav.Select("//frenchtext")) {
			french[counter++] = a.Value;
		}
	}

	public string getWord(){
		// The integer range excludes counter, giving indexes 0 to counter-1; with no entries,
		// index 0 is out of range and the access throws.
		int ran = Random.Range(0, counter);
		return french [ran];
	}

	public string[] GetFrench(){
		return french;
	}
}
