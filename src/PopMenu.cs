using UnityEngine;
using System.Collections;

public class PopMenu : MonoBehaviour
{
	public GameManager GM;
	public bool PopOpen = false;

	public GameObject Layout_1;
	public GameObject Layout_1_txt;
	public GameObject Layout_1_Image;
	public GameObject Layout_1_AcceptButton;
	public GameObject Layout_1_DeclineButton;
	public GameObject Layout_1_ContinueButton;
	public GameObject Layout_2;
	public GameObject Layout_2_txt;
	public GameObject Layout_2_Image;
	public GameObject Layout_2_AcceptButton;
	public GameObject Layout_2_DeclineButton;
	public GameObject Layout_2_ContinueButton;
	public GameObject Layout_3;
	public GameObject Layout_3_txt;
	public GameObject Layout_3_Image;
	public GameObject Layout_3_AcceptButton;
	public GameObject Layout_3_DeclineButton;
	public GameObject Layout_3_ContinueButton;
	public GameObject Layout_4;
	public GameObject Layout_4_txt;

	public UILabel Layout_2_DeclineText;
	public UILabel Layout_2_AcceptText;

	[HideInInspector]
	public UILabel Txt;
	[HideInInspector]
	public UITexture Image;
	[HideInInspector]
	public GameObject AcceptButton;
	[HideInInspector]
	public GameObject DeclineButton;
	[HideInInspector]
	public GameObject ContinueButton;

	int AcceptCase;

	public void NewPopMenu (int Lay, bool ContinueBtn, int MissionT, string TXT, Texture2D Im = null, bool Timed = false, string DeclineText = "", string AcceptText = "")
	{
		PopOpen = true;
		GM.Paused = true;
		// This must come before the assignments below, because it sets Txt, Image and the buttons
		// for the chosen layout.
		ChooseLayout (Lay);
		Txt.text = TXT;
		if (Image != null) {
			Image.mainTexture = Im;
		}

		AcceptCase = MissionT;
		gameObject.SetActive (true);

		// All three buttons are shown first, then ContinueBtn decides which ones stay visible.
		AcceptButton.SetActive (true);
		DeclineButton.SetActive (true);
		ContinueButton.SetActive (true);

		GM.PM.TurnOffAllAnimations ();
		GM.PM.TPC.m_Animator.SetBool ("Idle", true);


		if (ContinueBtn) {
			AcceptButton.SetActive (false);
			DeclineButton.SetActive (false);
			ContinueButton.SetActive (true);
		} else {
			ContinueButton.SetActive (false);
		}

		if (Timed)
			StartCoroutine (TimedPopUp ());

		// These labels are always on layout 2, whichever layout is shown. An empty string falls
		// back to the default wording.
		if (DeclineText != string.Empty) {
			Layout_2_DeclineText.text = DeclineText;
		} else {
			Layout_2_DeclineText.text = "Decline";
		}

		if (AcceptText != string.Empty) {
			Layout_2_AcceptText.text = AcceptText;
		} else {
			Layout_2_AcceptText.text = "Accept";
		}
	}

	/// <summary>
	/// Layouts 1 to 4 are hidden first, so only the chosen one is visible.
	/// </summary>
	public void ChooseLayout (int Layout)
	{
		Layout_1.SetActive (false);
		Layout_2.SetActive (false);
		Layout_3.SetActive (false);
		Layout_4.SetActive (false);
      
		if (Layout == 1) {
			Txt = Layout_1_txt.GetComponent<UILabel> ();
			Image = Layout_1_Image.GetComponent<UITexture> ();
			AcceptButton = Layout_1_AcceptButton;
			DeclineButton = Layout_1_DeclineButton;
			ContinueButton = Layout_1_ContinueButton;
			Layout_1.SetActive (true);
		}

		if (Layout == 2) {
			Txt = Layout_2_txt.GetComponent<UILabel> ();
			Image = Layout_2_Image.GetComponent<UITexture> ();
			AcceptButton = Layout_2_AcceptButton;
			DeclineButton = Layout_2_DeclineButton;
			ContinueButton = Layout_2_ContinueButton;
			Layout_2.SetActive (true);
		}

		if (Layout == 3) {
			Txt = Layout_3_txt.GetComponent<UILabel> ();
			Image = Layout_3_Image.GetComponent<UITexture> ();
			AcceptButton = Layout_3_AcceptButton;
			DeclineButton = Layout_3_DeclineButton;
			ContinueButton = Layout_3_ContinueButton;
			Layout_3.SetActive (true);
		}

		// Layout 4 has only its own text. Its image and buttons come from layout 3.
		if (Layout == 4) {
			Txt = Layout_4_txt.GetComponent<UILabel> ();
			Layout_4.SetActive (true);

			Image = Layout_3_Image.GetComponent<UITexture> ();
			AcceptButton = Layout_3_AcceptButton;
			DeclineButton = Layout_3_DeclineButton;
			ContinueButton = Layout_3_ContinueButton;
		}
	}

	/// <summary>
	/// Closing by the timer also ends here, so both check methods run just as on decline.
	/// </summary>
	public void CloseMenu ()
	{
		GM.SM.PlayClick ();
		CloseMenuNow ();
		CloseMenuChecksALL ();
		CloseMenuChecksCLOSE();

	}

	public void CloseMenuNow ()
	{
		StopCoroutine (TimedPopUp ());
		PopOpen = false;
		gameObject.SetActive (false);

		if (GM.TUT.GangstersKilled && GM.Tutorial && GM.TUT.AtTutorialStep == 8) {
			GM.TUT.NextStep ();
		}

	}

	public void Click_Accept ()
	{
		GM.SM.PlayClick ();
		// Cases 9 and 22 (ad revive and doubled reward) leave the dialog open and the game paused.
		// Every other case closes the dialog first, so the follow-up dialogs opened in cases 3 and
		// 8 are not hidden straight away.
		if (AcceptCase != 9 && AcceptCase != 22) {
			CloseMenuNow ();
		}

		//player takes control of building
		if (AcceptCase == 0) {
			GM.PM.AcceptEnterBuilding ();
		}

		//accepted to start mission car steal
		else if (AcceptCase == 1) {
			GM.AcceptMission_StealCar ();
		}

		//accepted to start mission package
		else if (AcceptCase == 2) {
			GM.AcceptMission_Package ();
		}

		//asks player if he wants to go to the shop after capturing a building
		else if (AcceptCase == 3) {
			NewPopMenu (
          2,
          false,
          6,
          "Would you like to the shop?" + "\n" + "In the shop you can switch weapons, buy new weapons and ammunition");
		}

		//opens weapon menu
		else if (AcceptCase == 4) {
			GM.ShowWeaponMenu ();
		}

		//opens shop menu tab 2
		else if (AcceptCase == 5) {
			GM.ShowShopMenuTab_2 ();
		}

		//opens weapon menu
		else if (AcceptCase == 6) {
			GM.ShowWeaponMenu ();
		}

		//accepted to start mission shootout
		else if (AcceptCase == 7) {
			GM.AcceptMission_Shootout ();
		}

		//asks player if he wants to revive after dying in the shootout
		else if (AcceptCase == 8) {
			NewPopMenu (
          2,
          false,
          9,
          "You can revive your character and continue the mission by watchting an advertisement.");
		}

		// player accepts to watch an ad and gets revived
		else if (AcceptCase == 9) {
			Debug.Log("Revived");
			PlayerPrefs.SetInt("SupersonicReward", 1);
		}
		//player takes control of building
		else if (AcceptCase == 10) {
			GM.PM.AcceptEnterBuilding ();
		}

		// opens shop menu tab 1
		else if (AcceptCase == 19) {
			GM.ShowShopMenuTab_1 ();
		}

		// player accepted to open the play store page
		else if (AcceptCase == 20) {
			Application.OpenURL ("market://details?id=" + GM.BundleIndentifier);
		}

		// player accepted to exit building after winning the shootout
		else if (AcceptCase == 21) {
			GM.PM.ExitCurrentBuilding ();
			// go into pause mode so enemies stop moving
			GM.PauseGame ();
		}

		// player accepted to get doubled reward after mission
		else if (AcceptCase == 22) {
			Debug.Log("Doubled Reward");
			PlayerPrefs.SetInt("SupersonicReward", 2);
		}

		// accepted to buy car number 1-15
		else if (AcceptCase >= 101 && AcceptCase <= 115) {
			// Maps the case to a car number, e.g. 107 buys car 7.
			GM.BuyCar (AcceptCase - 100);
		}

		// This runs after any follow-up dialog has replaced AcceptCase. For example, accepting
		// case 8 opens case 9, and case 9 stays paused. Case 22 stays open, so it stays paused too.
		if (AcceptCase != 22) {
			CloseMenuChecksALL ();
		}

	}

	public void Click_Decline ()
	{
		GM.SM.PlayClick ();
		CloseMenuNow ();
		CloseMenuChecksALL ();
		CloseMenuChecksCLOSE();

		// unpause because player didn't want to get revived, yet can still watch the shootout
		if(AcceptCase == 9){
			GM.Paused = false;
		}

	}

	public void CloseMenuChecksCLOSE ()
	{
		// player canceled shop menu
		if (AcceptCase == 3) {
			GM.BuildingTakeOver = false;
		}

		// player canceled revive menu -> shootout failed
		if (AcceptCase == 4 || AcceptCase == 8 || AcceptCase == 9) {
			GM.ShootOutFailed ();
			GM.PauseGame ();
		}

		// player declines to start mission shootout
		if (AcceptCase == 7) {
			GM.BuildingTakeOver = false;
		}

		// continue after weapon menu
		if (AcceptCase == 6) {
			// Closing the weapon menu prompt leads straight on to the mission prompt (case 7).
			NewPopMenu (
          2,
          false,
          7,
          "Do you want to enter the building and start the mission?");
		}

	}

	/// <summary>
	/// Cases 4, 5, 6 and 9 stay paused because another menu or the revive flow follows.
	/// </summary>
	public void CloseMenuChecksALL ()
	{
		// disable pause mode on all cases except those
		if (AcceptCase != 4 && AcceptCase != 5 && AcceptCase != 6 && AcceptCase != 9) {
			Debug.Log("AcceptCase: " + AcceptCase);
			GM.Paused = false;
		}
	}

	/// <summary>
	/// After four seconds this closes the dialog the same way a decline does, running both sets of
	/// checks.
	/// </summary>
	IEnumerator TimedPopUp ()
	{
		yield return new WaitForSeconds (4f);
		CloseMenu ();
	}
}
