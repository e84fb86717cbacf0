using UnityEngine;

/// <summary>
/// Breaks its object into pieces and hides it.
/// </summary>
public class ExplodeSomething : MonoBehaviour {

	public void Explode () {
		GetComponent<MeshExploder>().Explode();
		gameObject.SetActive(false);
	}
}
