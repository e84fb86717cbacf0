/*
 * Respawns a PuppetMaster character: TriggerResetDelay parks the puppet root under pool in
 * kinematic mode. After a delay it brings the root back at pos with the start rotation, plays
 * idleAnimation and counts a death. TriggerReset waits 1 second. The touch button buttonName waits
 * 0.1 seconds and works just while the animator is settled in playerState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.Dynamics;
using UnityEngine.Events;
using TouchControlsKit;

public class ResetPlayer: MonoBehaviour {

	public Animator anim;
	public string playerState;

	[Tooltip("Pooled characters will be parented to this deactivated GameObject.")]
	public Transform pool;

	[Tooltip("Reference to the BehaviourPuppet component of the character you wish to respawn.")]
	public BehaviourPuppet puppet;
	[Tooltip("The animation to play on respawn.")]
	private Transform puppetRoot;

	public PuppetMaster.State respawnState;
	public string idleAnimation;

	public GameObject character;

	public string buttonName;

	public UnityEvent eventsOnRespawn;

	private Vector3 pos;
	private Quaternion rot;

	public float newPosX;
	public float newPosY;
	public float newPosZ;

	void Start () {
		// Later, pos can change through NewPos, while rot stays the start rotation.
		pos = character.transform.position;
		rot = character.transform.rotation;

		puppetRoot = puppet.transform.root;

		GameObject[] _chars = GameObject.FindGameObjectsWithTag("Player");
		foreach (var item in _chars) {
			if (item.GetComponent<Animator>() != null) {
				anim = item.GetComponent<Animator>();
				break;
			}
		}
	}

    private void Update () {
		// An empty buttonName turns the touch reset off.
		if (buttonName == string.Empty) {
			return;
		}

        if (TCKInput.GetAction(buttonName, EActionEvent.Click)) {
			ResetHim();
		}
	}

	void ResetHim () {
		if ( !anim.GetCurrentAnimatorStateInfo(0).IsName(playerState) || anim.IsInTransition(0)) return; 
		StartCoroutine(TriggerResetDelay(0.1f));
	}

	// Moves the puppetRoot to the pool
	void Pool () {
		puppetRoot.parent = pool;
		// Parked at the pool position but already turned to rot.
		puppet.Reset(pool.position, rot);
		puppet.puppetMaster.state = PuppetMaster.State.Alive;
		puppet.puppetMaster.mode = PuppetMaster.Mode.Kinematic;
	}

	// Moves the puppetRoot back to the scene, resets it's position and orientation, and starts getting up
	void Respawn (Vector3 position, Quaternion rotation) {
		puppetRoot.parent = null;
		puppet.Reset(position, rotation);
		puppet.puppetMaster.state = respawnState;
		puppet.puppetMaster.targetAnimator.Play(idleAnimation, 0, 0f);
		puppet.puppetMaster.mode = PuppetMaster.Mode.Active;
		eventsOnRespawn.Invoke();
		// Every respawn counts as a death, whichever path started it.
		PlayerInfo.levelDeaths++;
	}

	public void NewPos (Vector3 POS) {
		pos = POS;
	}
	public void NewPos () {
		// Lets a parameterless call, such as from a UnityEvent, set the point from the three
		// inspector floats.
		pos = new Vector3(newPosX, newPosY, newPosZ);
	}

	public void TriggerReset () {
		StartCoroutine(TriggerResetDelay(1));
	}

	IEnumerator TriggerResetDelay (float time) {
		Pool();
		yield return new WaitForSeconds(time);
		Respawn(pos, rot);
	}
}
