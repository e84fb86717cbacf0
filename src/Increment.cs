using UnityEngine;

/// <summary>
/// Counts up by one on each call; a kill zone calls it on every player kill.
/// </summary>
public class Increment : MonoBehaviour {

	public int value;

	public void NextInt () {
		value++;
	}
}
