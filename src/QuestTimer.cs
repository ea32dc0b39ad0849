/*
 * Runs a question countdown. SetTimer sets t to questTime, and each frame Update subtracts the
 * elapsed time and shrinks guiFore's width in proportion. While t is zero or below, including
 * before SetTimer is first called, Update calls manager.ShootMoon(false) every frame.
 */
using UnityEngine;
using System.Collections;

public class QuestTimer : MonoBehaviour 
{
	public GUITexture guiFore;
	public GUITexture guiBack;
	public float questTime = 10;
	public GameManager manager;

	Rect oldRect;
	Coroutine m_runRouting;
	float t = 0;
	// Use this for initialization
	void Start () 
	{
		oldRect = guiFore.pixelInset;
		manager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (t > 0)
		{
			t -= Time.deltaTime;
			// The width is scaled from the full width cached in Start; with questTime 10 and t
			// 2.5, the bar shows 25%.
			guiFore.pixelInset = new Rect(guiFore.pixelInset.x, guiFore.pixelInset.y, oldRect.width * t / questTime, guiFore.pixelInset.height);
		}
		else if (t <= 0)
		{
			manager.ShootMoon(false);
		}
	}

	public void SetTimer()
	{
		t = questTime;
	}

	IEnumerator CountDown(float time, GUITexture guiBar)
	{
		float t = time;
		while (t > 0)
		{
			t -= Time.deltaTime;
			guiBar.pixelInset = new Rect(guiBar.pixelInset.x, guiBar.pixelInset.y, oldRect.width * t / time, guiBar.pixelInset.height);
			yield return null;
		}
	}
}
