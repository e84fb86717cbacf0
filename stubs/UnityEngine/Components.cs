// Stand-in for the Unity engine's built-in components, attributes, JsonUtility and UnityEvent.
// Plain: a Rigidbody only gathers velocity from forces, an Animator only holds its state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
	/// <summary>
	/// Position and rotation, local to the parent; no scale.
	/// </summary>
	public class Transform : Component, IEnumerable {
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		// Setting it keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				var p = position;
				var r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public void Rotate (Vector3 axis, float angle, Space relativeTo) {
			var q = Quaternion.AngleAxis(angle, axis);
			rotation = relativeTo == Space.World ? q * rotation : rotation * q;
		}

		public Vector3 InverseTransformPoint (Vector3 position) {
			return Quaternion.Inverse(rotation) * (position - this.position);
		}

		public IEnumerator GetEnumerator () {
			return children.ToList().GetEnumerator();
		}
	}

	/// <summary>
	/// A collision shape; there is no physics, the host sends the trigger messages.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// A box collision shape.
	/// </summary>
	public class BoxCollider : Collider {
	}

	/// <summary>
	/// A body: a force on a non-kinematic one adds force / mass * fixedDeltaTime to its velocity.
	/// </summary>
	public class Rigidbody : Component {
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;

		public void AddForce (Vector3 force) {
			if (!isKinematic) velocity = velocity + force / mass * Time.fixedDeltaTime;
		}

		public void AddForceAtPosition (Vector3 force, Vector3 position) {
			AddForce(force);
		}
	}

	/// <summary>
	/// Draws nothing.
	/// </summary>
	public class Renderer : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// A mesh's renderer.
	/// </summary>
	public class MeshRenderer : Renderer {
	}

	/// <summary>
	/// A skinned mesh's renderer.
	/// </summary>
	public class SkinnedMeshRenderer : Renderer {
	}

	/// <summary>
	/// Holds the current animation state and a timed transition to the next one.
	/// </summary>
	public class Animator : Behaviour {
		string state, next;
		double transitionEnd;

		public void Play (string stateName, int layer, float normalizedTime) {
			state = stateName;
			next = null;
		}

		// In transition until the seconds pass, then in the new state.
		public void CrossFadeInFixedTime (string stateName, float fixedTransitionDuration) {
			next = stateName;
			transitionEnd = Time.now + fixedTransitionDuration;
		}

		public bool IsInTransition (int layerIndex) {
			if (next != null && Time.now >= transitionEnd) Play(next, layerIndex, 0);
			return next != null;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			IsInTransition(layerIndex);
			return new AnimatorStateInfo { state = state };
		}
	}

	/// <summary>
	/// The state an Animator is in.
	/// </summary>
	public struct AnimatorStateInfo {
		internal string state;

		public bool IsName (string name) {
			return state == name;
		}
	}

	/// <summary>
	/// Serializes a private field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	/// <summary>
	/// An editor tooltip.
	/// </summary>
	public class TooltipAttribute : Attribute {
		public TooltipAttribute (string tooltip) {
		}
	}

	/// <summary>
	/// An editor header.
	/// </summary>
	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	/// <summary>
	/// JSON of public fields and [SerializeField] private ones, no properties.
	/// </summary>
	public static class JsonUtility {
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

		public static string ToJson (object obj) {
			return JsonConvert.SerializeObject(obj, settings);
		}

		public static T FromJson<T> (string json) {
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		// The fields the engine's serializer takes: public ones and [SerializeField] private ones,
		// the base types' included.
		internal static IEnumerable<FieldInfo> SerializedFields (Type type) {
			for (var t = type; t != null; t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
				}
			}
		}

		/// <summary>
		/// Picks the fields the engine's serializer takes.
		/// </summary>
		class FieldResolver : DefaultContractResolver {
			protected override List<MemberInfo> GetSerializableMembers (Type objectType) {
				return SerializedFields(objectType).ToList<MemberInfo>();
			}

			protected override JsonProperty CreateProperty (MemberInfo member, MemberSerialization memberSerialization) {
				var property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				return property;
			}
		}
	}
}

namespace UnityEngine.Events {
	/// <summary>
	/// A listener.
	/// </summary>
	public delegate void UnityAction ();

	/// <summary>
	/// Calls its listeners.
	/// </summary>
	public class UnityEvent {
		UnityAction calls;

		public void AddListener (UnityAction call) {
			calls += call;
		}

		public void Invoke () {
			calls?.Invoke();
		}
	}
}
