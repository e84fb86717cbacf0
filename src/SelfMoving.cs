/*
 * Moves the object by offsets from its position at enable, read from three AnimationCurves. It
 * then waits delayAfterAnimEnd and plays again while it stays active and not disabled. Update
 * starts one Move coroutine at a time, guarded by corRun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SelfMoving : MonoBehaviour {

	public AnimationCurve moveX;
	public AnimationCurve moveY;
	public AnimationCurve moveZ;

	private float maxLen;

	private Vector3 startPos;

	private float time;

	public bool disabled;
	private bool corRun;

	public float delayAfterAnimEnd = 1;

	private void OnEnable () {
		disabled = false;
		startPos = transform.position;
		// maxLen is the latest last-key time of the three curves, e.g. curves ending at 1, 2.5 and
		// 0 give 2.5. A curve with no keys counts as 0.
		maxLen = moveX.keys.Length > 0 ? moveX.keys[moveX.length - 1].time : 0;
		maxLen = moveY.keys.Length > 0 ? moveY.keys[moveY.length - 1].time > maxLen ? moveY.keys[moveY.length - 1].time : maxLen : maxLen;
		maxLen = moveZ.keys.Length > 0 ? moveZ.keys[moveZ.length - 1].time > maxLen ? moveZ.keys[moveZ.length - 1].time : maxLen : maxLen;
	}

	private void OnDisable () {
		disabled = true;
		// Deactivation ends the run's coroutine, so the next enable starts it over.
		corRun = false;
		time = 0;
	}

	private void Update () {
		if (disabled) {
			time = 0;
			return;
		}

		if (corRun) return;

		corRun = true;
		StartCoroutine(Move());
	}

	public void SetDisabled (bool what) {
		disabled = what;
	}

	IEnumerator Move () {
		// Fixed 0.016 s steps, so time does not follow real frame time.
		var _step = 0.016f;
		while (time < maxLen) {
			time += _step;
			transform.position = new Vector3(startPos.x + moveX.Evaluate(time % moveX.length), startPos.y + moveY.Evaluate(time % moveY.length), startPos.z + moveZ.Evaluate(time % moveZ.length));
			yield return new WaitForSeconds(_step);
		}
		yield return new WaitForSeconds(delayAfterAnimEnd);
		corRun = false;
		time = 0;
	}
}
