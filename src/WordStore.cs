/*
 * On Start, rebuilds dict from Common.XMLData, creating one QuestWord per entry with the French
 * text first and the English second.
 */
using UnityEngine;
using System.Collections.Generic;

public class WordStore : MonoBehaviour 
{

	public List<QuestWord> dict = new List<QuestWord>();
	// Use this for initialization
	void Start () 
	{
		dict = new List<QuestWord>();
		foreach (DataClass dataEle in Common.XMLData)
		{
			string strEng = dataEle.English;
			string strFr = dataEle.French;
			dict.Add(new QuestWord(strFr, strEng));
		}
	}

}
