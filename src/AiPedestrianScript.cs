/*
 * Marks a pedestrian as dead or idle and mirrors that state into its Animator bools.
 */
using UnityEngine;

public class AiPedestrianScript : MonoBehaviour {
	public bool Dead;

	public void DeathFunction () {
		Dead = true;
		GetComponent<Animator> ().SetBool ("Dead", true);
	}

	// The pedestrian stops for good.
	public void SetIdleForever () {
		GetComponent<Animator> ().SetBool ("Idle", true);
		enabled = false;
	}
}
