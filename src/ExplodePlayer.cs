/*
 * Explodes the first active child of CharactersRoot that has a SkinnedMeshRenderer through its
 * MeshExploder, then, if RP is set, asks ResetPlayer to respawn. The exploded flag ignores repeat
 * calls until that coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplodePlayer : MonoBehaviour {

	public ResetPlayer RP;
	public GameObject CharactersRoot;
	private GameObject character;

	private bool exploded;

	public void Explode () {
		if (exploded) {
			return;
		}

		if (!CheckEnabled()) {
			Debug.LogWarning("character null");
			return;
		}
		exploded = true;
		StartCoroutine(Delay());
	}

	bool CheckEnabled () {
		foreach (Transform item in CharactersRoot.transform) {
			if (item.gameObject.activeSelf && item.GetComponent<SkinnedMeshRenderer>() != null) {
				character = item.gameObject;
				return true;
			}
		}
		character = null;
		return false;
	}

	IEnumerator Delay () {
		// Even a zero-second wait suspends the coroutine, so the explosion runs after Explode has
		// returned.
		yield return new WaitForSeconds (0f);
		character.transform.GetComponent<MeshExploder>().Explode();
		if (RP != null) {
			RP.TriggerReset();
		}
		exploded = false;
	}
}
