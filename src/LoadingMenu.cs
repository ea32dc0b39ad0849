/*
 * Shows a loading screen that animates its text and spawns clouds until loadingTime seconds have
 * passed, then loads Menu.
 */
using UnityEngine;
using System.Collections;

public class LoadingMenu : MonoBehaviour {
	
	public GameObject cloud;
	
	private bool downloadComplete;
	
	public float maxY, minY, InstanceX;
	
	public GUIText loading;
	

	public float loadingTime;
	public float cloudGap =1.0f;
	// Use this for initialization
	void Start () 
	{
		SetDownloadStatus (false);
		StartCoroutine(ChangeLoadingText());
		StartCoroutine(CreateCloud());
		StartCoroutine(TimeGAP(loadingTime));
	}
	void Update()
	{
		if(downloadComplete)
		{
			// Loads Menu once the status turns true.
			Application.LoadLevel("Menu");
		}
	}
	
	
	IEnumerator TimeGAP(float time)
	{
		yield return new WaitForSeconds(time);
		SetDownloadStatus(true);
	}
	
	
	IEnumerator ChangeLoadingText()
	{
		while(!downloadComplete)
		{		
			yield return new WaitForSeconds(0.4f);
			
			// Cycles every 0.4 seconds through LOADING, then one, two and three dots; any other
			// text restarts at one dot.
			if(loading.text.Equals("LOADING ."))
				loading.text = "LOADING . .";
			else if(loading.text.Equals("LOADING . .")) 
				loading.text = "LOADING . . .";
			else if(loading.text.Equals("LOADING . . .")) 
				loading.text = "LOADING";
			else loading.text = "LOADING .";
		}
	}
	
	
	IEnumerator CreateCloud()
	{
		yield return new WaitForSeconds(cloudGap);
		while(!downloadComplete)
		{			
			// Spawns each cloud at InstanceX, at a random height between minY and maxY, keeping
			// the prefab's z.
			Instantiate(cloud, new Vector3(InstanceX, Random.Range(minY, maxY), cloud.transform.position.z), Quaternion.identity);
			yield return new WaitForSeconds(cloudGap);
		}
	}
	
	/// <summary>
	/// Setting true ends both loops and lets Update change the scene.
	/// </summary>
	public void SetDownloadStatus (bool state) {
		downloadComplete = state;
	}
}
