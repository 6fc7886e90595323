using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes the example builds, with the example's input lines; the game keeps its
// state in statics, so the tests run one at a time, each with cleared settings and input.
public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.stored.Clear();
		Input.axes.Clear();
		Input.held.Clear();
		Input.acceleration = Vector3.zero;
		Input.touches = new Touch[0];
		Application.quit = false;
		Engine.scenes = Scenes.Build;
	}

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Assert.True(Program.Do(line), line);
	}

	protected static bool Drawn(string start) => GUI.drawn.Any(d => d.StartsWith(start));

	protected static GameObject Find(string name) => GameObject.Find(name);

	// A race on track 1 in the given mode (0 single, 1 knockout, 2 time trial), set as the menu sets it.
	protected static MotoBike_01 Race(int mode, int level = 1, bool go = true)
	{
		PlayerPrefs.SetInt("Knockout", mode);
		PlayerPrefs.SetInt("World", 1);
		PlayerPrefs.SetInt("Level1Selected", level);
		Engine.Load("Track1Scene");
		if (go)
			Engine.Run(3.1f);
		return Find("Bike").GetComponent<MotoBike_01>();
	}

	// Moves a rival so that the point lies the given angle off its heading, 10 units ahead.
	protected static void Aim(Component rival, string point, float degrees)
	{
		Vector3 p = Find(point).transform.position - rival.transform.rotation * Quaternion.Euler(0, degrees, 0) * Vector3.forward * 10;
		Do(FormattableString.Invariant($"place {rival.name} {p.x} {p.y + 0.5f} {p.z}"));
	}
}
