/*
 * Each frame either sets the rotation to curve offsets from the Start rotation, when returnAtStart
 * is set, or spins the object at speed degrees per second about each chosen world axis. disabled
 * freezes it and resets the curve clock.
 */
using System.Linq;
using UnityEngine;

public class SelfRotating : MonoBehaviour {

	[Header("Return at start properties")]
	public bool returnAtStart;
	public AnimationCurve moveX;
	public AnimationCurve moveY;
	public AnimationCurve moveZ;
	private Vector3 startRot;
	private float time;

	[Header("infinity rotation properties")]
	public float speed;
	public bool x;
	public bool y;
	public bool z;

	public bool disabled;

	// Use this for initialization
	void Start () {
		startRot = transform.rotation.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		if (disabled) {
			time = 0;
			return;
		}

		if (returnAtStart) {
			// Each curve loops over its own last-key time, e.g. time 2.5 on a 2-second curve reads
			// the value at 0.5.
			transform.rotation = Quaternion.Euler(startRot.x + moveX.Evaluate(time % moveX.keys.LastOrDefault().time), 
				startRot.y + moveY.Evaluate(time % moveY.keys.LastOrDefault().time),
				startRot.z + moveZ.Evaluate(time % moveZ.keys.LastOrDefault().time));
		}
		else {
			if (x) {
				SelfRotate(new Vector3(1, 0, 0));
			}
			if (y) {
				SelfRotate(new Vector3(0, 1, 0));
			}
			if (z) {
				SelfRotate(new Vector3(0, 0, 1));
			}
		}
		time += 0.016f;
	}

	void SelfRotate (Vector3 axis) {
		transform.Rotate(axis, Time.deltaTime * speed, Space.World);
	}

	public void SetDisabled (bool what) {
		disabled = what;
	}
}
