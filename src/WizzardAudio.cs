/*
 * Plays this object's audio on click, ignoring clicks while it is playing.
 */
using UnityEngine;

public class WizzardAudio : MonoBehaviour {
	public int AudioNum;
	
	void OnMouseUpAsButton(){
		if (!audio.isPlaying) {
	
		audio.Play ();
		
				
		}
	}
}
