/*
 * Two-state toggle button: on click it sends its current ID to the ButtonClick method of the
 * object named in GameController, then flips Play/Pause or MusicOn/MusicOff and swaps its
 * material.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public Material Mat1;
	public Material Mat2;
	public string ID;
	public string GameController;

	void OnMouseUpAsButton()
	{
		GameObject.Find(GameController).SendMessage("ButtonClick", ID);
		// Runs after the message, so the receiver gets the ID the button showed before the click.
		SetID ();
	}

	void SetID() {
		if (ID == "Play") {
						ID = "Pause";
						renderer.material = Mat2;
				} else if (ID == "Pause") {
						ID = "Play";
						renderer.material = Mat1;
				} else if (ID == "MusicOn") {
						ID = "MusicOff";
						renderer.material = Mat2;
				} else if (ID == "MusicOff") {
						ID = "MusicOn";
						renderer.material = Mat1;
				}
	}
}
