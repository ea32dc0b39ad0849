using UnityEngine;

public class DragObject : MonoBehaviour
{
	public WizardSceneManager Script;						// handle to the scene manager script
	
	void Start ()
	{	
		Script = GameObject.Find("SceneManager").GetComponent<WizardSceneManager>();
	}

	void OnMouseDown ()
	{	
		// Only one object can be picked up at a time, and none while the manager is moving
		// objects.
		if (!Script.InTransition && Script.PrimaryObject == null)	// ready to drag
		{
			Script.PrimaryObject = gameObject;						// set primary object
			Script.PrimaryObjectPosition = transform.position;		// capture original position
		}
	}
	
	void OnMouseDrag ()
	{	
		if (!Script.InTransition && Script.PrimaryObject != null)	// currently dragging
		{	
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// z is kept so the dragged object stays on its own depth layer.
			transform.position = new Vector3(mousePos.x, mousePos.y, transform.position.z); // new location
		}	
	}
	
	void OnMouseUp ()
	{	
		if (!Script.InTransition && Script.PrimaryObject != null)	// currently dragging
		{	
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Dropping where the ray hits nothing within 200 units changes nothing, so the object
			// stays where it was released.
			if (Physics.Raycast (ray, out hit, 200))
			{
				if (hit.collider.gameObject.tag == gameObject.tag)	// dropped on a matching object
				{
					Script.SecondaryObject = hit.collider.gameObject;	// set secondary object
					Script.SecondaryObjectPosition = hit.collider.transform.position;	// set secondary's position 
				}
				else	// something else, go back and tell the scene manager we are not dragging
				{
					// An unmatched drop sets primary as its own target, so the manager returns it
					// to its start position.
					Script.SecondaryObject = Script.PrimaryObject;		// send back to primary object (will resent it back)
					Script.SecondaryObjectPosition = Script.PrimaryObjectPosition;		// send back to primary object position
				}
				
				// Hands control to the scene manager; further drags are ignored until it clears
				// the flag.
				Script.InTransition = true;	// scene manager has something to do now

			}
		}	
	}
}
