/*
 * Drives a foot that is wound up by dragging: until physics starts, FixedUpdate tilts rootPart by
 * half the pointer's pixel distance from where it was on enable. When Update's release condition
 * holds, the parts turn non-kinematic, rb gets a push scaled by that distance, LCM is enabled and
 * Despawn deactivates the object after despawnTime. OnDisable restores the poses recorded in Start
 * and clears Foot.spawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagickFoot : MonoBehaviour {

	public string stateName;
	public Animator anim;

	public Lean.Touch.LeanCameraMove LCM;

	[SerializeField] private float despawnTime = 2;
	[SerializeField] private GameObject rootPart;
	[SerializeField] private GameObject pointToForce;
	public Rigidbody rb;
	public LayerMask layers;

	[SerializeField] private GameObject[] movableParts;
	private Vector3[] footPartsStartPos;
	private Quaternion[] footPartsStartRot;

	private bool enablePhysics;

	private Vector2 firstClick;
	private float distance;
	private float force;

	private bool forced = false;

	private void Start () {
		footPartsStartPos = new Vector3[movableParts.Length];
		// The extra last slot holds rootPart's start rotation.
		footPartsStartRot = new Quaternion[movableParts.Length + 1];
		for (int i = 0; i < movableParts.Length; i++) {
			GameObject _tmp = movableParts[i];
			footPartsStartPos[i] = _tmp.transform.localPosition;
			footPartsStartRot[i] = _tmp.transform.localRotation;
		}
		footPartsStartRot[footPartsStartRot.Length - 1] = rootPart.transform.localRotation;

		// Overrides anim with the Animator of the first Player-tagged object that has one.
		GameObject[] _chars = GameObject.FindGameObjectsWithTag("Player");
		foreach (var item in _chars) {
			if (item.GetComponent<Animator>() != null) {
				anim = item.GetComponent<Animator>();
				break;
			}
		}
	}

	private void OnEnable () {
		firstClick = Input.mousePosition;
		forced = false;
	}

	private void OnDisable () {
		foreach (var item in movableParts) {
			item.GetComponent<Rigidbody>().isKinematic = true;
		}
		for (int i = 0; i < movableParts.Length; i++) {
			GameObject _tmp = movableParts[i];
			_tmp.transform.localPosition = footPartsStartPos[i];
			_tmp.transform.localRotation = footPartsStartRot[i];
		}
		rootPart.transform.localRotation = footPartsStartRot[footPartsStartRot.Length - 1];
		Foot.spawned = false;
	}

	private void Update () {
		if (forced) {
			return;
		} 
		else if (Input.GetKeyUp(KeyCode.Mouse0) && !anim.IsInTransition(0) && anim.GetCurrentAnimatorStateInfo(0).IsName(stateName) || anim.IsInTransition(0)) {
			foreach (var item in movableParts) {
				item.GetComponent<Rigidbody>().isKinematic = false;
			}
			StartCoroutine(Despawn());
			enablePhysics = true;
			ForceToFoot();
			LCM.enabled = true;
			forced = true;
		}
	}

	void FixedUpdate () {
		if (!enablePhysics) {
			distance = Vector2.Distance(firstClick, Input.mousePosition);
			// e.g. a 60-pixel drag gives distance 30 and tilts rootPart to -30 degrees about z.
			distance /= 2;
			rootPart.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -distance));
		}
	}

	IEnumerator Despawn () {
		yield return new WaitForSeconds(despawnTime);
		gameObject.SetActive(false);
		enablePhysics = false;
	}

	void ForceToFoot () {
		Debug.DrawLine(pointToForce.transform.position, pointToForce.transform.position + pointToForce.transform.right, Color.red, 2);
		// e.g. distance 30 gives 15,000,000, pushed along rb's right axis at one unit along
		// pointToForce's right.
		force = distance * 500000;
		rb.AddForceAtPosition(rb.transform.right * force, pointToForce.transform.position + pointToForce.transform.right);
	}
}
