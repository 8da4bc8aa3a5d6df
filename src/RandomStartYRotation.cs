using UnityEngine;

public class RandomStartYRotation : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		// Adds a whole-degree turn of 0 to 359 on top of the placed rotation.
		transform.Rotate(0, Random.Range(0, 360), 0);
	}

}
