/*
 * Fades a pooled label out each frame, optionally keeping it over a point above a world target,
 * then resets and hides it for reuse.
 */
using UnityEngine;

public class PooledLabelScript : MonoBehaviour {
	public GameManager GM;
	UILabel UIL;
	public GameObject DollarsIcon;
	public Vector3 TargetPosition;

	int frameskip = 0;
	public bool DoFollow;
	void Start () {
		UIL = GetComponent<UILabel>();
		DollarsIcon.SetActive(false);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (DoFollow)
		{
			Vector3 screenPos = GM.GameCamera.GetComponent<Camera>().WorldToScreenPoint (new Vector3(TargetPosition.x, TargetPosition.y+2f, TargetPosition.z));
			transform.localPosition = new Vector3(screenPos.x - Screen.width/2,screenPos.y - Screen.height/2 ,0f);
		}
	// At 0.015 per frame, fading from 1 takes about 67 frames; alpha is reset to 1 so the next use
	// starts visible.
	UIL.alpha -=0.015f;
	if (UIL.alpha <= 0)
{
UIL.alpha = 1;
enabled = false;
gameObject.SetActive (false);
DollarsIcon.SetActive (false);
DoFollow = false;
}
	}
}
