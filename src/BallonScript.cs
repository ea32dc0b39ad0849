/*
 * Drives one rising word balloon. On Start it takes a word from Common.getWord and names the
 * GameObject after that word. About half the time the label shows a corrupted copy from AlterWord
 * instead, so the object name keeps the real word while the visible text may differ. Update moves
 * the balloon up each frame at the shared StaticController.ballonSpeed, read fresh every frame.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Text;
using System.Collections.Generic;
using System;

public class BallonScript : MonoBehaviour
{
	public float speed;
	public TextMesh guiWord;

	// Use this for initialization
	void Start ()
	{
		// The name is set to the real word in both branches, so only the text passed to SetWord
		// differs.
		float ran = UnityEngine.Random.Range(0f,1f);
		if(ran>0.5f){
			string word = Common.getWord();
			name = word;
			SetWord(AlterWord(word));
		}
		else{
			string word = Common.getWord();
			name = word;
			SetWord(word);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		speed = StaticController.ballonSpeed;
		transform.position = new Vector3(transform.position.x, transform.position.y+speed*Time.deltaTime, transform.position.z);
	}

	/// <summary>
	/// Arabic and Chinese words get characters swapped at random; any other language gets one vowel
	/// swapped. Each Change call adds a trailing space to the word.
	/// </summary>
	string AlterWord(string word){
		if(Common.GetLanguageName().Equals("Arabic")){
			print(word);
			for(int i=0, n=word.Length;i<n;i++){
				// Each character has roughly a 30 percent chance of being replaced; a one-letter
				// word is always replaced, so its label always differs from its name.
				if(UnityEngine.Random.value>0.7f||word.Length==1){
					int c = (int)word[i];
					int arabicChar;
					while(true){
						// Integer Random.Range excludes its upper bound, so the +1 makes U+06FF
						// reachable; the loop draws again until the new character differs from the
						// old one.
						arabicChar = UnityEngine.Random.Range(int.Parse("0600",System.Globalization.NumberStyles.AllowHexSpecifier),int.Parse("06FF",System.Globalization.NumberStyles.AllowHexSpecifier)+1);
						if(arabicChar!=c)
							break;
					}
					word = Change(word,i,System.Convert.ToChar(arabicChar).ToString());
				}
			}
			print(word);
		}
		else if(Common.GetLanguageName().Equals("Chinese")){
			print(word);
			for(int i=0, n=word.Length;i<n;i++){
				if(UnityEngine.Random.value>0.7f||word.Length==1){
					int c = (int)word[i];
					int chineseChar;
					while(true){
						// The upper bound is exclusive, so replacements come from U+4E00 through
						// U+9FCC.
						chineseChar = UnityEngine.Random.Range(0x4E00,0x9FCD);
						if(chineseChar!=c){
							break;
						}
					}
					word = Change(word,i,System.Convert.ToChar(chineseChar).ToString());
				}
			}
			print(word);
		}
		else{
			// A coin flip decides whether the vowel scan starts from the end or from the start of
			// the word.
			if(UnityEngine.Random.Range(0f,2f)<=1f){
				// Only the first vowel found is swapped: "tone" scanned from the end hits 'e' and
				// becomes "tona ".
				for(int i=word.Length-1;i>=0;i--){
					if(word[i].Equals('a')){
						word = Change(word,i,"e");
						break;
					}
					else if(word[i].Equals('e')){
						word = Change(word,i,"a");
						break;
					}
					else if(word[i].Equals('i')){
						word = Change(word,i,"e");
						break;
					}
					else if(word[i].Equals('e')){
						word = Change(word,i,"i");
						break;
					}
					else if(word[i].Equals('o')){
						word = Change(word,i,"u");
						break;
					}
					else if(word[i].Equals('u')){
						word = Change(word,i,"o");
						break;
					}
				}
			}
			else{
				for(int i=0;i<word.Length;i++){
					if(word[i].Equals('a')){
						word = Change(word,i,"e");
						break;
					}
					else if(word[i].Equals('e')){
						word = Change(word,i,"a");
						break;
					}
					else if(word[i].Equals('i')){
						word = Change(word,i,"e");
						break;
					}
					else if(word[i].Equals('e')){
						word = Change(word,i,"i");
						break;
					}
					else if(word[i].Equals('o')){
						word = Change(word,i,"u");
						break;
					}
					else if(word[i].Equals('u')){
						word = Change(word,i,"o");
						break;
					}
				}
			}
		}
		return word;
	}

	void SetWord(string text){
		Common.WrapWord(ref guiWord, text);
	}

	/// <summary>
	/// Replaces the single character at ind with value and appends a space: "cat", 1, "e" gives
	/// "cet ".
	/// </summary>
	string Change(string str, int ind, string value){
		StringBuilder builder = new StringBuilder(str);
		builder.Remove(ind,1);
		builder.Insert(ind,value);
		str=builder.ToString()+" ";
		print (str);
		return str;
	}


}
