// The scene that Unity would load for these runs: the objects, their scripts and the inspector's
// wiring, in their plainest form. Art and sound are blank placeholders. The tests build it too.
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Linq;
using System.Reflection;

/// <summary>
/// Holds the objects that the jobs and tests inspect. Every Build returns a new, separately wired
/// set.
/// </summary>
public class Scene {
	public GameManager GM;
	public TrafficController TC;
	public AdvancedAiCarScript[] Cars;
	public PopMenu Pop;
	public PooledLabelScript Label;
	public BuildingManager BM;
	public EditorFunctions EF;
	public GameObject[] Buildings;
	public GameObject Obstacle;
	public GameObject Pedestrian;
	public GameObject Waypoint;
	public GameObject[] Obstacles;
	public GameObject[] Props;

	/// <summary>
	/// Creates a named object that holds one script and returns the script. The GameObject
	/// constructor adds its Transform and puts it in the scene list.
	/// </summary>
	static T Make<T> (string Name) where T : Component, new () {
		return new GameObject (Name).AddComponent<T> ();
	}

	/// <summary>
	/// An inactive object gets no Awake, Start or Update from Engine.Run until it is shown.
	/// </summary>
	static GameObject Hidden (string Name) {
		GameObject G = new GameObject (Name);
		G.SetActive (false);
		return G;
	}

	// Cars 1 and 2 drive side by side, 15 units apart; car 3 is 8 units ahead of car 2; car 4 is
	// far from the player, who stands 20 units to the left of car 1.
	public static Scene Build () {
		// Reset must come first: it empties the scene list, coroutines, woken and started sets,
		// time and PlayerPrefs. Without it, objects from an earlier Build would keep getting
		// frames.
		Engine.Reset ();
		Scene S = new Scene ();
		GameManager GM = S.GM = Make<GameManager> ("GameManager");
		GM.PM = Make<PlayerManager> ("PlayerManager");
		GM.PM.GM = GM;
		GM.SM = Make<SoundManager> ("SoundManager");
		GM.SM.AS = GM.SM.gameObject.AddComponent<AudioSource> ();
		GM.SM.CarHonk = new AudioClip { name = "CarHonk" };
		GM.SM.Click = new AudioClip { name = "Click" };
		GM.TUT = Make<TutorialScript> ("Tutorial");
		GM.WeaponMenu = Hidden ("WeaponMenu");
		GM.ShopMenu = Hidden ("ShopMenu");
		GM.ShopMenuTab_1 = Hidden ("ShopMenuTab_1");
		GM.ShopMenuTab_2 = Hidden ("ShopMenuTab_2");
		GM.Mission_StealCar = Hidden ("Mission_StealCar");
		GM.Mission_Package = Hidden ("Mission_Package");
		GM.Mission_Shootout = Hidden ("Mission_Shootout");

		// Animator.parameters lists only the bools that were set. Setting Idle and Walk here makes
		// them visible to TurnOffAllAnimations, and NewPopMenuShowsADialog expects them reversed.
		ThirdPersonCharacter TPC = GM.PM.TPC = Make<ThirdPersonCharacter> ("ThirdPersonController");
		TPC.m_Animator = TPC.gameObject.AddComponent<Animator> ();
		TPC.m_Animator.SetBool ("Idle", false);
		TPC.m_Animator.SetBool ("Walk", true);
		// The player starts 20 units left of car 1, and about 201 units from car 4: the square
		// root of 20² + 200².
		TPC.transform.position = new Vector3 (-20, 0, 0);
		GM.PlayerGameObject = TPC.gameObject;

		// The jacked car is expected to share these touch control objects.
		RCCCarControllerV2 Controls = Make<RCCCarControllerV2> ("PlayerCar");
		Controls.gasPedal = new GameObject ("GasPedal");
		Controls.brakePedal = new GameObject ("BrakePedal");
		Controls.leftArrow = new GameObject ("LeftArrow");
		Controls.rightArrow = new GameObject ("RightArrow");
		Controls.handbrakeGui = new GameObject ("Handbrake");
		GM.PlayerCar = Controls.gameObject;

		GM.GameCamera = Make<RCCCarCamera> ("Camera");
		// The MainCamera tag lets Camera.main find this camera, which QuickLod's Update calls.
		GM.GameCamera.gameObject.tag = "MainCamera";
		GM.GameCamera.gameObject.AddComponent<Camera> ();
		GM.GameCamera.transform.position = new Vector3 (-20, 5, -10);

		// Resources.Add takes each prefab out of the scene, so prefabs get no frames. CarType 1
		// and 2 match Cars/Car_1 and Cars/Car_2.
		for (int N = 1; N <= 2; N++) {
			GameObject Prefab = new GameObject ("Car_" + N);
			Prefab.AddComponent<PlayerCar> ();
			Prefab.AddComponent<RCCCarControllerV2> ();
			Prefab.AddComponent<Rigidbody> ();
			Resources.Add ("Cars/Car_" + N, Prefab);
		}

		S.TC = Make<TrafficController> ("TrafficController");
		S.TC.GM = GM;
		// Cars 1 and 2 are 15 apart on x, car 3 is 8 ahead of car 2 on z, and car 4 is at z 200.
		Vector3[] At = { new Vector3 (0, 0, 0), new Vector3 (15, 0, 0), new Vector3 (15, 0, 8), new Vector3 (0, 0, 200) };
		S.Cars = At.Select ((P, i) => {
			AdvancedAiCarScript Car = Make<AdvancedAiCarScript> ("AiCar_" + (i + 1));
			Car.GM = GM;
			Car.TC = S.TC;
			Car.CarType = i % 2 + 1;
			Car.transform.position = P;
			Car.gameObject.AddComponent<Rigidbody> ();
			Car.gameObject.AddComponent<QuickLod.LodObjectReplacement> ();
			Car.EngineSmokeParticles = new GameObject ("EngineSmoke");
			return Car;
		}).ToArray ();
		// This must be set before the first frame, when TrafficController's Awake hands the array
		// and IDs 1 to 4 to the cars.
		S.TC.AIcars = S.Cars.Select (C => C.gameObject).ToArray ();

		// The dialog's four layouts: labels on the texts, textures on the images.
		S.Pop = Make<PopMenu> ("PopMenu");
		S.Pop.GM = GM;
		// Each public GameObject field named Layout_ gets a new object. Names ending in _txt get a
		// UILabel and names ending in _Image get a UITexture. Fields of other types are skipped
		// here.
		foreach (FieldInfo F in typeof (PopMenu).GetFields ().Where (F => F.Name.StartsWith ("Layout_") && F.FieldType == typeof (GameObject))) {
			GameObject G = new GameObject (F.Name);
			if (F.Name.EndsWith ("_txt")) {
				G.AddComponent<UILabel> ();
			}
			if (F.Name.EndsWith ("_Image")) {
				G.AddComponent<UITexture> ();
			}
			F.SetValue (S.Pop, G);
		}
		// This must follow the loop, which creates the buttons these labels sit on.
		S.Pop.Layout_2_DeclineText = S.Pop.Layout_2_DeclineButton.AddComponent<UILabel> ();
		S.Pop.Layout_2_AcceptText = S.Pop.Layout_2_AcceptButton.AddComponent<UILabel> ();
		S.Pop.gameObject.SetActive (false);

		// The label starts active and enabled; it is expected to fade into its pool within 67
		// frames.
		S.Label = Make<PooledLabelScript> ("PooledLabel");
		S.Label.GM = GM;
		S.Label.gameObject.AddComponent<UILabel> ();
		S.Label.DollarsIcon = new GameObject ("DollarsIcon");

		// The tools' AllBuildings is expected to equal this array in this order.
		S.Buildings = Enumerable.Range (1, 3).Select (i => {
			GameObject B = Make<BuildingScript> ("Building_" + i).gameObject;
			B.tag = "Building";
			return B;
		}).ToArray ();
		S.BM = Make<BuildingManager> ("BuildingManager");
		S.EF = Make<EditorFunctions> ("EditorFunctions");
		S.EF.BM = S.BM;

		// The lamp post has no scripts and no tag, so it serves as a plain obstacle.
		S.Obstacle = new GameObject ("LampPost");
		S.Pedestrian = Make<AiPedestrianScript> ("Pedestrian").gameObject;
		S.Pedestrian.tag = "AiPedestrian";
		S.Pedestrian.AddComponent<Animator> ();
		S.Waypoint = Make<WaypointInfo> ("Waypoint").gameObject;
		// The tag and the Collider are what the cars' trigger message carries.
		S.Waypoint.tag = "AiCarWaypoints";
		S.Waypoint.AddComponent<Collider> ();
		// RandomPlacementHidesAboutHalfAndTurnsPropsByWholeDegrees shows these scripts act within
		// the first frame.
		S.Obstacles = Enumerable.Range (1, 20).Select (i => Make<RandomActivate> ("Obstacle_" + i).gameObject).ToArray ();
		S.Props = Enumerable.Range (1, 5).Select (i => Make<RandomStartYRotation> ("Prop_" + i).gameObject).ToArray ();
		return S;
	}
}
