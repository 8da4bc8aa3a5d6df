/*
 * Drives an AI traffic car by moving its transform in FixedUpdate. It travels forward at MaxSpeed
 * unless a coroutine scan, run every 0.7–1.1 seconds, finds another enabled AI car, the player or
 * a player car close ahead. Waypoint triggers set turning_degree, and the car then turns one
 * degree per processed step. Hitting most objects starts a half-second countdown to Crashed, which
 * stops all movement. ResetCar and ResetPosition restore the car when it is switched off far from
 * the player. ReplaceWithDrivableCar spawns a drivable copy at the car's pose and takes this car
 * out of traffic.
 */
using UnityEngine;
using System.Collections;

public class AdvancedAiCarScript : MonoBehaviour {
	public GameManager GM;
	public TrafficController TC;
	public int CarType = 1;
	public int CarID = 1;

	[HideInInspector]
	public bool Turning;
	[HideInInspector]
	public float TurnedAmmount;
	[HideInInspector]
	public Vector3 tmp;
	[HideInInspector]
	public float dirNum;

	public float CurrentSpeed;
	public float Speed = 5;
	public bool Parked;
	public float TurnSpeed = 45;
	public float MaxSpeed = 5;
	public bool Crashed;
	public GameObject EngineSmokeParticles;
	public GameObject ColliderHolder;
	[HideInInspector]
	public GameObject[] AIcars;
	[HideInInspector]
	public Rigidbody RB;
	[HideInInspector]
	public GameObject ReplacedCar;
	private bool Pause;
	private bool CollisionDetected;
	private Vector3 OriginalStartPosition;
	private Vector3 OriginalStartRotation;
	private int TimesSwitched;
	private int FrameSkipTimer;
	private int FrameSkipping;
	private float AddRandomnessToTimer;
	private float TakeWPTimer;
	private float distim;
	private bool GoingToCrash;
	private float GoingToCrashTimer;

	[HideInInspector]
	public QuickLod.LodObjectReplacement LOD;

	public bool TakeWP = true;

	public bool TurnLeft;
	public bool TurnRight;

	//=========================================================================================================
	//Turn the specified degrees.
	public float turning_degree = 90;
	/// <summary>
	/// Degrees rotated per processed physics step while turning; turning_degree moves toward zero
	/// by this amount.
	/// </summary>
	float degree_each=1;
	/// <summary>
	/// Counts waypoint trigger entries; only every second entry is acted on.
	/// </summary>
	int WpTaken;
	GameObject LastCollidedWith;
	//=========================================================================================================

	public void Awake () {
		LOD = GetComponent < QuickLod.LodObjectReplacement > ();
		RB = GetComponent < Rigidbody > ();
		EngineSmokeParticles.SetActive (false);
	}

	void Start () {
		OriginalStartPosition = transform.position;
		OriginalStartRotation = transform.eulerAngles;
		EngineSmokeParticles.SetActive (false);
		// Cars that start more than 80 units from the player begin disabled.
		if (Vector3.Distance (transform.position, GM.PlayerGameObject.transform.position) > 80) {
			DisableCarSwitch (false);
		}
		AddRandomnessToTimer = Random.Range (0.7f, 1.1f);
		// Pins the car to a fixed height of 0.54.
		transform.position = new Vector3 (transform.position.x, 0.54f, transform.position.z);
	}

	/// <summary>
	/// Enables or disables this component. When disabling, the car is reset to its start pose if
	/// the player is more than 30 units from that start point.
	/// </summary>
	public void DisableCarSwitch (bool BOOL) {
		this.enabled = BOOL;
		if (BOOL == false) {
			TimesSwitched++;
			if (Vector3.Distance (GM.PlayerGameObject.transform.position, OriginalStartPosition) > 30) {
				ResetCar ();
				ResetPosition ();
			}
		}
	}

	public void ReplaceWithDrivableCar () {
		// The prefab path is built from CarType, so CarType 3 loads "Cars/Car_3".
		GameObject tmp = (GameObject)Instantiate (Resources.Load ("Cars/Car_" + CarType, typeof(GameObject)));
		tmp.transform.position = this.GetComponent < Transform > ().position;
		tmp.transform.eulerAngles = this.GetComponent < Transform > ().eulerAngles;
			
		tmp.transform.position = new Vector3 (tmp.transform.position.x, 1, tmp.transform.position.z);

		tmp.GetComponent < PlayerCar > ().GM = GM;
		tmp.GetComponent < PlayerCar > ().CarType = CarType;

		tmp.GetComponent < PlayerCar > ().SwitchToDrivingMode (true);
		ReplacedCar = tmp;

		GM.GameCamera.playerCar = tmp.GetComponent < Transform > ();
		GM.GameCamera.playerRigid = tmp.GetComponent < Rigidbody > ();

		GM.PM.PlayerCars.Add (tmp);
        
		// Copies the control references from the current player car's controller, then leaves the
		// new car's controller disabled.
		RCCCarControllerV2 RCC_TMP = tmp.GetComponent < RCCCarControllerV2 > ();
		RCCCarControllerV2 RCC_GM = GM.PlayerCar.GetComponent < RCCCarControllerV2 > ();
		RCC_TMP.gasPedal = RCC_GM.gasPedal;
		RCC_TMP.brakePedal = RCC_GM.brakePedal;
		RCC_TMP.leftArrow = RCC_GM.leftArrow;
		RCC_TMP.rightArrow = RCC_GM.rightArrow;
		RCC_TMP.handbrakeGui = RCC_GM.handbrakeGui;
		RCC_TMP.enabled = false;

		// Keeps at most two spawned player cars: adding a third destroys the oldest.
		if (GM.PM.PlayerCars.Count >= 3) {
			Destroy (GM.PM.PlayerCars [0]);
			GM.PM.PlayerCars.RemoveAt (0);
		}

		// This may already reset the car and move it back to its start point before it is marked
		// crashed below. A moving car is then dropped 100 units down and kept, while a parked car
		// is destroyed.
		DisableCarSwitch (false);

		Crashed = true;
		if (Parked == false) {
			transform.Translate (Vector3.down * 100);
		} else {
			Destroy (gameObject);
		}
		this.enabled = false;

	}

	void FixedUpdate () {
		// At LOD level -1, the car switches itself off beyond 81 units from the player.
		if (LOD.CurrentLodLevel == -1) {
			if (Vector3.Distance (transform.position, GM.PlayerGameObject.transform.position) > 81) {
				this.enabled = false;
			}
		}
		if (GM.Paused == false && GM.IsInsideBuilding == false) {
			// A collision sets GoingToCrash; Crashed is only set once 0.5 s have passed.
			if(GoingToCrash == true){
				GoingToCrashTimer += Time.deltaTime;
				if(GoingToCrashTimer > 0.5f){
					GoingToCrash = false;
					GoingToCrashTimer = 0;
					Crashed = true;
				}
			}
			if (Crashed == false) {
				FrameSkipTimer++;
			
				// At LOD 2 or higher, FrameSkipping is 3, so the body runs when the counter passes
				// 3, once every four steps. Translate still uses one step's deltaTime, so those
				// cars cover a quarter of the distance per second.
				if (FrameSkipTimer > FrameSkipping) {
					FrameSkipTimer = 0;
					if (LOD.CurrentLodLevel >= 2) {
						FrameSkipping = 3;
					} else {
						FrameSkipping = 0;
					}
				
					// Only LOD 0 cars get simulated physics; all others are kinematic.
					if (LOD.CurrentLodLevel == 0) {
						RB.isKinematic = false;
					} else {
						RB.isKinematic = true;
					}
					distim += Time.deltaTime;
				
					// distim grows only on processed steps, so the randomized scan interval
					// stretches for frame-skipping cars.
					if (distim > AddRandomnessToTimer) {
						distim = 0;
						StartCoroutine (CheckCollision ());
					}
				
					if (CollisionDetected == false) {
						CurrentSpeed = MaxSpeed;
						transform.Translate (Vector3.forward * (CurrentSpeed * Time.deltaTime));

						// A left turn expects a positive turning_degree and counts it down; a
						// right turn expects a negative one and counts it up. For example, 90
						// gives 90 steps of one degree each. On finishing, both flags clear and
						// turning_degree is set to 1.
						if (TurnLeft && turning_degree >= 0f) {
							transform.Rotate (0, degree_each * -1, 0);
							turning_degree = turning_degree - degree_each;
							if (turning_degree <= 0f) {
								TurnLeft = false;
								TurnRight = false;
								turning_degree = 1f;
							}
						} else if (TurnRight && turning_degree <= 0f) {
							transform.Rotate (0, degree_each, 0);
							turning_degree = turning_degree + degree_each;
							if (turning_degree >= 0f) {
								TurnLeft = false;
								TurnRight = false;
								turning_degree = 1f;
							}
						}
					}
				}
			}

		}
	}
	/// <summary>
	/// Spreads the scan across frames by yielding after each AI car, after the player check and
	/// after each player car. Something counts as ahead when the dot product with forward is above
	/// 0.7 and it is closer than 10 units. A hit sets CollisionDetected at once, and the flag is
	/// cleared only at the end if nothing was found.
	/// </summary>
	IEnumerator CheckCollision () {
		bool FoundCollision = false;
		for (int i = 0; i < AIcars.Length; i++) {
			// Skips empty slots, disabled cars and itself, matched by CarID. Every non-null entry
			// must carry this component.
			if (AIcars [i] != null && AIcars [i].GetComponent < AdvancedAiCarScript > ().enabled == true && CarID != AIcars [i].GetComponent < AdvancedAiCarScript > ().CarID) {
				Vector3 ToCar = (AIcars [i].transform.position - transform.position).normalized;
				float CarDot = Vector3.Dot (ToCar, transform.forward);
			
				if (CarDot > 0.7f && Vector3.Distance (transform.position, AIcars [i].transform.position) < 10) {
					FoundCollision = true;
					CollisionDetected = true;
					break;
				}
			}
			yield return null;
		}
    
        
        Vector3 ToPlayer = (GM.PlayerGameObject.transform.position - transform.position).normalized;
		float PlayerDot = Vector3.Dot (ToPlayer, transform.forward);
		if (PlayerDot > 0.7f && Vector3.Distance (transform.position, GM.PlayerGameObject.transform.position) < 10) {
			FoundCollision = true;
			CollisionDetected = true;
		}
		yield return null;

		for (int i = 0; i < GM.PM.PlayerCars.Count; i++) {
			Vector3 ToPlayerCar = (GM.PM.PlayerCars [i].transform.position - transform.position).normalized;
			float PlayerCarDot = Vector3.Dot (ToPlayerCar, transform.forward);

			if (PlayerCarDot > 0.7f && Vector3.Distance (transform.position, GM.PM.PlayerCars [i].transform.position) < 10) {
				FoundCollision = true;
				CollisionDetected = true;
				break;
			}
			yield return null;
		}
    
		if (FoundCollision == false) {
			CollisionDetected = false;
		}
    
	}

	public void ResetCar () {
		EngineSmokeParticles.SetActive (false);
		Turning = false;
		TurnedAmmount = 0;
		TakeWP = true;
		TakeWPTimer = 0;
		distim = 0;
		CollisionDetected = false;

		Crashed = false;
		GoingToCrash = false;
		GoingToCrashTimer = 0;
	}

	public void ResetPosition () {
		transform.position = OriginalStartPosition;
		transform.eulerAngles = OriginalStartRotation;
		// The integer overload of Random.Range excludes its maximum, so the offset is 0 to 49
		// units forward.
		transform.Translate (Vector3.forward * Random.Range (0, 50));
	}

	void OnCollisionEnter (Collision other) {
		// Collisions with any object except these three names start the crash sequence. The push
		// is Speed * 300 along forward, so a Speed of 5 gives 1500.
		if (other.gameObject.name != "ThirdPersonController" && other.gameObject.name != "ground" && other.gameObject.name != "Road" && Crashed == false) {
			if (Parked == false) {
				GM.SM.PlayCarHonk ();
			}
			GoingToCrash = true;
			EngineSmokeParticles.SetActive (true);
			RB.AddForce (transform.forward * Speed * 300);
		}

		// Crashed is still false during the first hit, so that hit kills the pedestrian; later
		// hits only make it idle.
		if (other.gameObject.tag == "AiPedestrian") {
			AiPedestrianScript APS = other.gameObject.GetComponent <AiPedestrianScript> ();
			if (APS.Dead == false) {
				if (Crashed == false) {
					APS.DeathFunction ();
				} else {
					APS.SetIdleForever ();
				}
			}
		}
	}

	void OnTriggerExit (Collider other) {
			if (other.gameObject.name == "WP") {
				TakeWP = true;
			}
	}

	//=========================================================================================================
	// on trigger enter with the waypoints
	//=========================================================================================================
	void OnTriggerEnter(Collider other){
		// LastCollidedWith stops the same waypoint from being handled twice in a row. An
		// AngleToTurn of -1000 means the angle is computed from the car's transform. A positive
		// angle turns left; zero or negative turns right.
		if (other.tag == "AiCarWaypoints" && other.gameObject != LastCollidedWith) {
			WpTaken++;
			if (WpTaken >= 2) {	
				LastCollidedWith = other.gameObject;
				WpTaken = 0;
				WaypointInfo WPInfo = other.GetComponent<WaypointInfo>();
				if (WPInfo.SetManualDirection == true) {
					transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, WPInfo.SetDirection, transform.localEulerAngles.z);
				} else {
					if (WPInfo.AngleToTurn != -1000) {
						turning_degree = WPInfo.AngleToTurn;
					} else {
						turning_degree = WPInfo.CalculateDegrees (this.transform);
					}

					if (turning_degree > 0f) {
						TurnLeft = true;
					} else {
						TurnRight = true;
					}
				}
			}
		}

	}
	//=========================================================================================================
}
