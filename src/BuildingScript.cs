/*
 * A building's ID forms its Building_ID_ PlayerPrefs keys.
 */
using UnityEngine;

public class BuildingScript : MonoBehaviour {
	public int BuildingID;
}
