// Plays the host's part: builds the scene, runs frames through the stand-in's loop, clicks the
// dialog's buttons, delivers collisions and triggers, moves the player, and prints what each job did.
using UnityEngine;
using System.Linq;
using static System.Console;

/// <summary>
/// Runs seven jobs in turn and prints one line for each result. Every job except the last starts
/// from Scene.Build, which also resets time, coroutines and PlayerPrefs. Job 7 reads the scene left
/// by job 6, whose last frame has already run the placement scripts.
/// </summary>
public static class Program {
	static void Main () {
		WriteLine ("1. Traffic");
		Scene S = Scene.Build ();
		AdvancedAiCarScript[] Cars = S.Cars;
		// Both loops below share this counter, so the second print gives the total number of
		// frames since the start.
		int Frame = 0;
		// Each pass runs one frame through Moved. The loop ends on the first frame in which car 2
		// did not move, and that frame is counted too.
		do {
			Frame++;
		} while (Moved (Cars [1]));
		WriteLine ($"car 2 stops at frame {Frame}, car 3 {Gap (Cars):F1} units ahead");
		// Counting goes on until car 2 moves again.
		do {
			Frame++;
		} while (!Moved (Cars [1]));
		WriteLine ($"car 2 drives on at frame {Frame}, car 3 {Gap (Cars):F1} units ahead");
		// Elapsed time is Frame × 0.02 s; for example, 100 frames print 2.00 s.
		WriteLine ($"car 1 at MaxSpeed {Cars [0].MaxSpeed} after {Frame * Time.deltaTime:F2} s: (0.0, 0.0, 0.0) -> {Cars [0].transform.position}");
		WriteLine ($"car 4 at {Cars [3].transform.position}, far from the player: enabled {Cars [3].enabled}");
		// This puts the player 10 units to the left of car 4. That is within the 80 units at which
		// TrafficController.Update switches a car back on.
		S.GM.PlayerGameObject.transform.position = Cars [3].transform.position - new Vector3 (10, 0, 0);
		Engine.Run (1);
		WriteLine ($"the player walks up to car 4: enabled {Cars [3].enabled}");
		S = Scene.Build ();
		Cars = S.Cars;
		// 90 is a fixed angle for the turn; the default of -1000 marks a waypoint with none.
		S.Waypoint.GetComponent<WaypointInfo> ().AngleToTurn = 90;
		// One frame runs Awake and Start first, so the cars are set up before the trigger arrives.
		Engine.Run (1);
		for (int i = 0; i < 2; i++) {
			Cars [0].gameObject.SendMessage ("OnTriggerEnter", S.Waypoint.GetComponent<Collider> ());
		}
		// Headings wrap into 0 to 360, so the turn reads 315 after 45 frames and 270 after 95, as
		// CarTurnsAtWaypoint expects.
		Engine.Run (45);
		Write ($"car 1 through a waypoint of 90 degrees: heading {Cars [0].transform.eulerAngles.y:F0} after 45 steps, ");
		Engine.Run (50);
		WriteLine ($"{Cars [0].transform.eulerAngles.y:F0} after 95, at {Cars [0].transform.position}");

		WriteLine ("2. A crash");
		S = Scene.Build ();
		Cars = S.Cars;
		// Ten frames let the cars get moving before the hit.
		Engine.Run (10);
		// Collision carries only the other object. SendMessage reaches OnCollisionEnter on each
		// script of car 1, whether it is public or private.
		Cars [0].gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Obstacle));
		WriteLine ($"car 1 hits a lamp post: smoke {Cars [0].EngineSmokeParticles.activeSelf}, pushed to velocity {Cars [0].RB.velocity}");
		// Frame counts the frames from the hit until Crashed turns true.
		// CarThatHitsAnObstacleCrashes expects this to take about 25 frames.
		for (Frame = 0; !Cars [0].Crashed; Frame++) {
			Engine.Run (1);
		}
		// The position at the moment of the crash is compared with the position 50 frames (1 s)
		// later, to show whether the car stays put.
		Vector3 At = Cars [0].transform.position;
		Engine.Run (50);
		WriteLine ($"crashed {Frame * Time.deltaTime:F2} s later at {At}, a second later at {Cars [0].transform.position}");
		Cars [1].gameObject.SendMessage ("OnCollisionEnter", new Collision (S.Pedestrian));
		WriteLine ($"car 2 runs into a pedestrian: dead {S.Pedestrian.GetComponent<AiPedestrianScript> ().Dead}");

		WriteLine ("3. A car jacking");
		S = Scene.Build ();
		Cars = S.Cars;
		Engine.Run (10);
		// The call is made directly, without a dialog. ReplacedCar then holds the new drivable
		// car.
		Cars [0].ReplaceWithDrivableCar ();
		GameObject Jacked = Cars [0].ReplacedCar;
		RCCCarControllerV2 Controls = Jacked.GetComponent<RCCCarControllerV2> ();
		// == here is Object's operator, which also treats a destroyed object as null.
		WriteLine ($"the player drives {S.GM.PlayerGameObject.name} at {Jacked.transform.position}, the camera on it: {S.GM.GameCamera.playerCar == Jacked.transform}");
		WriteLine ($"touch controls handed on: {Controls.gasPedal.name}, {Controls.handbrakeGui.name}; character shown {S.GM.PM.TPC.gameObject.activeSelf}");
		WriteLine ($"the AI car is at {Cars [0].transform.position}, enabled {Cars [0].enabled}");

		WriteLine ("4. Dialogs");
		S = Scene.Build ();
		// One frame wakes the active objects. PopMenu's object is still inactive, so Engine.Run
		// sends it nothing until it is shown.
		Engine.Run (1);
		PopMenu Pop = S.Pop;
		Pop.NewPopMenu (1, false, 107, "Buy car 7?");
		Pop.Click_Accept ();
		// The key follows GameManager.BuyCar's pattern, Car_ + number + _Owned.
		WriteLine ($"case 107 accepted: Car_7_Owned = {PlayerPrefs.GetInt ("Car_7_Owned")}");
		Pop.NewPopMenu (2, false, 3, "You took over the building.");
		Pop.Click_Accept ();
		// Only the first line of the follow-up dialog's text is printed.
		WriteLine ($"case 3 accepted opens: {Pop.Txt.text.Split ('\n') [0]}, paused {S.GM.Paused}");
		Pop.CloseMenu ();
		WriteLine ($"case 6 closed opens: {Pop.Txt.text}");
		Pop.Click_Accept ();
		// AcceptMission_Shootout sets both of these flags together.
		WriteLine ($"case 7 accepted: shootout {S.GM.Mission_Shootout.activeSelf}, inside the building {S.GM.IsInsideBuilding}");
		Pop.NewPopMenu (2, false, 8, "You died.");
		Pop.Click_Accept ();
		WriteLine ($"case 8 accepted opens: {Pop.Txt.text}");
		Pop.Click_Accept ();
		WriteLine ($"case 9 accepted: SupersonicReward = {PlayerPrefs.GetInt ("SupersonicReward")}, paused {S.GM.Paused}");
		Pop.NewPopMenu (2, false, 22, "Double your reward?");
		Pop.Click_Accept ();
		WriteLine ($"case 22 accepted: SupersonicReward = {PlayerPrefs.GetInt ("SupersonicReward")}, open {Pop.PopOpen}, paused {S.GM.Paused}");
		// The dialog opens at 0.02 s, so a four-second wait falls due at 4.02 s. After 199 frames
		// the time is 4.00 s; the next frame reaches 4.02 s.
		Pop.NewPopMenu (4, true, 11, "Mission complete", null, true);
		Engine.Run (199);
		WriteLine ($"a timed dialog is open after 3.98 s: {Pop.PopOpen}");
		Engine.Run (1);
		WriteLine ($"after 4 s: {Pop.PopOpen}");
		// NextStep adds one, so a printed 9 shows that the step moved on from 8.
		S.GM.Tutorial = S.GM.TUT.GangstersKilled = true;
		S.GM.TUT.AtTutorialStep = 8;
		Pop.NewPopMenu (1, true, 12, "All gangsters are dead.");
		Pop.CloseMenu ();
		WriteLine ($"closed at tutorial step 8 with the gangsters killed: step {S.GM.TUT.AtTutorialStep}");

		WriteLine ("5. A pooled label");
		S = Scene.Build ();
		PooledLabelScript Label = S.Label;
		UILabel Text = Label.GetComponent<UILabel> ();
		// In PooledLabelFollowsItsPointFadesAndGoesBackToItsPool the label is inactive after these
		// 67 frames.
		Engine.Run (67);
		WriteLine ($"the label fades into its pool at the start: active {Label.gameObject.activeSelf}");
		// This re-arms the label as a pool reuse would: text, world point, follow flag, enabled
		// flag, active object and icon.
		Text.text = "+$100";
		Label.TargetPosition = new Vector3 (0, 0, 20);
		Label.DoFollow = Label.enabled = true;
		Label.gameObject.SetActive (true);
		Label.DollarsIcon.SetActive (true);
		Engine.Run (1);
		// The camera sits at (-20, 5, -10), so the point (0, 0, 20) is 20 across and 30 ahead. 20
		// × 519.6 / 30 gives the expected x of 346.4, where 519.6 = 300 / tan 30°.
		WriteLine ($"\"{Text.text}\", icon {Label.DollarsIcon.activeSelf}, over (0, 0, 20): on screen at {Label.transform.localPosition}, alpha {Text.alpha:F3}");
		Label.TargetPosition = new Vector3 (10, 0, 20);
		Engine.Run (1);
		WriteLine ($"the point moves to (10, 0, 20): on screen at {Label.transform.localPosition}");
		// Two frames have already run since re-arming, so the count starts at 2.
		// PooledLabelFollowsItsPointFadesAndGoesBackToItsPool expects 67.
		for (Frame = 2; Label.gameObject.activeSelf; Frame++) {
			Engine.Run (1);
		}
		WriteLine ($"back in its pool after {Frame} frames: icon {Label.DollarsIcon.activeSelf}, alpha {Text.alpha}");

		WriteLine ("6. Building editor tools");
		S = Scene.Build ();
		EditorFunctions EF = S.EF;
		EF.AddAllBuildingToManagerB = EF.SetBuildingIdsB = true;
		// Update is called once directly, outside the frame loop, so the tools' Awake has not run
		// yet.
		EF.gameObject.SendMessage ("Update");
		WriteLine ($"buildings in the manager: {string.Join (", ", S.BM.AllBuildings.Select (B => B.name + " ID " + B.GetComponent<BuildingScript> ().BuildingID))}");
		// Building 2 has ID 2, which gives the key Building_2_OwnedBy through
		// PlayerManager.AcceptEnterBuilding.
		S.GM.PM.CurrentBuilding = S.Buildings [1].GetComponent<BuildingScript> ();
		S.Pop.NewPopMenu (1, false, 0, "Take over this building?");
		S.Pop.Click_Accept ();
		WriteLine ($"building 2 taken over: Building_2_OwnedBy = {PlayerPrefs.GetInt ("Building_2_OwnedBy")}, inside {S.GM.IsInsideBuilding}");
		EF.ResetBuildingsB = true;
		EF.gameObject.SendMessage ("Update");
		WriteLine ($"ResetBuildings: Building_2_OwnedBy saved {PlayerPrefs.HasKey ("Building_2_OwnedBy")}");
		// This first frame runs Awake. The == null check uses Object's operator, which counts a
		// destroyed object as null.
		Engine.Run (1);
		WriteLine ($"in play the tools' object is destroyed on Awake: {EF == null}");

		WriteLine ("7. Random placement");
		// These use job 6's scene, whose frame at the end of job 6 has already run their scripts.
		WriteLine ($"obstacles that stayed: {S.Obstacles.Count (O => O.activeSelf)} of {S.Obstacles.Length}");
		WriteLine ($"prop headings: {string.Join (", ", S.Props.Select (P => P.transform.eulerAngles.y))}");
	}

	/// <summary>
	/// Runs one frame and reports whether the car's position changed by any amount above zero.
	/// </summary>
	static bool Moved (AdvancedAiCarScript Car) {
		Vector3 Before = Car.transform.position;
		Engine.Run (1);
		return Vector3.Distance (Before, Car.transform.position) > 0;
	}

	/// <summary>
	/// Cars 2 and 3 start 8 units apart along z.
	/// </summary>
	static float Gap (AdvancedAiCarScript[] Cars) {
		return Vector3.Distance (Cars [1].transform.position, Cars [2].transform.position);
	}
}
