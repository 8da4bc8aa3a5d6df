/*
 * Tracks tutorial progress; NextStep moves AtTutorialStep on by one, for example from 8 to 9.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {
	public bool GangstersKilled;
	public int AtTutorialStep;

	public void NextStep () {
		AtTutorialStep++;
	}
}
