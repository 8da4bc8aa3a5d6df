using UnityEngine;

public class PlayerCar : MonoBehaviour {
	public GameManager GM;
	public int CarType;

	// While driving, the walking character is hidden and this car is the player.
	public void SwitchToDrivingMode (bool Driving) {
		GameObject Character = GM.PM.TPC.gameObject;
		Character.SetActive (!Driving);
		GM.PlayerGameObject = Driving ? gameObject : Character;
	}
}
