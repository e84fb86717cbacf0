using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine's part for the tests: builds objects as a scene load would and runs frames.
/// </summary>
static class Host {

	/// <summary>
	/// A new object under the parent; a root starts inactive, to be activated once it is set up.
	/// </summary>
	public static GameObject Make (string name, Transform parent = null) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(parent != null);
		return go;
	}

	public static void Set (object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame();
		}
	}

	public static string Log (Action action) {
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	public static void Near (Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
	}
}
