// The host's part of Unity: builds scene objects as Unity's loader would, plays the user's input and prints the screen.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// Creates a named object, parents it only when a parent is given, then sets its world
	/// position, which defaults to the origin. Because the position is set after parenting, it
	/// stays the same whatever the parent.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.parent = parent;
		}
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Reuses a component of type T that is already on the object instead of adding a second one,
	/// then applies the field pairs. Calling it twice for the same type therefore updates that one
	/// component.
	/// </summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T c = go.GetComponent<T>();
		if (!c)
		{
			c = go.AddComponent<T>();
		}
		Set(c, fields);
		return c;
	}

	/// <summary>
	/// The fields must come as name, value pairs. With an odd count the last name has no value, and
	/// reading past the end of the array throws.
	/// </summary>
	public static void Set(object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
		{
			Engine.SetField(target, (string)fields[i], fields[i + 1]);
		}
	}

	/// <summary>
	/// The new child's "rect" is set to (x, y, w, h) before the caller's fields are applied, so a
	/// "rect" passed in fields overrides it.
	/// </summary>
	public static T Widget<T>(Transform parent, string name, float x, float y, float w, float h, params object[] fields) where T : Component
	{
		T c = Add<T>(Obj(name, parent), "rect", new Rect(x, y, w, h));
		Set(c, fields);
		return c;
	}

	public static GameObject Prefab(GameObject go)
	{
		Engine.MakeAsset(go);
		return go;
	}

	/// <summary>
	/// Returns the first item, in Engine.screen order, whose text matches exactly. A null kind
	/// matches any kind, and the result is null when nothing matches.
	/// </summary>
	public static ScreenItem Find(string text, string kind = null)
	{
		foreach (ScreenItem item in Engine.screen)
		{
			if (item.text == text && (kind == null || item.kind == kind))
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Unlike Find, this matches any item whose text contains the fragment. Items with null text
	/// are skipped.
	/// </summary>
	public static bool Shows(string text)
	{
		foreach (ScreenItem item in Engine.screen)
		{
			if (item.text != null && item.text.Contains(text))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Throws when no button has exactly this text. Otherwise it clicks the centre of the button's
	/// rectangle and runs the given number of frames (2 by default) before the caller reads the
	/// screen.
	/// </summary>
	public static void Press(string text, int frames = 2)
	{
		ScreenItem item = Find(text, "button");
		if (item == null)
		{
			throw new Exception("no button \"" + text + "\" on the screen");
		}
		Engine.Click(item.rect.center.x, item.rect.center.y);
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
	}

	public static int Sounds(string name)
	{
		return Engine.sounds.FindAll(c => c.name == name).Count;
	}

	public static void Key(KeyCode key, float seconds)
	{
		Input.PressKey(key);
		Engine.Run(seconds);
		Input.ReleaseKey(key);
	}

	public static void Turn(Transform camera, float yaw)
	{
		// Sets the horizontal mouse axis, for one frame, to the shortest signed angle from the
		// current yaw to the target, divided by the camera script's speed. For example, turning
		// from 350 to 10 with speed 2 gives an axis of 20 / 2 = 10.
		Input.SetAxis("Mouse X", Mathf.DeltaAngle(camera.eulerAngles.y, yaw) / camera.GetComponent<sc_camera2>().speed);
		Engine.Frame();
		Input.SetAxis("Mouse X", 0);
	}

	/// <summary>
	/// Clears every stored preference, then stores the name, int pairs, so the next scene starts
	/// from exactly these keys.
	/// </summary>
	public static void Saved(params object[] keys)
	{
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < keys.Length; i += 2)
		{
			PlayerPrefs.SetInt((string)keys[i], (int)keys[i + 1]);
		}
	}

	public static void Print(string title)
	{
		Console.WriteLine("--- " + title + " (t=" + Time.time.ToString("f1") + ")");
		Console.WriteLine(Engine.ScreenText());
	}
}
