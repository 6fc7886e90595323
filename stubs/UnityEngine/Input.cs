// Stand-in for the Unity engine's input: the host sets what the player does, the scripts read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space, Escape, W, A, S, D }

	public enum TouchPhase { Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position; // bottom-left origin, as Unity gives it
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static Vector2? click; // host side: this frame's mouse click, top-left origin as GUI reads it
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(); // pressed: this frame only

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetKey(KeyCode key) => held.Contains(key) || pressed.Contains(key);
		public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
	}
}
