/*
 * Checks single rules of the AI cars, waypoints, collisions, resets, player-car limit and pop-up
 * dialogs. Each test edits objects of a built scene directly, advances time with Engine.Run frame
 * counts, and then asserts positions, flags or dialog text. JobTests.Enter stands in for a car
 * reaching a waypoint.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests {
	/// <summary>
	/// xUnit makes a new instance for every test, so each test starts from its own freshly built
	/// scene.
	/// </summary>
	readonly Scene S = Scene.Build ();

	[Fact]
	public void PhysicsRunsOnlyAtLod0AndLod2SkipsThreeFramesOfFour () {
		AdvancedAiCarScript Car = S.Cars [0];
		Engine.Run (2);
		Assert.False (Car.RB.isKinematic);
		// Moving the camera 75 units away must switch the car to a coarser level, where its body
		// turns kinematic.
		S.GM.GameCamera.transform.position = new Vector3 (0, 0, -75);
		Engine.Run (2);
		// Measured only after two more frames, so the switch has already happened before the
		// 40-frame run.
		float From = Car.transform.position.z;
		Engine.Run (40);
		Assert.True (Car.RB.isKinematic);
		Assert.Equal (1, Car.transform.position.z - From, 0.01);
	}

	/// <summary>
	/// Columns are Manual, Direction, AngleToTurn, waypoint heading and expected yaw. Row three
	/// expects the waypoint's own heading, 270.
	/// </summary>
	[Theory]
	[InlineData (true, 90, -1000, 0, 90)]
	[InlineData (false, 0, -30, 0, 30)]
	[InlineData (false, 0, -1000, 270, 270)]
	[InlineData (false, 0, 0, 0, 1)]
	public void WaypointTakesEffectOnEverySecondEntryByManualFixedOrCalculatedAngle (bool Manual, float Direction, float Angle, float Heading, float Expected) {
		WaypointInfo WP = S.Waypoint.GetComponent<WaypointInfo> ();
		WP.SetManualDirection = Manual;
		WP.SetDirection = Direction;
		WP.AngleToTurn = Angle;
		WP.transform.eulerAngles = new Vector3 (0, Heading, 0);
		Engine.Run (1);
		JobTests.Enter (S.Cars [0], S.Waypoint);
		Engine.Run (100);
		// The first entry must leave the car's yaw at 0; only the second entry turns it.
		Assert.Equal (0, S.Cars [0].transform.eulerAngles.y);
		JobTests.Enter (S.Cars [0], S.Waypoint);
		Engine.Run (100);
		Assert.Equal (Expected, S.Cars [0].transform.eulerAngles.y, 0.01);
	}

	[Fact]
	public void CarsBehindBesideDisabledOrDestroyedDoNotStopACar () {
		S.TC.enabled = false;
		Engine.Run (1);
		S.Cars [1].transform.position = new Vector3 (0, 0.54f, -5);
		S.Cars [2].transform.position = new Vector3 (5, 0.54f, 1);
		S.Cars [3].transform.position = new Vector3 (0, 0.54f, 9);
		// Cars behind at z -5 and beside at x 5 are ignored. Car 3 ahead at z 9 ends disabled, and
		// car 0 still reaches z 8.
		Engine.Run (79);
		Assert.False (S.Cars [3].enabled);
		Assert.Equal (8, S.Cars [0].transform.position.z, 0.01);
		// A car placed ahead at z 13 and then destroyed must not block; car 0 goes on to z 16.
		S.Cars [1].transform.position = new Vector3 (0, 0.54f, 13);
		Object.Destroy (S.Cars [1].gameObject);
		Engine.Run (80);
		Assert.Equal (16, S.Cars [0].transform.position.z, 0.01);
	}

	[Fact]
	public void CollisionsWithRoadGroundOrPlayerAreIgnoredParkedCarsDoNotHonkAndCrashedCarsLeavePedestriansIdle () {
		AdvancedAiCarScript Car = S.Cars [0];
		Engine.Run (1);
		foreach (string Name in new[] { "Road", "ground", "ThirdPersonController" }) {
			Car.gameObject.SendMessage ("OnCollisionEnter", new Collision (new GameObject (Name)));
		}
		Engine.Run (30);
		// Hits on objects named Road, ground and ThirdPersonController neither crash the car nor
		// start smoke.
		Assert.False (Car.Crashed || Car.EngineSmokeParticles.activeSelf);
		TextWriter Standard = System.Console.Out;
		StringWriter Out = new StringWriter ();
		// Console output is captured so honks can be counted. Only car 1's hit may print CarHonk,
		// because car 0 is parked.
		System.Console.SetOut (Out);
		S.Cars [1].gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Obstacle));
		Car.Parked = true;
		Car.gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Obstacle));
		System.Console.SetOut (Standard);
		Assert.Single (Out.ToString ().Split ('\n'), L => L.Contains ("CarHonk"));
		Engine.Run (30);
		// The parked car's obstacle hit still counts as a crash.
		Assert.True (Car.Crashed);
		Car.gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Pedestrian));
		AiPedestrianScript Pedestrian = S.Pedestrian.GetComponent<AiPedestrianScript> ();
		// A pedestrian hit by a crashed car is left alive but disabled, with its Idle animation
		// flag set.
		Assert.False (Pedestrian.Dead || Pedestrian.enabled);
		Assert.True (S.Pedestrian.GetComponent<Animator> ().GetBool ("Idle"));
	}

	[Fact]
	public void SwitchingOffResetsTheCarOnlyWithThePlayerMoreThan30UnitsFromItsStart () {
		AdvancedAiCarScript Car = S.Cars [0];
		Engine.Run (20);
		Car.Crashed = true;
		Car.DisableCarSwitch (false);
		// While the player is near the start, switching off keeps the crash.
		Assert.True (Car.Crashed);
		// At x -40 the player is more than 30 units away, so the car is reset to y 0.
		S.GM.PlayerGameObject.transform.position = new Vector3 (-40, 0, 0);
		Car.DisableCarSwitch (false);
		Assert.False (Car.Crashed);
		Assert.Equal (0, Car.transform.position.y);
	}

	[Fact]
	public void AtMostTwoPlayerCarsAreKept () {
		Engine.Run (1);
		S.Cars.Take (3).ToList ().ForEach (C => C.ReplaceWithDrivableCar ());
		// Three replacements are made, but only the last two cars stay in the player list, and the
		// first car's reference is null.
		Assert.Equal (new[] { S.Cars [1].ReplacedCar, S.Cars [2].ReplacedCar }, S.GM.PM.PlayerCars);
		Assert.True (S.Cars [0].ReplacedCar == null);
	}

	[Fact]
	public void DialogFollowUpsPausesShootoutAndTutorial () {
		PopMenu Pop = S.Pop;
		Pop.NewPopMenu (2, false, 3, "Captured");
		Pop.Click_Accept ();
		Assert.StartsWith ("Would you like to the shop?", Pop.Txt.text);
		Assert.True (S.GM.Paused);
		Pop.CloseMenu ();
		Assert.Equal ("Do you want to enter the building and start the mission?", Pop.Txt.text);
		Pop.Click_Accept ();
		Assert.True (S.GM.Mission_Shootout.activeSelf && S.GM.IsInsideBuilding && !S.GM.Paused);
		Pop.NewPopMenu (2, false, 8, "Dead");
		Pop.Click_Accept ();
		Assert.StartsWith ("You can revive", Pop.Txt.text);
		Assert.True (S.GM.Paused);
		S.GM.BuildingTakeOver = true;
		Pop.Click_Decline ();
		Assert.False (S.GM.Mission_Shootout.activeSelf || S.GM.BuildingTakeOver || S.GM.IsInsideBuilding || S.GM.Paused);
		Pop.NewPopMenu (1, false, 4, "Weapons");
		Pop.Click_Accept ();
		Assert.True (S.GM.WeaponMenu.activeSelf && S.GM.Paused);
		Pop.NewPopMenu (1, false, 5, "Shop");
		Pop.Click_Accept ();
		Assert.True (S.GM.ShopMenuTab_2.activeSelf && !S.GM.ShopMenuTab_1.activeSelf && S.GM.Paused);
		S.GM.Tutorial = true;
		// The tutorial moves from step 8 to 9 only when the gangsters are killed. Step 7 and an
		// unfinished step 8 stay as they are.
		foreach ((int Step, bool Killed, int After) in new[] { (7, true, 7), (8, false, 8), (8, true, 9) }) {
			S.GM.TUT.AtTutorialStep = Step;
			S.GM.TUT.GangstersKilled = Killed;
			Pop.NewPopMenu (1, true, 12, "Done");
			Pop.CloseMenu ();
			Assert.Equal (After, S.GM.TUT.AtTutorialStep);
		}
	}
}
