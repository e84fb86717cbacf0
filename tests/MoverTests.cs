/*
 * Tests the AI user control, the curve and point-to-point movers, the rotator, teleport, follower,
 * disable timer and first-start screen on the test PlayerLoop. Each test starts a new scene,
 * builds objects with Add as inactive roots, fills their public fields and only then activates
 * them, so their start-up code sees the set values. Frames are stepped and the resulting
 * positions, rotations or activity are checked against numbers worked out from the curves and
 * times. The timer test brackets the frame rate: with time 1 the object is still on after 45
 * frames and off after 55.
 */
using System.Collections.Generic;
using RootMotion.Demos;
using UnityEngine;
using Xunit;

/// <summary>
/// The AI control, the movers, the timer and the first start.
/// </summary>
public class MoverTests {

	public MoverTests () {
		PlayerLoop.NewScene();
	}

	/// <summary>
	/// A component on a new object at the given position; without a parent the object stays
	/// inactive until the test turns it on.
	/// </summary>
	static T Add<T> (Vector3 position, Transform parent = null) where T : MonoBehaviour, new() {
		var go = Host.Make(typeof(T).Name, parent);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A linear curve from (0,0) up to (time,value), so a mover's offset grows evenly and then
	/// holds.
	/// </summary>
	static AnimationCurve Curve (float time, float value) {
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(time, value));
	}

	[Fact]
	public void AIControlHeadsFlatForTheTargetAndStopsWithHysteresis () {
		var ai = Add<UserControlAI>(Vector3.zero);
		ai.moveTarget = Host.Make("Target").transform;
		ai.moveTarget.position = new Vector3(3, 5, 4);
		ai.gameObject.SetActive(true);
		PlayerLoop.Frame();
		// The target is at (3,5,4) and the AI at the origin; the height is dropped, so the heading
		// is (3,0,4)/5 = (0.6,0,0.8).
		Host.Near(new Vector3(0.6f, 0, 0.8f), ai.state.move);
		ai.walkByDefault = true;
		PlayerLoop.Frame();
		// With walkByDefault the same heading is halved to (0.3,0,0.4).
		Host.Near(new Vector3(0.3f, 0, 0.4f), ai.state.move);

		// From a stop the AI stays put at distance 0.4 and 0.7 and starts at 0.8; once moving it
		// keeps going at 0.6 and stops again at 0.4, so the start and stop distances differ.
		foreach (var (x, moving) in new[] { (0.4f, false), (0.7f, false), (0.8f, true), (0.6f, true), (0.4f, false) }) {
			ai.moveTarget.position = new Vector3(x, 0, 0);
			PlayerLoop.Frame();
			Assert.Equal(moving, ai.state.move != Vector3.zero);
		}
	}

	[Fact]
	public void AIControlPatrolsInOrderAndWraps () {
		var lone = Add<UserControlAI>(Vector3.zero);
		lone.havePatroul = true;
		lone.targetsParent = Host.Make("Lone").transform;
		Host.Make("Only", lone.targetsParent);
		var ai = Add<UserControlAI>(Vector3.zero);
		ai.havePatroul = true;
		ai.targetsParent = Host.Make("Points").transform;
		Host.Make("First", ai.targetsParent).transform.position = new Vector3(0, 0, 5);
		Host.Make("Second", ai.targetsParent).transform.position = new Vector3(5, 0, 5);
		Host.Make("Third", ai.targetsParent).transform.position = new Vector3(5, 0, 0);
		lone.gameObject.SetActive(true);
		ai.gameObject.SetActive(true);
		// The first AI has only one patrol point, and the warning appears on the first frame after
		// activation.
		Assert.Contains("Warning: Not enouth patroul points", Host.Log(() => PlayerLoop.Frame()));
		var visited = new List<string>();
		for (int i = 0; i < 200; i++) {
			if (visited.Count == 0 || visited[visited.Count - 1] != ai.moveTarget.name) visited.Add(ai.moveTarget.name);
			// Stands in for the character by moving the AI along its move vector each frame, so it
			// reaches each point and picks the next.
			ai.transform.position = ai.transform.position + ai.state.move * 0.2f;
			PlayerLoop.Frame();
		}
		// After Third the patrol wraps back to First.
		Assert.Equal(new[] { "First", "Second", "Third", "First" }, visited.GetRange(0, 4));
	}

	[Fact]
	public void SelfMovingFollowsTheCurvesHoldsAndRepeats () {
		var mover = Add<SelfMoving>(new Vector3(1, 0, 0));
		mover.moveX = Curve(1, 2);
		mover.gameObject.SetActive(true);
		Host.Frames(64);
		// Starting at x = 1, the curve adds 2 over one second, so x reaches 3 and then holds; 15
		// frames later it has begun again between 1 and 2.
		Host.Near(new Vector3(3, 0, 0), mover.transform.position);
		Host.Frames(40);
		Host.Near(new Vector3(3, 0, 0), mover.transform.position);
		Host.Frames(15);
		Assert.InRange(mover.transform.position.x, 1, 2);

		mover.gameObject.SetActive(false);
		mover.transform.position = new Vector3(5, 0, 0);
		mover.gameObject.SetActive(true);
		Host.Frames(3);
		// After reactivation the movement restarts from the new position 5, not the old start of
		// 1.
		Assert.InRange(mover.transform.position.x, 5.01f, 5.2f);
	}

	[Fact]
	public void MoveToEasesToTheEndOnceAndFires () {
		var mover = Add<SelfMoving2Points>(Vector3.zero);
		mover.ac = Curve(0.8f, 1);
		mover.timeTo = 1;
		mover.vector3Pos = true;
		mover.endPos = new Vector3(0, 4, 0);
		int ends = 0;
		mover.endMove.AddListener(() => ends++);
		mover.gameObject.SetActive(true);
		PlayerLoop.Frame();
		mover.MoveTo();
		Host.Frames(20);
		// Twenty frames is about halfway along a curve that reaches 1 at 0.8, so y is 2 of 4.
		Host.Near(new Vector3(0, 2, 0), mover.transform.position);
		mover.MoveTo();
		Host.Frames(35);
		// The second MoveTo during the move still ends at endPos, and the end event fires once for
		// both calls.
		Host.Near(mover.endPos, mover.transform.position);
		Assert.Equal(1, ends);
	}

	[Fact]
	public void MoveToRules () {
		var target = Host.Make("Target").transform;
		target.position = new Vector3(2, 0, 0);
		var mover = Add<SelfMoving2Points>(Vector3.zero);
		mover.ac = Curve(0.5f, 1);
		mover.timeTo = 1;
		mover.endPos = new Vector3(9, 0, 0);
		mover.endPosT = target;
		mover.gameObject.SetActive(true);
		mover.MoveTo();
		// The target is read when MoveTo is called, so moving it to x = 7 afterwards leaves the
		// destination at x = 2.
		target.position = new Vector3(7, 0, 0);
		Host.Frames(55);
		Host.Near(new Vector3(2, 0, 0), mover.transform.position);

		mover.vector3Pos = true;
		mover.localSpace = true;
		mover.endPos = new Vector3(0, 4, 0);
		mover.transform.parent = target;
		mover.MoveTo();
		Host.Frames(55);
		// In local space endPos is taken relative to the parent at (7,0,0), giving a world
		// position of (7,4,0).
		Host.Near(new Vector3(7, 4, 0), mover.transform.position);

		mover.vector3Pos = false;
		mover.MoveTo();
		Host.Frames(55);
		Host.Near(target.position, mover.transform.position);
	}

	[Fact]
	public void SelfRotatingRocksAroundTheStartOrSpins () {
		var rocker = Add<SelfRotating>(Vector3.zero);
		rocker.transform.rotation = Quaternion.Euler(0, 30, 0);
		rocker.returnAtStart = true;
		rocker.moveY = Curve(0.5f, 20);
		var spinner = Add<SelfRotating>(Vector3.zero);
		spinner.speed = 90;
		spinner.y = true;
		rocker.gameObject.SetActive(true);
		spinner.gameObject.SetActive(true);
		Host.Frames(50);
		// The rocker starts at yaw 30 and swings by the curve around that start; the spinner turns
		// 90 degrees a second about y.
		Host.Near(new Vector3(0, 41.36f, 0), rocker.transform.rotation.eulerAngles);
		Host.Near(new Vector3(0, 90, 0), spinner.transform.rotation.eulerAngles);

		spinner.SetDisabled(true);
		Host.Frames(10);
		// SetDisabled(true) freezes the spinner at its current angle.
		Host.Near(new Vector3(0, 90, 0), spinner.transform.rotation.eulerAngles);
	}

	[Fact]
	public void TeleportJumpsInWorldOrLocalSpaceAndFires () {
		var parent = Host.Make("Parent").transform;
		parent.position = new Vector3(10, 0, 0);
		var teleport = Add<SelfTeleport>(Vector3.zero, parent);
		int ends = 0;
		teleport.endEvents.AddListener(() => ends++);
		teleport.endPos = new Vector3(1, 1, 1);
		// TeleportMe works on an inactive object and raises endEvents on each call, counted as 2
		// below.
		teleport.TeleportMe();
		Host.Near(teleport.endPos, teleport.transform.position);
		teleport.localSpace = true;
		teleport.TeleportMe();
		// In local space endPos is added to the parent's (10,0,0).
		Host.Near(new Vector3(11, 1, 1), teleport.transform.position);
		Assert.Equal(2, ends);
	}

	[Fact]
	public void PlacePosKeepsTheStartOffsetOrTheMirroredOne () {
		var player = Host.Make("Player").transform;
		var place = Add<PlacePos>(new Vector3(2, 0, 0));
		place.player = player;
		place.gameObject.SetActive(true);
		PlayerLoop.Frame();
		player.position = new Vector3(5, 0, 0);
		PlayerLoop.Frame();
		// The start offset of +2 from the player is kept: 5 + 2 = 7.
		Host.Near(new Vector3(7, 0, 0), place.transform.position);
		place.left = false;
		PlayerLoop.Frame();
		// With left false the offset is mirrored: 5 - 2 = 3.
		Host.Near(new Vector3(3, 0, 0), place.transform.position);
	}

	[Fact]
	public void DisableTimerHidesAfterStartAndAfterEachEnableWhenAsked () {
		var timer = Add<DisableTimer>(Vector3.zero);
		timer.time = 1;
		timer.gameObject.SetActive(true);
		Host.Frames(45);
		Assert.True(timer.gameObject.activeSelf);
		Host.Frames(10);
		Assert.False(timer.gameObject.activeSelf);

		foreach (var onEnable in new[] { false, true }) {
			timer.onEnable = onEnable;
			timer.gameObject.SetActive(false);
			timer.gameObject.SetActive(true);
			Host.Frames(55);
			// With onEnable false a re-enabled timer stays on; with onEnable true it hides again
			// after each enable.
			Assert.Equal(!onEnable, timer.gameObject.activeSelf);
		}
	}

	[Fact]
	public void FirstStartShowsTheFirstOpen () {
		var first = Add<FirstStart>(Vector3.zero);
		first.FirstOpen = Host.Make("FirstOpen");
		first.Open();
		// Open works on an inactive FirstStart and turns on FirstOpen, which Host.Make created
		// inactive.
		Assert.True(first.FirstOpen.activeSelf);
	}
}
