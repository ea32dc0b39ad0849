/*
 * Scrolls a row of cliff transforms sideways each frame and removes the front one once it passes x
 * = -2. It ends the game through the main camera once the lemming falls below y = -2. AddCliff
 * appends a new cliff after the last one, up to three in total. The new cliff starts one unit low
 * and is eased up to the last cliff's height. The scroll speed rises in steps as more cliffs are
 * added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CliffRoute : MonoBehaviour {

	public GameObject lemming;
	public GameObject[] cliffPrefab;
	public List<Transform> cliffs;
	public int cnt;
	public float speed = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Assumes `cliffs` is never empty. The early return skips movement for the frame in which
		// a cliff is removed.
		if(cliffs[0].position.x < -2f)
		{
			Destroy(cliffs[0].gameObject);
			cliffs.RemoveAt(0);
			return;
		}
			
		for(int i=0; i<cliffs.Count; i++)
		{
			// `speed` starts at +1, but AddCliff sets it negative, so cliffs then move toward
			// smaller x.
			cliffs[i].position = new Vector3(cliffs[i].position.x + speed * Time.deltaTime,
											cliffs[i].position.y,
											cliffs[i].position.z);
		}
		
		if(lemming.transform.position.y < - 2f)
		{
			// This runs on every frame while the lemming stays below -2, so GameOver is sent
			// repeatedly.
			Camera.main.SendMessage("GameOver");
		}
	}
	
	public void AddCliff()
	{
		// Adding is refused once three cliffs exist, so at most three are kept.
		if (cliffs.Count > 2)
			return;
		
		// `cnt` cycles through the prefabs; with 2 prefabs, cliffs alternate between prefab 0 and
		// prefab 1.
		GameObject cliff = Instantiate(cliffPrefab[cnt % cliffPrefab.Length], Vector3.zero, Quaternion.Euler(270, 0, 0)) as GameObject;
		
		// Placed 1.2 units right of the last cliff and 1 unit below it. PushCliff then raises it
		// to the last cliff's height.
		cliff.transform.position = new Vector3(cliffs[cliffs.Count-1].position.x + 1.2f,
												cliffs[cliffs.Count-1].position.y - 1f,
												cliffs[cliffs.Count-1].position.z);
		
		StartCoroutine(PushCliff(cliff.transform, cliffs[cliffs.Count-1].position.y, 0.3f));
		
		cliff.transform.parent = this.transform;
		cliffs.Add(cliff.transform);
		
		cnt++;

		// cnt 1 to 3 gives -0.08, cnt 4 to 7 gives -0.12, and cnt 8 or more gives -0.15.
		if(cnt < 4)
			speed = -0.08f;
		else if(cnt < 8)
			speed = -0.12f;
		else
			speed = -0.15f;
	}
	
	IEnumerator PushCliff(Transform tr, float posY, float delay)
	{
		float t = 0;
		Vector3 tarPos = new Vector3(tr.position.x, posY, tr.position.z);
		
		// Keeps easing until the cliff is within one frame's deltaTime of the target height and at
		// least `delay` seconds have passed.
		while( Mathf.Abs(tr.position.y - posY) > Time.deltaTime || t < delay)
		{
			tarPos = new Vector3(tr.position.x, posY, tr.position.z);
			tr.position = Vector3.Lerp(tr.position, tarPos, Time.deltaTime * 3);
			t += Time.deltaTime;
			
			yield return null;
		}
		tr.position = tarPos;
		
		if(t < delay)
			yield return new WaitForSeconds(delay - t);
	}
}
