/*
 * Acts for the player: it switches off the character's animation bools, marks the current building
 * owned and entered, or leaves it.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour {
	public GameManager GM;
	public List<GameObject> PlayerCars = new List<GameObject> ();
	public ThirdPersonCharacter TPC;
	public BuildingScript CurrentBuilding;

	/// <summary>
	/// Only bools that were set appear in parameters, so names never set are left untouched.
	/// </summary>
	public void TurnOffAllAnimations () {
		foreach (AnimatorControllerParameter P in TPC.m_Animator.parameters) {
			if (P.type == AnimatorControllerParameterType.Bool) {
				TPC.m_Animator.SetBool (P.name, false);
			}
		}
	}

	// The player takes control of the current building and goes inside.
	public void AcceptEnterBuilding () {
		// CurrentBuilding must be set before this call; building ID 2 gives Building_2_OwnedBy =
		// 1.
		PlayerPrefs.SetInt ("Building_" + CurrentBuilding.BuildingID + "_OwnedBy", 1);
		GM.IsInsideBuilding = true;
	}

	public void ExitCurrentBuilding () {
		GM.IsInsideBuilding = false;
	}
}
