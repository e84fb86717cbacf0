// Stand-ins for the asset-store libraries the scripts call: the anti-cheat types, the character
// control demo base, the puppet, the touch camera, the touch controls and the mesh exploder.
// Only the members the scripts call, written from their callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
	/// <summary>
	/// Stand-in for the anti-cheat int: it holds the value plainly and hides nothing.
	/// </summary>
	[Serializable]
	public struct ObscuredInt {
		[SerializeField] int value;

		public static implicit operator ObscuredInt (int value) {
			return new ObscuredInt { value = value };
		}

		public static implicit operator int (ObscuredInt obscured) {
			return obscured.value;
		}
	}

	/// <summary>
	/// Stand-in for the anti-cheat bool: it holds the value plainly and hides nothing.
	/// </summary>
	[Serializable]
	public struct ObscuredBool {
		[SerializeField] bool value;

		public static implicit operator ObscuredBool (bool value) {
			return new ObscuredBool { value = value };
		}

		public static implicit operator bool (ObscuredBool obscured) {
			return obscured.value;
		}
	}
}

namespace RootMotion.Demos {
	/// <summary>
	/// Stand-in for the demo's user control; the character controller that reads state.move is not
	/// here, the host moves the character.
	/// </summary>
	public class UserControlThirdPerson : MonoBehaviour {
		public struct State {
			public Vector3 move;
		}

		public bool walkByDefault;
		public State state;

		protected virtual void Update () {
		}
	}
}

namespace RootMotion.Dynamics {
	/// <summary>
	/// Stand-in for the puppet's master: its state, its mode and the animator it follows.
	/// </summary>
	public class PuppetMaster : MonoBehaviour {
		public enum State { Alive }

		public enum Mode { Active, Kinematic }

		public State state;
		public Mode mode;
		public Animator targetAnimator;
	}

	/// <summary>
	/// Stand-in for the puppet behaviour.
	/// </summary>
	public class BehaviourPuppet : MonoBehaviour {
		public PuppetMaster puppetMaster;

		// Puts the target animator's object at the pose.
		public void Reset (Vector3 position, Quaternion rotation) {
			puppetMaster.targetAnimator.transform.position = position;
			puppetMaster.targetAnimator.transform.rotation = rotation;
		}
	}
}

namespace Lean.Touch {
	/// <summary>
	/// Stand-in for the touch camera move: only turned on and off.
	/// </summary>
	public class LeanCameraMove : MonoBehaviour {
	}
}

namespace TouchControlsKit {
	public enum EActionEvent { Click }

	/// <summary>
	/// Stand-in for the on-screen controls: the host clicks a button by name.
	/// </summary>
	public static class TCKInput {
		static readonly Dictionary<string, int> clicks = new Dictionary<string, int>();

		public static bool GetAction (string actionName, EActionEvent actionEvent) {
			return clicks.TryGetValue(actionName, out var frame) && frame == Time.frameCount;
		}

		// Host: the button reads clicked during the next frame.
		public static void Click (string actionName) {
			clicks[actionName] = Time.frameCount + 1;
		}
	}
}

/// <summary>
/// Stand-in for the mesh exploder: there is no mesh to break, so it leaves a "pieces" object at its pose.
/// </summary>
public class MeshExploder : MonoBehaviour {
	public void Explode () {
		var pieces = new GameObject(name + " pieces");
		pieces.transform.position = transform.position;
		pieces.transform.rotation = transform.rotation;
	}
}
