/*
 * SetSign randomly shows either the "more" or the "less" texture on guiSign and records the choice
 * in bSign.
 */
using UnityEngine;

public class QuestAnswer : MonoBehaviour 
{
	public GUITexture guiSign;
	public bool bSign = false;
	public Texture2D moreTex;
	public Texture2D lessTex;

	// Use this for initialization
	void Start () 
	{
	}

	public void SetSign()
	{
		// Random.value lies in [0, 1], so the two branches are close to an even split; bSign is
		// true only when moreTex is shown.
		if (Random.value > 0.5f)
		{
			guiSign.texture = moreTex;
			bSign = true;
		}
		else
		{
			guiSign.texture = lessTex;
			bSign = false;
		}
	}
}
