/*
 * Lets JsonUtility, which cannot parse a bare top-level array, read and write arrays through a
 * wrapper object. Also defines per-level data kept in anti-cheat obscured types.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class JsonHelper {

	// Сам метод преобразования который возвращает массив объектов 
	public static T[] FromJson<T>(string json) {
		// Expects an object with the array under Items, e.g. {"Items":[1,2]} for an int array
		// [1,2].
		Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}

	// Враперный класс, который будет хранить в себе массив объектов
	private class Wrapper<T> {
		public T[] Items;
	}
	// Метод который преобразует массив в json формат
	public static string ToJson<T>(T[] array) {
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return UnityEngine.JsonUtility.ToJson(wrapper);
	}


}

[Serializable]
public class Level {
	public ObscuredInt starsToUnlock;

	[SerializeField]
	private ObscuredBool locked = true;

	[SerializeField]
	private ObscuredBool[] tasks = new ObscuredBool[3];

	public void SetLocked(bool what) {
		locked = what;
	}

	public bool GetLocked() {
		return locked;
	}

	/// <summary>
	/// Only ever sets tasks, capped at 3: count 2 with one task already set marks tasks 0 and 1,
	/// while count 1 changes nothing.
	/// </summary>
	public void SetTasks(int count) {
		if (count > 3) {
			count = 3;
		}

		var setCount = 0;

		for (int i = 0; i < tasks.Length; i++) {
			if (tasks[i]) {
				setCount++;
			}
		}
		if (count <= setCount) {
			return;
		}
		else {
			for (int i = 0; i < count; i++) {
				tasks[i] = true;
			}
		}
	}

	/// <summary>
	/// Takes 1-based numbers, and 0 is treated as 1.
	/// </summary>
	public bool GetTask(int num) {
		if(num == 0) {
			num = 1;
		}
		return tasks[num - 1];
	}
}
