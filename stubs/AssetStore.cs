// Stand-ins for the Asset Store packages that the scripts use, which are not on this machine:
// NGUI's widgets, QuickLod's LOD switcher, Realistic Car Controller's car controller and camera,
// and Standard Assets' ThirdPersonCharacter. Only the members that the scripts call.
using UnityEngine;

// NGUI: widgets that its renderer draws; fields only.
public class UILabel : MonoBehaviour
{
	public string text;
	public float alpha = 1;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

// Realistic Car Controller: the car with its touch controls, and the camera that follows the car.
public class RCCCarControllerV2 : MonoBehaviour
{
	public GameObject gasPedal, brakePedal, leftArrow, rightArrow, handbrakeGui;
}

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
	public Rigidbody playerRigid;
}

namespace QuickLod
{
	// The level from the distance to the main camera: 0 nearest, -1 beyond the last distance.
	public class LodObjectReplacement : MonoBehaviour
	{
		public float[] Distances = { 40, 60, 90 };
		public int CurrentLodLevel;

		void Update ()
		{
			float D = Vector3.Distance (transform.position, Camera.main.transform.position);
			CurrentLodLevel = System.Array.FindIndex (Distances, L => D < L);
		}
	}
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public Animator m_Animator;
	}
}
