/*
 * Keeps this object at the viewport position of gt, updated each GUI event.
 */
using UnityEngine;

public class GuiController : MonoBehaviour
{
	public GameObject gt;
	
	void OnGUI()
	{
		transform.position = Camera.main.WorldToViewportPoint(gt.transform.position);
	}
}
