/*
 * Builds a player rig for each test: a root tagged Player with ExplodePlayer, a PuppetMaster, a
 * BehaviourPuppet, and a Character holding an Animator and two meshes, of which only Body is
 * active. A Level holds Increment, ResetPlayer, an inactive pool and a KillZone. Kills are
 * simulated by sending OnTriggerEnter to the zone. The tests then check the "<name> pieces" object
 * the exploder leaves, the death counter, the zone and respawn events, the pooling of the rig and
 * the respawn pose.
 */
using RootMotion.Dynamics;
using TouchControlsKit;
using UnityEngine;
using Xunit;

/// <summary>
/// The kill zone, the player's explosion and the respawn, on a player rig.
/// </summary>
public class PlayerTests {

	readonly GameObject rig, character, body, pool;
	readonly Collider bodyCollider;
	readonly Animator anim;
	readonly PuppetMaster master;
	readonly ExplodePlayer explode;
	readonly ResetPlayer reset;
	readonly KillZone zone;
	readonly Increment increment;
	int zoneEvents, respawnEvents;

	public PlayerTests () {
		PlayerLoop.NewScene();
		rig = Host.Make("Player");
		rig.tag = "Player";
		explode = rig.AddComponent<ExplodePlayer>();
		master = Host.Make("PuppetMaster", rig.transform).AddComponent<PuppetMaster>();
		var puppet = Host.Make("Behaviours", rig.transform).AddComponent<BehaviourPuppet>();
		character = Host.Make("Character", rig.transform);
		character.tag = "Player";
		anim = character.AddComponent<Animator>();
		// The animator starts in Run, the state ResetPlayer expects before it accepts the reset
		// button.
		anim.Play("Run", 0, 0);
		var spare = Host.Make("Spare", character.transform);
		spare.AddComponent<SkinnedMeshRenderer>();
		spare.AddComponent<MeshExploder>();
		spare.SetActive(false);
		body = Host.Make("Body", character.transform);
		body.AddComponent<SkinnedMeshRenderer>();
		body.AddComponent<MeshExploder>();
		bodyCollider = body.AddComponent<BoxCollider>();
		// This position and yaw of 90 are later expected for the exploded pieces and for the
		// respawned character.
		character.transform.position = new Vector3(0, 0, 10);
		character.transform.rotation = Quaternion.Euler(0, 90, 0);
		master.targetAnimator = anim;
		puppet.puppetMaster = master;
		explode.CharactersRoot = character;

		var level = Host.Make("Level");
		increment = level.AddComponent<Increment>();
		reset = level.AddComponent<ResetPlayer>();
		pool = Host.Make("Pool", level.transform);
		pool.SetActive(false);
		reset.pool = pool.transform;
		reset.puppet = puppet;
		reset.character = character;
		reset.playerState = "Run";
		reset.idleAnimation = "Idle";
		reset.buttonName = "Reset";
		reset.eventsOnRespawn.AddListener(() => respawnEvents++);
		explode.RP = reset;
		zone = Host.Make("KillZone", level.transform).AddComponent<KillZone>();
		zone.events.AddListener(() => zoneEvents++);
		// Everything is wired before the roots turn on, and one frame runs their start-up code
		// before any test acts.
		rig.SetActive(true);
		level.SetActive(true);
		PlayerLoop.Frame();
	}

	void Enter (Collider other) {
		// Calls the zone's trigger handler directly in place of a physics contact.
		zone.gameObject.SendMessage("OnTriggerEnter", other);
	}

	static Collider Thing (string name, string tag) {
		var go = Host.Make(name);
		go.tag = tag;
		go.SetActive(true);
		return go.AddComponent<BoxCollider>();
	}

	[Fact]
	public void KillZoneExplodesThePlayerAndCounts () {
		Enter(bodyCollider);
		PlayerLoop.Frame();

		Assert.NotNull(GameObject.Find("Body pieces"));
		Assert.Equal(1, increment.value);
		Assert.Equal(1, zoneEvents);
	}

	[Fact]
	public void KillZoneRules () {
		zone.oneTimeTrigger = true;
		Enter(bodyCollider);
		Enter(bodyCollider);
		// With oneTimeTrigger set, the second entry does nothing.
		Assert.Equal(1, increment.value);

		zone.oneTimeTrigger = false;
		zone.SetDisable(true);
		// A disabled zone ignores the player: no count and no event.
		Enter(bodyCollider);
		Assert.Equal(1, increment.value);

		zone.useTags = true;
		zone.tags = new[] { "Crate" };
		var crate = Thing("Crate", "Crate");
		crate.gameObject.AddComponent<MeshExploder>();
		crate.gameObject.AddComponent<ExplodeSomething>();
		Enter(Thing("Rock", "Rock"));
		Assert.Equal(1, zoneEvents);
		Enter(crate);
		Assert.False(crate.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("Crate pieces"));
		// While disabled for the player, the zone still explodes and hides a crate whose tag is
		// listed, and raises its events; the Rock is ignored.
		Assert.Equal(2, zoneEvents);

		zone.SetDisable(false);
		Assert.Contains("Warning: there are no ExplodePlayer script on Ghost", Host.Log(() => Enter(Thing("Ghost", "Player"))));
		// An object tagged Player without ExplodePlayer only logs a warning and is not counted.
		Assert.Equal(1, increment.value);
	}

	[Fact]
	public void ExplodePlayerBreaksTheActiveBodyAFrameLaterAndAsksForTheReset () {
		explode.Explode();
		// The explosion waits one frame, and only the active Body breaks; the inactive Spare is
		// left whole.
		Assert.Null(GameObject.Find("Body pieces"));
		PlayerLoop.Frame();

		Host.Near(new Vector3(0, 0, 10), GameObject.Find("Body pieces").transform.position);
		Assert.Null(GameObject.Find("Spare pieces"));
		// The explosion also hands the rig to the reset, which moves it under the pool.
		Assert.Equal(pool.transform, rig.transform.parent);
	}

	[Fact]
	public void AKillWithNoActiveBodyOnlyWarnsAndLeavesTheNextOneWorking () {
		body.SetActive(false);
		// With no active body the kill only warns, and a later kill with the body back still
		// explodes it.
		Assert.Contains("Warning: character null", Host.Log(() => Enter(bodyCollider)));

		body.SetActive(true);
		Enter(bodyCollider);
		PlayerLoop.Frame();
		Assert.NotNull(GameObject.Find("Body pieces"));
	}

	[Fact]
	public void ResetButtonPoolsThePuppetAndRespawnsItAtTheCheckpoint () {
		// levelDeaths is static, so the count is compared with the value read before the reset.
		int deaths = PlayerInfo.levelDeaths;
		reset.NewPos(new Vector3(5, 0, 0));
		character.transform.rotation = Quaternion.identity;
		TCKInput.Click("Reset");
		PlayerLoop.Frame();
		Assert.Equal(pool.transform, rig.transform.parent);
		Assert.Equal(PuppetMaster.Mode.Kinematic, master.mode);

		Host.Frames(5);
		Assert.Null(rig.transform.parent);
		Host.Near(new Vector3(5, 0, 0), character.transform.position);
		// The respawn restores the starting yaw of 90 even though the test zeroed the rotation
		// before the reset.
		Host.Near(new Vector3(0, 90, 0), character.transform.rotation.eulerAngles);
		Assert.Equal(PuppetMaster.Mode.Active, master.mode);
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
		Assert.Equal(1, respawnEvents);
		Assert.Equal(deaths + 1, PlayerInfo.levelDeaths);
	}

	[Fact]
	public void ResetRules () {
		anim.Play("Jump", 0, 0);
		TCKInput.Click("Reset");
		PlayerLoop.Frame();
		anim.Play("Run", 0, 0);
		anim.CrossFadeInFixedTime("Idle", 1);
		TCKInput.Click("Reset");
		PlayerLoop.Frame();
		// Neither click pooled the rig: the reset is ignored while the animator is in another
		// state or is crossfading out of Run.
		Assert.Null(rig.transform.parent);

		reset.newPosX = 1;
		reset.newPosZ = 3;
		reset.NewPos();
		reset.TriggerReset();
		Host.Frames(45);
		Assert.Equal(pool.transform, rig.transform.parent);
		Host.Frames(10);
		// TriggerReset pools the rig within 45 frames and respawns it at the checkpoint built from
		// newPosX and newPosZ, (1,0,3).
		Host.Near(new Vector3(1, 0, 3), character.transform.position);
	}
}
