using UnityEngine;

public class WaypointInfo : MonoBehaviour {
	public bool SetManualDirection;
	public float SetDirection;
	// -1000 marks a waypoint with no fixed angle.
	public float AngleToTurn = -1000;

	// The turn from the car's heading to this waypoint's, in -180 to 180 degrees, positive to the left.
	public float CalculateDegrees (Transform Car) {
		float Degrees = Car.eulerAngles.y - transform.eulerAngles.y;
		if (Degrees > 180) {
			Degrees -= 360;
		} else if (Degrees < -180) {
			Degrees += 360;
		}
		return Degrees;
	}
}
