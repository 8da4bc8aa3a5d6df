/*
 * Plays the honk or click clip once on AS; the source and both clips must be set.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioSource AS;
	public AudioClip CarHonk;
	public AudioClip Click;

	public void PlayCarHonk () {
		AS.PlayOneShot (CarHonk);
	}

	public void PlayClick () {
		AS.PlayOneShot (Click);
	}
}
