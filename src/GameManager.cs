/*
 * Holds the shared game state and the actions that dialogs and missions call: the pause, building
 * and tutorial flags, the player object, and the menu and mission objects. The menu and mission
 * methods only switch objects on or off. BuyCar writes a Car_N_Owned key of 1. ShootOutFailed
 * clears the takeover flag and asks PlayerManager to leave the building, so IsInsideBuilding ends
 * up false. Nothing in this class sets Paused back to false.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public GameObject PlayerGameObject;
	public GameObject PlayerCar;
	public RCCCarCamera GameCamera;
	public PlayerManager PM;
	public SoundManager SM;
	public TutorialScript TUT;
	public GameObject WeaponMenu;
	public GameObject ShopMenu;
	public GameObject ShopMenuTab_1;
	public GameObject ShopMenuTab_2;
	public GameObject Mission_StealCar;
	public GameObject Mission_Package;
	public GameObject Mission_Shootout;
	public bool Paused;
	public bool IsInsideBuilding;
	public bool Tutorial;
	public bool BuildingTakeOver;
	public string BundleIndentifier;

	public void PauseGame () {
		Paused = true;
	}

	public void ShowWeaponMenu () {
		WeaponMenu.SetActive (true);
	}

	public void ShowShopMenuTab_1 () {
		ShopMenu.SetActive (true);
		ShopMenuTab_1.SetActive (true);
		ShopMenuTab_2.SetActive (false);
	}

	public void ShowShopMenuTab_2 () {
		ShopMenu.SetActive (true);
		ShopMenuTab_1.SetActive (false);
		ShopMenuTab_2.SetActive (true);
	}

	public void AcceptMission_StealCar () {
		Mission_StealCar.SetActive (true);
	}

	public void AcceptMission_Package () {
		Mission_Package.SetActive (true);
	}

	// The shootout takes place inside the building.
	public void AcceptMission_Shootout () {
		IsInsideBuilding = true;
		Mission_Shootout.SetActive (true);
	}

	public void ShootOutFailed () {
		Mission_Shootout.SetActive (false);
		BuildingTakeOver = false;
		PM.ExitCurrentBuilding ();
	}

	/// <summary>
	/// For example, BuyCar(7) sets Car_7_Owned to 1.
	/// </summary>
	public void BuyCar (int CarNumber) {
		PlayerPrefs.SetInt ("Car_" + CarNumber + "_Owned", 1);
	}
}
