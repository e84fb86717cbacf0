/*
 * Trigger that explodes a Player-rooted object through its ExplodePlayer, advances the scene's
 * Increment and fires events. With useTags it also explodes colliders carrying a listed tag
 * through ExplodeSomething. One triggered flag is shared by both branches, so with oneTimeTrigger
 * only the first entry of either kind acts, and disabled gates just the player branch.
 */
using UnityEngine;
using UnityEngine.Events;

public class KillZone : MonoBehaviour {

	Increment inc;

	public bool oneTimeTrigger;
	private bool triggered;

	public bool useTags;
	public string[] tags;

	public bool disabled;

	public UnityEvent events;

	private void Start () {
		inc = FindObjectOfType(typeof(Increment)) as Increment;
	}

	private void OnTriggerEnter (Collider other) {
		// Uses the root's tag, so any child collider of the player counts.
		if (other.transform.root.tag == "Player" && !disabled) {
			if (!triggered) {
				triggered = true;
			} else if (oneTimeTrigger) {
				return;
			}

			if (other.transform.root.GetComponent<ExplodePlayer>() == null) {
				Debug.LogWarning("there are no ExplodePlayer script on " + other.transform.root.gameObject);
			} else {
				other.transform.root.GetComponent<ExplodePlayer>().Explode();
				inc.NextInt();
				events.Invoke();
			}
		}

		if (useTags) {
			foreach (var item in tags) {
				if (other.transform.tag == item) {
					if (!triggered) {
						triggered = true;
					} else if (oneTimeTrigger) {
						return;
					}

					if (other.GetComponent<ExplodeSomething>() == null) {
						Debug.LogWarning("there are no ExplodeSomething script on " + other.gameObject);
					}
					else {
						other.GetComponent<ExplodeSomething>().Explode();
						events.Invoke();
					}
				}
			}
		}
	}

	public void SetDisable (bool what) {
		disabled = what;
	}
}
