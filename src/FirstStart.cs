/*
 * Shows the FirstOpen object by activating it whenever Open is called.
 */
using UnityEngine;

public class FirstStart : MonoBehaviour {

	public GameObject FirstOpen;

	public void Open () {
		FirstOpen.SetActive(true);
	}
}
