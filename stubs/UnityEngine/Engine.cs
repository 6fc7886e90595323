// Stand-in for the Unity engine's player loop, time, screen, saved settings and application calls.
// Engine is the host side: it loads a scene through the host's builder and wakes it (Awake), and
// runs frames as Unity does: Awake for what is new, Start (a coroutine when it returns IEnumerator),
// then FixedUpdate, Update, coroutines, LateUpdate and OnGUI, on active objects only. One frame is
// 0.02 s; a level asked for is loaded at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, WP8Player }

	public static class Time
	{
		public static float time, deltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width => 800;
		public static int height => 480;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		public static readonly Dictionary<string, int> stored = new Dictionary<string, int>();

		public static int GetInt(string key) => stored.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => stored[key] = value;
	}

	public static class Application
	{
		public static object levelToLoad; // host side: loaded at the end of the frame
		public static string loadedLevelName;
		public static bool quit; // host side: Quit was called
		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static void LoadLevel(int index) => levelToLoad = index;
		public static void LoadLevel(string name) => levelToLoad = name;
		public static void Quit() => quit = true;
	}

	public static class Engine
	{
		class Routine
		{
			public Component owner;
			public IEnumerator steps;
			public float wake;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		public static Func<object, string> scenes; // host side: builds a level by index or name, gives its name
		static readonly List<Routine> routines = new List<Routine>();
		static int frames;

		public static void Load(object level)
		{
			objects.Clear();
			routines.Clear();
			Application.levelToLoad = null;
			GUI.drawn.Clear();
			Application.loadedLevelName = scenes(level);
			Wake();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.quit; i++)
				Frame();
		}

		public static void Frame()
		{
			Time.time = ++frames * Time.deltaTime;
			Wake();
			foreach (Component c in Live())
				if (!c.started && Active(c))
				{
					c.started = true;
					if (Call(c, "Start") is IEnumerator steps)
					{
						routines.Add(new Routine { owner = c, steps = steps });
						Step(routines[routines.Count - 1]);
					}
				}
			Each("FixedUpdate");
			Each("Update");
			foreach (Routine routine in routines.ToArray())
				if (Active(routine.owner) && Time.time >= routine.wake)
					Step(routine);
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			Input.pressed.Clear();
			Input.click = null;
			if (Application.levelToLoad != null)
				Load(Application.levelToLoad);
		}

		internal static object Call(Component c, string method, params object[] args)
		{
			if (!Active(c))
				return null;
			MethodInfo found = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return found?.Invoke(c, args);
		}

		static bool Active(Component c) => !c.destroyed && c.gameObject.active;

		static List<Component> Live() => objects.ToArray().SelectMany(o => o.components).ToList();

		static void Wake()
		{
			foreach (Component c in Live())
				if (!c.awoken && Active(c))
				{
					c.awoken = true;
					Call(c, "Awake");
				}
		}

		static void Each(string method)
		{
			foreach (Component c in Live())
				Call(c, method);
		}

		static void Step(Routine routine)
		{
			if (!routine.steps.MoveNext())
				routines.Remove(routine);
			else
				routine.wake = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}
}
