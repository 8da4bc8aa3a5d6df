/*
 * Deactivates its object at start half the time, since the integer Random.Range(1, 3) yields 1 or
 * 2.
 */
using UnityEngine;

public class RandomActivate : MonoBehaviour
{
	void Start ()
	{
		int RandomObstacles = Random.Range (1, 3);
		if (RandomObstacles == 1) 
		{
			gameObject.SetActive (false);		
		}
	}
}
