/*
 * Places the object a set distance in from the left or right screen edge, then pushes it upward
 * each physics step.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {
	public float Distance;
	public Vector3 nowVelocity;
	public bool Left;
	public float massCrate = 1f;
	
	// Use this for initialization
	void Start () {
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		Vector3 basePoint = transform.position;
		if (Left)
		{
			basePoint.x = pos.x + Distance;
		}
		else 
		{
			basePoint.x = pos2.x - Distance;
		}
		transform.position = basePoint;
	}
	
	void FixedUpdate () {
		if(rigidbody.isKinematic)
			return;
		
		// Cancels the body's own gravity and adds lift for `massCrate`; with mass 1 and massCrate
		// 1 the net pull is upward at g.
		rigidbody.AddForce(-Physics.gravity * (rigidbody.mass + massCrate));
		nowVelocity = rigidbody.velocity;
	}
}
