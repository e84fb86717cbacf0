/*
 * Runs an elevator trip: a layer-12 collider entering the trigger closes the doors, and after
 * doorsTime + 1 seconds the car moves to movePos and moveRot over moveTime while fake meshes stand
 * in. On arrival the doors open, FOC_out is enabled for one second, and the doors close. With
 * returnLiftAtStart the car then snaps back to its Start pose. Each door move is a coroutine kept
 * in a field, so OpenDoors and CloseDoors can stop the other's moves before starting their own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleBackElevator : MonoBehaviour {

	public float doorsTime;

	public Vector3 movePos;
	public Vector3 moveRot;
	private Vector3 startPos;
	private Vector3 startRot;

	public float moveTime;

	public GameObject leftDoor, rightDoor;

	public ForceOnCollider FOC_in, FOC_out;

	public bool startClosed = true;

	public bool returnLiftAtStart = true;

	public MeshRenderer fakeFromElevator, fakeTargetElevator;
	private MeshRenderer thisElevator;

	// default variables
	private Vector3 leftDoorClosed, rightDoorClosed, leftDoorOpened, rightDoorOpened;

	private Coroutine leftDoorMove;
	private bool leftDoorMoveRun;
	private Coroutine rightDoorMove;
	private bool rightDoorMoveRun;

	private Coroutine delayAfterOpenDoor;
	private bool delayAfterOpenDoorRun;

	private void Start () {
		// Doors slide 1.8 units on local x, the left toward +x to open and the right toward -x.
		// The pose not set in the scene is derived, e.g. a left door closed at x 0 opens at x 1.8.
		var _moveDistance = new Vector3(1.8f, 0, 0);
		thisElevator = GetComponent<MeshRenderer>();
		if (startClosed) {
			leftDoorClosed = leftDoor.transform.localPosition;
			rightDoorClosed = rightDoor.transform.localPosition;

			leftDoorOpened = leftDoorClosed + _moveDistance;
			rightDoorOpened = rightDoorClosed - _moveDistance;
		}
		else {
			leftDoorOpened = leftDoor.transform.localPosition;
			rightDoorOpened = rightDoor.transform.localPosition;

			leftDoorClosed = leftDoorOpened - _moveDistance;
			rightDoorClosed = rightDoorOpened + _moveDistance;
		}

		if (returnLiftAtStart) {
			startPos = transform.position;
			startRot = transform.rotation.eulerAngles;
		}
	}

	public void OpenDoors () {
		Debug.Log("Oped door");
		if (leftDoorMoveRun) {
			StopCoroutine(leftDoorMove);
		}
		if(rightDoorMoveRun) {
			StopCoroutine(rightDoorMove);
		}
		if (delayAfterOpenDoorRun) {
			StopCoroutine(delayAfterOpenDoor);
		}
		// With a zero target rotation, the doors are also turned to zero local rotation.
		leftDoorMove = StartCoroutine(MoveGO(leftDoor.transform, leftDoorOpened, Vector3.zero, doorsTime));
		leftDoorMoveRun = true;
		rightDoorMove = StartCoroutine(MoveGO(rightDoor.transform, rightDoorOpened, Vector3.zero, doorsTime));
		rightDoorMoveRun = true;
		// FOC_in comes back on doorsTime + 1 seconds after opening starts.
		delayAfterOpenDoor = StartCoroutine(DelayBeforeForceIn());
		delayAfterOpenDoorRun = true;
	}

	public void CloseDoors () {
		Debug.Log("Close door");
		if (leftDoorMoveRun) {
			StopCoroutine(leftDoorMove);
		}
		if(rightDoorMoveRun) {
			StopCoroutine(rightDoorMove);
		}
		if (delayAfterOpenDoorRun) {
			StopCoroutine(delayAfterOpenDoor);
		}
		leftDoorMove = StartCoroutine(MoveGO(leftDoor.transform, leftDoorClosed, Vector3.zero, doorsTime));
		leftDoorMoveRun = true;
		rightDoorMove = StartCoroutine(MoveGO(rightDoor.transform, rightDoorClosed, Vector3.zero, doorsTime));
		rightDoorMoveRun = true;
		// FOC_in goes off at once, and in this class DelayBeforeForceIn is what turns it back on.
		FOC_in.disabled = true;
	}

	private void OnTriggerEnter (Collider other) {
		Debug.Log("entered");
		if (other.gameObject.layer == 12) {
			// Its collider stays off for the trip and is re-enabled at the end just on the
			// returnLiftAtStart path.
			FOC_in.GetComponent<BoxCollider>().enabled = false;
			CloseDoors();
			StartCoroutine(DelayBeforeMoveElevator());
		}
	}

	IEnumerator MoveGO (Transform fromPosition, Vector3 toPosition, Vector3 toRotation, float duration) {
		float _counter = 0;
		var _startPos = fromPosition.localPosition;
		var _startRot = fromPosition.localRotation.eulerAngles;

		while (_counter < duration) {
			_counter += Time.deltaTime;
			// Progress can overshoot 1 on the last frame, but Vector3.Lerp clamps it, so the end
			// position is exact.
			fromPosition.localPosition = Vector3.Lerp(_startPos, toPosition, _counter / duration);
			fromPosition.localRotation = Quaternion.Euler(Vector3.Lerp(_startRot, toRotation, _counter / duration));
			yield return null;
		}
	}

	IEnumerator DelayBeforeForceIn () {
		yield return new WaitForSeconds(doorsTime + 1);
		FOC_in.disabled = false;
		delayAfterOpenDoorRun = false;
	}

	IEnumerator DelayBeforeMoveElevator () {
		yield return new WaitForSeconds(doorsTime + 1);
		fakeFromElevator.gameObject.SetActive(true);
		thisElevator.enabled = false;
		// This move is not awaited, and the wait of moveTime below lines up with its end.
		StartCoroutine(MoveGO(gameObject.transform, movePos, moveRot, moveTime));
		yield return new WaitForSeconds(moveTime);
		thisElevator.enabled = true;
		fakeTargetElevator.gameObject.SetActive(false);
		OpenDoors();
		yield return new WaitForSeconds(doorsTime + 1);
		// FOC_out is on for one second between the doors opening and closing.
		FOC_out.disabled = false;
		yield return new WaitForSeconds(1);
		FOC_out.disabled = true;
		CloseDoors();
		yield return new WaitForSeconds(doorsTime + 1);
		if (returnLiftAtStart) {
			fakeTargetElevator.gameObject.SetActive(true);
			gameObject.transform.position = startPos;
			gameObject.transform.rotation = Quaternion.Euler(startRot);

			fakeFromElevator.gameObject.SetActive(false);
			FOC_in.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
