/*
 * Deactivates its GameObject time seconds after Start and, when onEnable is set, after each enable
 * as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableTimer: MonoBehaviour {

	public float time;

	public bool onEnable;
	private void OnEnable () {
		if(onEnable)
			StartCoroutine(Timer());
	}

    private void Start () {
		StartCoroutine(Timer());
	}

	IEnumerator Timer () {
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}

}
