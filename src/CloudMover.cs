using UnityEngine;

public class CloudMover : MonoBehaviour {


	public float speed = 2f;	
	// Update is called once per frame
	void Update ()
	{
		// Moves along world x only, in units per second; a negative speed drifts the cloud left.
		transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
	}
}
