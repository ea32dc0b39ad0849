/*
 * Destroys its balloon lifeTime seconds after Start; before that, the first frame its height
 * passes 6.5 it sends setResult "INCORRECT" to the GameController object, and the flag keeps that
 * report from repeating.
 */
using UnityEngine;
using System;

public class DestroyBallonByTime : MonoBehaviour {

	public float lifeTime = 4f; 
	bool flag=true;
	// Use this for initialization
	void Start () {
		Destroy(gameObject, lifeTime);
	}
	
	// Update is called once per frame
	void Update () {
		if(flag){
			if(transform.position.y>6.5f){
				GUIText guiText = transform.gameObject.GetComponentInChildren<GUIText>();
				String guiTxt  = guiText.text;
				BallonController cont = GameObject.FindWithTag("GameController").GetComponent<BallonController>();
				GameObject.Find("GameController").transform.SendMessage("setResult","INCORRECT",SendMessageOptions.DontRequireReceiver);
				flag=false;
			}
		}

	}
}
