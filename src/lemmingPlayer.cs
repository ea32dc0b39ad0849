using UnityEngine;
using System.Collections;

public class lemmingPlayer : MonoBehaviour 
{
	public Texture2D[] framSteps; // step0, step1, step2, jump ...
	public float frameRate = 0.2f;
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(WalkAnim(frameRate));
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	

	void OnCollisionEnter(Collision collision)
	{

	}
	
	IEnumerator WalkAnim(float rate) 
	{
		int step = 0;
		while(true) 
		{
			// An empty framSteps array fails here on the first frame.
			renderer.material.mainTexture = framSteps[step];
			// The step wraps around, so with four frames it cycles 0, 1, 2, 3, 0.
			step =(++step)%framSteps.Length;
			yield return new WaitForSeconds(rate);
		}
	}
}
