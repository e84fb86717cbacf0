/*
 * Snaps the object to endPos, in local or world space per localSpace, then invokes endEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelfTeleport : MonoBehaviour {

	public bool localSpace;
	public Vector3 endPos;

	public UnityEvent endEvents;

	public void TeleportMe () {
		if (localSpace) {
			transform.localPosition = endPos;
		}
		else {
			transform.position = endPos;
		}
		endEvents.Invoke();
	}
}
