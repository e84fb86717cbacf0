using UnityEngine;

/// <summary>
/// While not disabled, pushes each body that stays in its trigger along its forward axis.
/// </summary>
public class ForceOnCollider : MonoBehaviour {

	public bool disabled;
	public float force;

	private void OnTriggerStay (Collider other) {
		if (disabled) {
			return;
		}
		Rigidbody _rb = other.GetComponent<Rigidbody>();
		if (_rb != null) {
			_rb.AddForce(transform.forward * force);
		}
	}
}
