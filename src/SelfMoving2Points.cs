/*
 * Moves the object from where it is at MoveTo to a target over timeTo seconds, eased by ac, then
 * fires endMove. The target is endPos or, unless vector3Pos is set, endPosT's position, taken into
 * the parent's space when localSpace is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SelfMoving2Points : MonoBehaviour {

	public AnimationCurve ac;

	private Vector3 startPos;

	public bool vector3Pos;
	public Vector3 endPos;

	public Transform endPosT;

	public bool localSpace;

	private bool isMoving;

	public float timeTo;

	public UnityEvent endMove;

	public void MoveTo () {
		// Calls made during a move are ignored.
		if (isMoving) {
			return;
		}

        isMoving = true;
		if (localSpace) {
			startPos = transform.localPosition;
		}
		else {
			startPos = transform.position;
		}

		StartCoroutine(Move());
	}

	IEnumerator Move () {
		if (!vector3Pos) {
			// Read once per move, so a moving endPosT isn't followed.
			endPos = localSpace ? transform.parent.InverseTransformPoint(endPosT.position) : endPosT.position;
		}

		float _timer = 0;

		while (_timer <= timeTo) {
			if (localSpace) {
				transform.localPosition = Vector3.Lerp(startPos, endPos, ac.Evaluate(_timer / timeTo));
			}
			else {
				transform.position = Vector3.Lerp(startPos, endPos, ac.Evaluate(_timer / timeTo));
			}
			_timer += Time.deltaTime;
			yield return null;
		}
		isMoving = false;

		endMove.Invoke();
	}
}
