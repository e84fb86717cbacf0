using Lean.Touch;
using UnityEngine;
using Xunit;

/// <summary>
/// The magic foot and the elevator.
/// </summary>
public class FootAndElevatorTests {

	public FootAndElevatorTests () {
		PlayerLoop.NewScene();
		Input.SetKey(KeyCode.Mouse0, false);
		Foot.spawned = false;
	}

	// A spawner, with the player's animator, holding the inactive foot; its parts are the root and
	// the kicked toe.
	(GameObject foot, Transform root, Rigidbody rb, LeanCameraMove camera, Animator anim) MakeFoot () {
		var spawner = Host.Make("Spawner");
		spawner.tag = "Player";
		var anim = spawner.AddComponent<Animator>();
		anim.Play("Kick", 0, 0);
		var foot = Host.Make("Foot", spawner.transform);
		foot.SetActive(false);
		var magick = foot.AddComponent<MagickFoot>();
		var root = Host.Make("Root", foot.transform);
		var toe = Host.Make("Toe", root.transform);
		toe.transform.localPosition = new Vector3(1, 0, 0);
		foreach (var part in new[] { root, toe }) {
			part.AddComponent<Rigidbody>().isKinematic = true;
		}
		var camera = spawner.AddComponent<LeanCameraMove>();
		magick.stateName = "Kick";
		magick.rb = toe.GetComponent<Rigidbody>();
		magick.LCM = camera;
		Host.Set(magick, "despawnTime", 1f);
		Host.Set(magick, "rootPart", root);
		Host.Set(magick, "pointToForce", toe);
		Host.Set(magick, "movableParts", new[] { root, toe });
		var spawn = spawner.AddComponent<Foot>();
		spawn.foot = foot;
		spawn.LCM = camera;
		spawner.SetActive(true);
		Input.mousePosition = new Vector3(100, 100, 0);
		Input.SetKey(KeyCode.Mouse0, true);
		PlayerLoop.Frame();
		Input.mousePosition = new Vector3(160, 100, 0);
		PlayerLoop.Frame();
		return (foot, root.transform, magick.rb, camera, anim);
	}

	[Fact]
	public void FootBendsByTheDragKicksOnReleaseAndDespawns () {
		var (foot, root, rb, camera, _) = MakeFoot();
		Assert.True(foot.activeSelf);
		Assert.False(camera.enabled);
		Host.Near(new Vector3(0, 0, 330), root.localRotation.eulerAngles);

		Input.SetKey(KeyCode.Mouse0, false);
		PlayerLoop.Frame();
		Assert.False(rb.isKinematic);
		Host.Near(rb.transform.right, rb.velocity / (15000000 * Time.fixedDeltaTime));
		Assert.True(camera.enabled);

		rb.transform.localPosition = new Vector3(3, 3, 0);
		Host.Frames(51);
		Assert.False(foot.activeSelf);
		Assert.False(Foot.spawned);
		Assert.True(rb.isKinematic);
		Host.Near(new Vector3(1, 0, 0), rb.transform.localPosition);
		Host.Near(Vector3.zero, root.localRotation.eulerAngles);

		Input.SetKey(KeyCode.Mouse0, true);
		PlayerLoop.Frame();
		Assert.True(foot.activeSelf);
	}

	[Fact]
	public void AReleaseInAnotherStateKicksNothing () {
		var (_, _, rb, camera, anim) = MakeFoot();
		anim.Play("Idle", 0, 0);
		Input.SetKey(KeyCode.Mouse0, false);
		PlayerLoop.Frame();
		Assert.True(rb.isKinematic);
		Assert.Equal(Vector3.zero, rb.velocity);
		Assert.False(camera.enabled);
	}

	(SimpleBackElevator lift, GameObject fakeFrom, GameObject fakeTarget) MakeLift () {
		var go = Host.Make("Lift");
		go.AddComponent<MeshRenderer>();
		var lift = go.AddComponent<SimpleBackElevator>();
		lift.doorsTime = 1;
		lift.moveTime = 2;
		lift.movePos = new Vector3(0, 10, 0);
		lift.moveRot = new Vector3(0, 90, 0);
		lift.leftDoor = Host.Make("LeftDoor", go.transform);
		lift.leftDoor.transform.localPosition = new Vector3(-1, 0, 0);
		lift.rightDoor = Host.Make("RightDoor", go.transform);
		lift.rightDoor.transform.localPosition = new Vector3(1, 0, 0);
		lift.FOC_in = MakePush("In", go.transform);
		lift.FOC_out = MakePush("Out", go.transform);
		var fakeFrom = Host.Make("FakeFrom", go.transform);
		fakeFrom.SetActive(false);
		var fakeTarget = Host.Make("FakeTarget", go.transform);
		lift.fakeFromElevator = fakeFrom.AddComponent<MeshRenderer>();
		lift.fakeTargetElevator = fakeTarget.AddComponent<MeshRenderer>();
		go.SetActive(true);
		PlayerLoop.Frame();
		return (lift, fakeFrom, fakeTarget);
	}

	static ForceOnCollider MakePush (string name, Transform parent) {
		var go = Host.Make(name, parent);
		go.AddComponent<BoxCollider>();
		var push = go.AddComponent<ForceOnCollider>();
		push.disabled = true;
		push.force = 10;
		return push;
	}

	static float X (GameObject door) {
		return door.transform.localPosition.x;
	}

	[Fact]
	public void ElevatorOpensCarriesThePlayerAndReturns () {
		var (lift, fakeFrom, fakeTarget) = MakeLift();
		lift.OpenDoors();
		Host.Frames(51);
		Assert.Equal(0.8f, X(lift.leftDoor), 3);
		Assert.Equal(-0.8f, X(lift.rightDoor), 3);
		Assert.True(lift.FOC_in.disabled);
		Host.Frames(50);
		Assert.False(lift.FOC_in.disabled);

		var player = Host.Make("Rider");
		player.layer = 12;
		lift.gameObject.SendMessage("OnTriggerEnter", player.AddComponent<BoxCollider>());
		var entry = lift.FOC_in.GetComponent<BoxCollider>();
		Assert.False(entry.enabled);
		Assert.True(lift.FOC_in.disabled);
		Host.Frames(75);
		Assert.Equal(-1f, X(lift.leftDoor), 3);
		Host.Frames(75);
		Assert.True(fakeFrom.activeSelf);
		Assert.False(lift.GetComponent<MeshRenderer>().enabled);
		Host.Frames(125);
		Host.Near(lift.movePos, lift.transform.position);
		Host.Near(lift.moveRot, lift.transform.rotation.eulerAngles);
		Assert.True(lift.GetComponent<MeshRenderer>().enabled);
		Assert.False(fakeTarget.activeSelf);
		Assert.True(lift.FOC_out.disabled);
		Host.Frames(50);
		Assert.False(lift.FOC_out.disabled);
		Host.Frames(75);
		Assert.True(lift.FOC_out.disabled);
		Host.Frames(75);
		Host.Near(Vector3.zero, lift.transform.position);
		Assert.True(entry.enabled);
		Assert.True(fakeTarget.activeSelf);
		Assert.False(fakeFrom.activeSelf);
	}

	[Fact]
	public void ElevatorAndPushRules () {
		var (lift, _, _) = MakeLift();
		var other = Host.Make("Crate");
		other.SetActive(true);
		var crate = other.AddComponent<Rigidbody>();
		lift.gameObject.SendMessage("OnTriggerEnter", other.AddComponent<BoxCollider>());
		Assert.True(lift.FOC_in.GetComponent<BoxCollider>().enabled);

		lift.FOC_in.transform.rotation = Quaternion.Euler(0, 90, 0);
		lift.FOC_in.gameObject.SendMessage("OnTriggerStay", other.GetComponent<Collider>());
		Assert.Equal(Vector3.zero, crate.velocity);
		lift.FOC_in.disabled = false;
		lift.FOC_in.gameObject.SendMessage("OnTriggerStay", other.GetComponent<Collider>());
		Host.Near(new Vector3(10 * Time.fixedDeltaTime, 0, 0), crate.velocity);
	}
}
