using System;
using RootMotion.Dynamics;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for one small level, where the player runs into a kill zone,
/// explodes and respawns at the checkpoint.
/// </summary>
public class Example {

	static GameObject Make (string name, Transform parent = null) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static void Main () {
		// As a scene load: components added to inactive objects, fields set, objects activated.
		var rig = Make("Player");
		rig.tag = "Player";
		rig.SetActive(false);
		var explode = rig.AddComponent<ExplodePlayer>();
		var master = Make("PuppetMaster", rig.transform).AddComponent<PuppetMaster>();
		var puppet = Make("Behaviours", rig.transform).AddComponent<BehaviourPuppet>();
		var character = Make("Character", rig.transform);
		character.tag = "Player";
		var anim = character.AddComponent<Animator>();
		anim.Play("Idle", 0, 0);
		var body = Make("Body", character.transform);
		body.AddComponent<SkinnedMeshRenderer>();
		body.AddComponent<MeshExploder>();
		var bodyCollider = body.AddComponent<BoxCollider>();
		character.transform.position = new Vector3(0, 0, 10);
		master.targetAnimator = anim;
		puppet.puppetMaster = master;
		explode.CharactersRoot = character;

		var level = Make("Level");
		level.SetActive(false);
		var increment = level.AddComponent<Increment>();
		var reset = level.AddComponent<ResetPlayer>();
		var pool = Make("Pool", level.transform);
		pool.SetActive(false);
		reset.pool = pool.transform;
		reset.puppet = puppet;
		reset.character = character;
		reset.playerState = reset.idleAnimation = "Idle";
		explode.RP = reset;
		var killZone = Make("KillZone", level.transform).AddComponent<KillZone>();

		rig.SetActive(true);
		level.SetActive(true);
		PlayerLoop.Frame();
		reset.NewPos(new Vector3(5, 0, 0));
		Console.WriteLine("Checkpoint at (5, 0, 0); the player enters the kill zone.");

		// There is no physics: the host sends the trigger message.
		killZone.gameObject.SendMessage("OnTriggerEnter", bodyCollider);
		PlayerLoop.Frame();
		var pieces = GameObject.Find("Body pieces");
		Console.WriteLine("Exploded: " + pieces + " at " + pieces.transform.position + "; kills counted: " + increment.value);
		Console.WriteLine("Puppet in the pool: " + (rig.transform.parent == pool.transform) + ", mode " + master.mode);

		for (int i = 0; i < 50; i++) {
			PlayerLoop.Frame();
		}
		Console.WriteLine("Respawned at " + character.transform.position + "; level deaths: " + PlayerInfo.levelDeaths + "; puppet mode " + master.mode);
	}
}
