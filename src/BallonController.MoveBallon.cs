/*
 * Handles a tap on a balloon: it acts only while the shared Common.dragFlag is clear, passes the
 * object to Common.TouchWord, and attaches a DestroyBall that points back at it.
 */
using UnityEngine;
using System.Text;

public partial class BallonController : MonoBehaviour {
	string Change(string str, int ind, string value){
		StringBuilder builder = new StringBuilder(str);
		builder.Remove(ind,1);
		builder.Insert(ind,value);
		str=builder.ToString()+" ";
		return str;
	}

	public void MoveBallon(GameObject clicked){
		print("FF");
		if(!Common.dragFlag){
			string name = clicked.name;
			Common.TouchWord(ref clicked);
			// Raising the flag right away makes any further taps ignored until other code clears
			// it; the scale then drops to 22 percent of its current value.
			Common.dragFlag = true;
			clicked.transform.localScale = (clicked.transform.localScale/100f)*22f;
			DestroyBall d = clicked.AddComponent<DestroyBall>();
			d.clicked=clicked;
			print("ddd");
		}
	}

}
