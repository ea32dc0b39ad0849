using UnityEngine;

/// <summary>
/// Holds a body up by pushing against gravity.
/// </summary>
public class KitePrefab : MonoBehaviour {

	public Vector3 nowVelocity;

	public float massCrate = 1f;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void FixedUpdate()
	{
		if (rigidbody.isKinematic) return;
		// The upward push is 1.3 times the weight of the rigidbody plus the crate. With massCrate
		// 0 the body rises at 0.3 g.
		rigidbody.AddForce(-Physics.gravity * (rigidbody.mass + massCrate)*1.3f);

		nowVelocity = rigidbody.velocity;

	}
}
