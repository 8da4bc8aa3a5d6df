/*
 * Holds the building objects; the editor tools fill this array in scene order.
 */
using UnityEngine;

public class BuildingManager : MonoBehaviour {
	public GameObject[] AllBuildings;
}
