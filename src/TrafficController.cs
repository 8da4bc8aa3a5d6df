using UnityEngine;

public class TrafficController : MonoBehaviour {
	public GameManager GM;
	public GameObject[] AIcars;

	// Each car gets the array that CheckCollision reads and an ID of its own.
	void Awake () {
		for (int i = 0; i < AIcars.Length; i++) {
			AdvancedAiCarScript Car = AIcars [i].GetComponent<AdvancedAiCarScript> ();
			Car.AIcars = AIcars;
			Car.CarID = i + 1;
		}
	}

	// A car is switched off beyond 80 units from the player and on again within them, as in its Start.
	void Update () {
		for (int i = 0; i < AIcars.Length; i++) {
			if (AIcars [i] == null) {
				continue;
			}
			AdvancedAiCarScript Car = AIcars [i].GetComponent<AdvancedAiCarScript> ();
			bool Far = Vector3.Distance (AIcars [i].transform.position, GM.PlayerGameObject.transform.position) > 80;
			if (Car.enabled == Far) {
				Car.DisableCarSwitch (!Far);
			}
		}
	}
}
