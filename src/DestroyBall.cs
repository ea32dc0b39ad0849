using UnityEngine;

/// <summary>
/// Added by BallonController.MoveBallon to the balloon it took: removes that balloon and clears
/// Common.dragFlag so the next one can be taken.
/// </summary>
public class DestroyBall : MonoBehaviour
{
	public GameObject clicked;

	void Start ()
	{
		Common.dragFlag = false;
		Destroy(clicked);
	}
}
