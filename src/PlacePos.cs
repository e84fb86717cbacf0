using UnityEngine;

/// <summary>
/// Keeps a fixed offset from the player, taken at start, on either side.
/// </summary>
public class PlacePos : MonoBehaviour {

	public Transform player;

	private Vector3 distance; 
	public bool left = true;

	// Use this for initialization
	void Start () {
		distance = player.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (left) {
			// With left set the object sits mirrored through the player from its start side.
			transform.position = player.position - distance;
		} else {
			transform.position = player.position + distance;
		}
	}
}
