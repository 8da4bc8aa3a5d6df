/*
 * Checks each job through the shared frame loop. xUnit makes a new instance for each test, so each
 * test gets a fresh Scene from the field below. Tests drive the scene with Engine.Run, SendMessage
 * and direct calls. The expected numbers follow from the 0.02 s frame, the scene's positions and
 * the camera's projection. Scene.Build resets static state, so tests must not overlap.
 */
using UnityEngine;
using System.Linq;
using Xunit;

// The scene and the engine's frame loop are shared, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// One short test a job, on the example's scene, through the stand-in's frame loop.
public class JobTests {
	/// <summary>
	/// Build's reset also clears any PlayerPrefs written by an earlier test.
	/// </summary>
	readonly Scene S = Scene.Build ();

	[Fact]
	public void TrafficCarDrivesForwardAtMaxSpeed () {
		// 50 frames of 0.02 s make 1 s, so 5 units along z means 5 units a second, straight ahead.
		Engine.Run (50);
		Assert.Equal (5, S.Cars [0].transform.position.z, 0.01);
		Assert.Equal (0, S.Cars [0].transform.position.x, 0.01);
	}

	[Fact]
	public void CarTurnsAtWaypoint () {
		S.Waypoint.GetComponent<WaypointInfo> ().AngleToTurn = 90;
		// One frame runs Awake and Start before the trigger, which is then sent twice.
		Engine.Run (1);
		Enter (S.Cars [0], S.Waypoint);
		Enter (S.Cars [0], S.Waypoint);
		Engine.Run (45);
		// Headings wrap into 0 to 360: 315 after 45 frames on the way down from 0, and 270 after
		// 50 more.
		Assert.Equal (315, S.Cars [0].transform.eulerAngles.y, 0.01);
		Engine.Run (50);
		Assert.Equal (270, S.Cars [0].transform.eulerAngles.y, 0.01);
	}

	[Fact]
	public void CarStopsBehindCarAheadAndDrivesOnOnceItHasGone () {
		// Car 3 starts 8 units ahead of car 2. After 60 frames car 2 must be standing still: 10
		// more frames leave its z exactly equal. Within the next 60 frames it must have moved more
		// than 0.5.
		Engine.Run (60);
		float Stopped = S.Cars [1].transform.position.z;
		Engine.Run (10);
		Assert.Equal (Stopped, S.Cars [1].transform.position.z);
		Engine.Run (60);
		Assert.True (S.Cars [1].transform.position.z > Stopped + 0.5f);
	}

	[Fact]
	public void CarThatHitsAnObstacleCrashes () {
		Engine.Run (1);
		S.Cars [0].gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Obstacle));
		Assert.True (S.Cars [0].EngineSmokeParticles.activeSelf);
		Assert.Equal (30, S.Cars [0].RB.velocity.z, 0.01);
		// Crashed must still be false 24 frames after the hit and true 26 frames after it. Once
		// crashed, 10 more frames must not change z.
		Engine.Run (24);
		Assert.False (S.Cars [0].Crashed);
		Engine.Run (2);
		Assert.True (S.Cars [0].Crashed);
		float At = S.Cars [0].transform.position.z;
		Engine.Run (10);
		Assert.Equal (At, S.Cars [0].transform.position.z);
		S.Cars [1].gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Pedestrian));
		Assert.True (S.Pedestrian.GetComponent<AiPedestrianScript> ().Dead);
	}

	[Fact]
	public void FarCarIsSwitchedOffAndOnAgainWhenThePlayerComesNear () {
		// Car 4 is about 201 units from the player, over 80, so the first frame switches it off.
		// Moving the player 10 units to its left switches it on the next frame, and moving the
		// player back switches it off again.
		AdvancedAiCarScript Far = S.Cars [3];
		Engine.Run (1);
		Assert.False (Far.enabled);
		S.GM.PlayerGameObject.transform.position = Far.transform.position - new Vector3 (10, 0, 0);
		Engine.Run (1);
		Assert.True (Far.enabled);
		S.GM.PlayerGameObject.transform.position = new Vector3 (-20, 0, 0);
		Engine.Run (1);
		Assert.False (Far.enabled);
	}

	[Fact]
	public void ReplaceWithDrivableCarGivesThePlayerADrivableCar () {
		// Ten frames let the AI car run before it is replaced.
		Engine.Run (10);
		S.Cars [0].ReplaceWithDrivableCar ();
		GameObject Car = S.Cars [0].ReplacedCar;
		Assert.Same (Car, S.GM.PlayerGameObject);
		Assert.Same (Car.transform, S.GM.GameCamera.playerCar);
		Assert.False (S.GM.PM.TPC.gameObject.activeSelf);
		RCCCarControllerV2 Controls = Car.GetComponent<RCCCarControllerV2> ();
		// The new car shares GM.PlayerCar's touch control objects, and its controller starts
		// disabled. The AI car ends below y -90.
		Assert.Same (S.GM.PlayerCar.GetComponent<RCCCarControllerV2> ().handbrakeGui, Controls.handbrakeGui);
		Assert.False (Controls.enabled);
		Assert.True (S.Cars [0].transform.position.y < -90);
	}

	[Fact]
	public void NewPopMenuShowsADialog () {
		// A second dialog replaces the first: only layout 1 stays shown, with the new text. The
		// dialog also pauses the game and swaps Idle on and Walk off.
		S.Pop.NewPopMenu (4, false, 11, "Four");
		S.Pop.NewPopMenu (1, true, 12, "One");
		Assert.Equal (new[] { true, false, false, false }, new[] { S.Pop.Layout_1, S.Pop.Layout_2, S.Pop.Layout_3, S.Pop.Layout_4 }.Select (L => L.activeSelf));
		Assert.Equal ("One", S.Pop.Layout_1_txt.GetComponent<UILabel> ().text);
		Assert.True (S.Pop.gameObject.activeSelf && S.GM.Paused);
		Assert.True (S.Pop.Layout_1_ContinueButton.activeSelf && !S.Pop.Layout_1_AcceptButton.activeSelf);
		Assert.True (S.GM.PM.TPC.m_Animator.GetBool ("Idle") && !S.GM.PM.TPC.m_Animator.GetBool ("Walk"));
	}

	[Fact]
	public void AcceptingADialogDoesItsCase () {
		// Case 107 writes its key, then closes and unpauses. Case 22 instead leaves a dialog open
		// and paused, with SupersonicReward set to 2.
		S.Pop.NewPopMenu (1, false, 107, "Buy car 7?");
		S.Pop.Click_Accept ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Car_7_Owned"));
		Assert.False (S.Pop.PopOpen || S.GM.Paused);
		S.Pop.NewPopMenu (1, false, 22, "Double the reward?");
		S.Pop.Click_Accept ();
		Assert.True (S.Pop.PopOpen && S.GM.Paused && PlayerPrefs.GetInt ("SupersonicReward") == 2);
	}

	[Fact]
	public void DecliningADialogRunsItsChecks () {
		// BuildingTakeOver is set here so the test can see case 7's decline clear it.
		S.GM.BuildingTakeOver = true;
		S.Pop.NewPopMenu (2, false, 7, "Start the mission?");
		S.Pop.Click_Decline ();
		Assert.False (S.GM.BuildingTakeOver || S.GM.Paused || S.Pop.gameObject.activeSelf);
	}

	[Fact]
	public void TimedDialogClosesItselfAfterFourSeconds () {
		// The dialog opens at 0.02 s, so a four-second wait is due at 4.02 s. Time is 4.00 s after
		// 199 frames and 4.02 s after 200. Engine.Run's tolerance of 0.0001 keeps float rounding
		// from pushing the close one frame later.
		Engine.Run (1);
		S.Pop.NewPopMenu (1, true, 11, "Mission complete", null, true);
		Engine.Run (199);
		Assert.True (S.Pop.PopOpen);
		Engine.Run (1);
		Assert.False (S.Pop.PopOpen || S.GM.Paused);
	}

	[Fact]
	public void PooledLabelFollowsItsPointFadesAndGoesBackToItsPool () {
		PooledLabelScript Label = S.Label;
		Engine.Run (67);
		Assert.False (Label.gameObject.activeSelf);
		Label.TargetPosition = new Vector3 (0, 0, 20);
		Label.DoFollow = Label.enabled = true;
		Label.gameObject.SetActive (true);
		Label.DollarsIcon.SetActive (true);
		Engine.Run (1);
		// Projection: 20 × 519.6 / 30. With the point at (10, 0, 20) the same sum gives 30 × 519.6
		// / 30 = 519.6.
		Assert.Equal (346.4, Label.transform.localPosition.x, 0.1);
		Label.TargetPosition = new Vector3 (10, 0, 20);
		Engine.Run (65);
		Assert.Equal (519.6, Label.transform.localPosition.x, 0.1);
		Assert.True (Label.gameObject.activeSelf && Label.DollarsIcon.activeSelf);
		Engine.Run (1);
		// On the 67th frame after re-arming, the label and its icon go inactive, following stops
		// and alpha is reset to 1.
		Assert.False (Label.gameObject.activeSelf || Label.DollarsIcon.activeSelf || Label.DoFollow);
		Assert.Equal (1, Label.GetComponent<UILabel> ().alpha);
	}

	[Fact]
	public void EditorToolsAddTheBuildingsNumberThemAndResetTheirKeys () {
		// The Building_3 key belongs to a managed building and must be removed. The Building_4 key
		// has no building in the manager and must stay.
		PlayerPrefs.SetInt ("Building_3_BuildingArea", 2);
		PlayerPrefs.SetInt ("Building_4_OwnedBy", 1);
		S.EF.AddAllBuildingToManagerB = S.EF.SetBuildingIdsB = true;
		// Update is called directly, without a frame, so the tools' Awake has not run yet.
		S.EF.gameObject.SendMessage ("Update");
		Assert.Equal (S.Buildings, S.BM.AllBuildings);
		Assert.Equal (new[] { 1, 2, 3 }, S.Buildings.Select (B => B.GetComponent<BuildingScript> ().BuildingID));
		S.GM.PM.CurrentBuilding = S.Buildings [0].GetComponent<BuildingScript> ();
		S.Pop.NewPopMenu (1, false, 0, "Take over?");
		S.Pop.Click_Accept ();
		Assert.True (PlayerPrefs.HasKey ("Building_1_OwnedBy") && S.GM.IsInsideBuilding);
		S.EF.ResetBuildingsB = true;
		S.EF.gameObject.SendMessage ("Update");
		Assert.False (PlayerPrefs.HasKey ("Building_1_OwnedBy") || PlayerPrefs.HasKey ("Building_3_BuildingArea"));
		Assert.True (PlayerPrefs.HasKey ("Building_4_OwnedBy"));
		// The first frame runs Awake, after which S.EF compares equal to null.
		Engine.Run (1);
		Assert.True (S.EF == null);
	}

	[Fact]
	public void RandomPlacementHidesAboutHalfAndTurnsPropsByWholeDegrees () {
		// 200 extra objects get their first frame together with the scene. The bound of 60 to 140
		// active is a loose check around half.
		GameObject[] Obstacles = Enumerable.Range (0, 200).Select (i => new GameObject ().AddComponent<RandomActivate> ().gameObject).ToArray ();
		Engine.Run (1);
		Assert.InRange (Obstacles.Count (O => O.activeSelf), 60, 140);
		float[] Headings = S.Props.Select (P => P.transform.eulerAngles.y).ToArray ();
		Assert.All (Headings, H => Assert.True (H == (int)H && H < 360));
		Assert.True (Headings.Distinct ().Count () > 1);
	}

	/// <summary>
	/// Sends the waypoint's Collider as the trigger argument, the same way the example does.
	/// </summary>
	internal static void Enter (AdvancedAiCarScript Car, GameObject Waypoint) {
		Car.gameObject.SendMessage ("OnTriggerEnter", Waypoint.GetComponent<Collider> ());
	}
}
