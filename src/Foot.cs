using UnityEngine;

/// <summary>
/// Spawns the magic foot on a press while no foot is out, and turns the camera move off for the drag.
/// </summary>
public class Foot : MonoBehaviour {

	// Cleared by MagickFoot when the foot despawns.
	public static bool spawned;

	public GameObject foot;
	public Lean.Touch.LeanCameraMove LCM;

	private void Update () {
		if (Input.GetKeyDown(KeyCode.Mouse0) && !spawned) {
			spawned = true;
			LCM.enabled = false;
			foot.SetActive(true);
		}
	}
}
